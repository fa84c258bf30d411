using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Registration reply: a token on success, otherwise the errors.
    /// </summary>
    public class RegisterResponse
    {
        public string auth_token { get; set; }
        public string id { get; set; }
        public bool succeeded { get; set; }
        public List<Error> errors { get; set; }

        public class Error
        {
            public string description { get; set; }
        }
    }
}
