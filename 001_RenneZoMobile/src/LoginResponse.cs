namespace RenneZo.Mobile
{
    /// <summary>
    /// Sign-in reply: the bearer token and the token's id.
    /// </summary>
    public class LoginResponse
    {
        public string auth_token { get; set; }
        public string id { get; set; }
    }
}
