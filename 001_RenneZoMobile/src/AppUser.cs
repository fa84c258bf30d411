/*
 * Account fields of a user: several ids, a partition key, names, email, and separate normalized
 * user name and email fields.
 */
namespace RenneZo.Mobile
{
    /// <summary>
    /// The identity account of a new user.
    /// </summary>
    public class AppUser
    {
        public string uId { get; set; }
        public string partitionKey { get; set; }
        public string id { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string normalizedUserName { get; set; }
        public string normalizedEmail { get; set; }
    }
}
