/*
 * Plain data holder for a user's current role, email, first and last name, and referral answer.
 */
namespace RenneZo.Mobile
{
    public class PersonalDetail
    {
        public string CurrentRole { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string WhoReferredYou { get; set; }
    }
}
