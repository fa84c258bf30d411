/*
 * Answers the identity interface with fixed results: Forgotpassword returns a fixed confirmation
 * message, reset returns an empty string, and login and registration yield null.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserIdentityService : BaseService, IUserIdentityService
    {
        public async Task<string> Forgotpassword(string emailId)
        {
            return "An email has been sent to the registered email address.";
        }

        public async Task<string> ResetPassword(string email, string newPassword, string verificationCode)
        {
            return "";
        }

        /// <summary>
        /// A null LoginResponse, so callers must check for null before reading any login fields.
        /// </summary>
        public Task<LoginResponse> UserLogin(Credentials credentials)
        {
            return Task.FromResult<LoginResponse>(null);
        }

        public Task<RegisterResponse> UserRegister(AppUser_DTO appUser)
        {
            return Task.FromResult<RegisterResponse>(null);
        }
    }
}
