namespace RenneZo.Mobile
{
    /// <summary>
    /// Sign-in request; no caller fills it yet.
    /// </summary>
    public class Credentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
