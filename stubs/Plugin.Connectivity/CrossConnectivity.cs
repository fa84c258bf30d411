// Stand-in for Xam.Plugin.Connectivity (not served by any registry here): the app's one question, answered "connected", as the servers it talks to run on this machine.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new Connected();

        class Connected : Abstractions.IConnectivity
        {
            public bool IsConnected => true;
        }
    }
}
