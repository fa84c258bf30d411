/*
 * Pairs an account with its password as one object.
 */
namespace RenneZo.Mobile
{
    public class AppUser_DTO
    {
        public AppUser AppUser { get; set; }
        public string Password { get; set; }
    }
}
