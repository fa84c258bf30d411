/*
 * A plain data holder pairing an email address with a phone number.
 */
namespace RenneZo.Mobile
{
    public class Contact
    {
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
