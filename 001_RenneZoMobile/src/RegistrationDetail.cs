namespace RenneZo.Mobile
{
    /// <summary>
    /// The registration record of a user: personal details and memberships.
    /// </summary>
    public class RegistrationDetail
    {
        public bool IsUserRegistered { get; set; }
        public string UserId { get; set; }
        public string PartitionKey { get; set; }
        public PersonalDetail PersonalDetail { get; set; }
        public MembershipDetail MembershipDetail { get; set; }
    }
}
