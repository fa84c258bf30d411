/*
 * Plain holder for one phone contact's names, email and number, with no change notification.
 */
namespace RenneZo.Mobile
{
    public class PhoneContactModel
    {
        public PhoneContactModel()
        {
        }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string DisplayName { get; set; }

        public string EmailId { get; set; }

        public string PhoneNumber { get; set; }
    }
}
