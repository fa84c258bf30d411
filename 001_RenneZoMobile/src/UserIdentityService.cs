/*
 * Wraps the account endpoints for password recovery, password reset, login and registration. Each
 * call goes through the inherited PostAsyncNoAuth and catches every exception, so callers get a
 * default value instead of an exception. Login and registration copy the returned auth_token and
 * id into Settings.IdToken and Settings.JwTId. Every query-string value passes through
 * EncodeQueryValue before it is appended to its configured URL.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public class UserIdentityService : BaseService, IUserIdentityService
    {
        public async Task<string> Forgotpassword(string emailId)
        {
            // Stays empty when the post throws, so an empty string tells the caller the request
            // failed.
            string response = string.Empty;

            try
            {
                UserDialogs.Instance.ShowLoading();
                 response = await PostAsyncNoAuth<string>(Configuration.ForgotPasswordUrl + "?email=" + EncodeQueryValue(emailId), string.Empty);
                UserDialogs.Instance.HideLoading();

                return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return response;
        }
        public async Task<string> ResetPassword(string email,string newPassword,string verificationCode)
        {
            // Stays "" when the request throws, which keeps a failure apart from the two messages
            // set below.
            string res = "";
            
            try
            {
                var result = await PostAsyncNoAuth<bool>(Configuration.ResetPasswordUrl + "?email=" + EncodeQueryValue(email) + "&newPassword=" + EncodeQueryValue(newPassword) + "&verificationCode=" + EncodeQueryValue(verificationCode), "");
                // The server's bool becomes a fixed message. Any false reply is reported as a
                // wrong verification code, whatever the server's reason.
                if (result == true)
                {
                    res = "Success";
                }
                else
                {
                    res = "Incorrect verification code entered by the user";
                }


            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return res;
        }

        public async Task<LoginResponse> UserLogin(Credentials credentials)
        {
            LoginResponse loginResponse = null;
            try
            {
                string credRequest = JsonConvert.SerializeObject(credentials);
                loginResponse = await PostAsyncNoAuth<LoginResponse>(Configuration.GetLoginInfoUrl, credRequest);
                // A null response leaves Settings untouched, so any earlier token and id stay in
                // place.
                if (loginResponse != null)
                {
                    Settings.IdToken = loginResponse.auth_token;
                    Settings.JwTId = loginResponse.id;
                }

                return loginResponse;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return loginResponse;
        }

        public async Task<RegisterResponse> UserRegister(AppUser_DTO appUser)
        {
            RegisterResponse loginResponse = null;
            try
            {
                string credRequest = JsonConvert.SerializeObject(appUser);
                UserDialogs.Instance.ShowLoading();
                loginResponse = await PostAsyncNoAuth<RegisterResponse>(Configuration.RegisterUserUrl, credRequest);

                // Unlike UserLogin, a response whose auth_token is null or empty is still returned
                // but does not overwrite Settings.
                if (loginResponse != null && !string.IsNullOrEmpty(loginResponse.auth_token))
                {
                    Settings.IdToken = loginResponse.auth_token;
                    Settings.JwTId = loginResponse.id;
                }

                UserDialogs.Instance.HideLoading();
                return loginResponse;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return loginResponse;

        }

        private static string EncodeQueryValue(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }
    }
}
