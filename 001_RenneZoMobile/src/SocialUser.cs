/*
 * Plain data holder for a user's id, token, name, email and picture, without change notifications.
 */
namespace RenneZo.Mobile
{
    public class SocialUser
    {
        #region Properties
        public string Id { get; set; }

        public string Token { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Picture { get; set; }

        #endregion
    }
}
