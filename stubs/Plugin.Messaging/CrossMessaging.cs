// Stand-in for Xam.Plugins.Messaging (not served by any registry here): the phone dialer the app asks for. Headless, there is no dialer, so no call can be made.
namespace Plugin.Messaging
{
    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }

        void MakePhoneCall(string number, string name = null);
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new NoMessaging();
    }

    class NoMessaging : IMessaging, IPhoneCallTask
    {
        public IPhoneCallTask PhoneDialer => this;

        public bool CanMakePhoneCall => false;

        public void MakePhoneCall(string number, string name = null)
        {
        }
    }
}
