/*
 * Sign-in and registration, plus a forgotten-password request and a password reset that takes a
 * verification code.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserIdentityService
    {
        Task<string> Forgotpassword(string emailId);
        Task<string> ResetPassword(string email, string newPassword, string verificationCode);
        Task<LoginResponse> UserLogin(Credentials credentials);
        Task<RegisterResponse> UserRegister(AppUser_DTO appUser);
    }
}
