/*
 * Groups the invitation calls: two invite lookups through GetAsyncNoAuth, a list fetch by invitor
 * user id, and two senders that post an invite as JSON and return the reply string. Every method
 * shows the UserDialogs loading indicator before its request and hides it both after success and
 * inside the catch, so a failure does not leave the spinner up. Exceptions are logged and
 * swallowed, and each method then returns its starting value. For the lookups that is a fresh
 * empty object or list; for the senders it is an empty string.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;

namespace RenneZo.Mobile
{
    public class InviteOthersService : BaseService, IInviteOthers
    { 
        //Get complete invited details by email, inviteCode and phone
        public async Task<MeltaVanInviteDTO> GetInvitedDetail(string email, string inviteCode, string phone)
        {
            // If the request throws, the caller receives this empty DTO; a null from
            // GetAsyncNoAuth is returned as it is.
            var meltaVanInvite = new MeltaVanInviteDTO();
            try
            {
                UserDialogs.Instance.ShowLoading();
                // email, inviteCode and phone are escaped, so characters like '+' or '&' in them
                // stay part of their values.
                meltaVanInvite = await GetAsyncNoAuth<MeltaVanInviteDTO>(Configuration.GetInviteeDetailsUrl + "?email=" + Uri.EscapeDataString(email ?? string.Empty) + "&inviteCode=" + Uri.EscapeDataString(inviteCode ?? string.Empty) + "&phone=" + Uri.EscapeDataString(phone ?? string.Empty));
                UserDialogs.Instance.HideLoading();
                return meltaVanInvite;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return meltaVanInvite;
        }

        public async Task<RegistrationDetail> GetByInviteCodeAndRole(string inviteCode, string role)
        {
            // Like GetInvitedDetail this goes through GetAsyncNoAuth, and on an exception the
            // empty RegistrationDetail created here is what the caller gets back.
            var invitedDetail = new RegistrationDetail();
            try
            {
                UserDialogs.Instance.ShowLoading();
                invitedDetail = await GetAsyncNoAuth<RegistrationDetail>(Configuration.GetByInviteeCodeRoleUrl + "?inviteCode=" + inviteCode + "&role=" + role);
                UserDialogs.Instance.HideLoading();
                return invitedDetail;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return invitedDetail;
        }

        public async Task<List<MeltaVanInvite>> GetInvitors(string userId)
        {
            var meltaVanInvites = new List<MeltaVanInvite>();
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The user id is sent as the invitorUserId query parameter; on an exception the
                // empty list created above is returned.
                meltaVanInvites = await GetAsync<List<MeltaVanInvite>>(Configuration.GetInvitors + "?invitorUserId=" + userId);
                UserDialogs.Instance.HideLoading();
                return meltaVanInvites;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }
            return meltaVanInvites;
        }

        public async Task<string> SendMeltaVanInvite(MeltaVanInviteDTO meltaVanInvite)
        {
            try
            {
                string json = JsonConvert.SerializeObject(meltaVanInvite);
                UserDialogs.Instance.ShowLoading();
                // PostStringAsync yields a string reply; a null reply and a thrown exception both
                // end in the empty string returned below, so callers cannot tell them apart.
                var response = await PostStringAsync(Configuration.SendMeltaVanInviteUrl, json);
                UserDialogs.Instance.HideLoading();
                if (response != null)
                    return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;
        }            

        public async Task<string> SendInvitation(InviteOthers inviteOthers)
        {
            try
            {
                string json = JsonConvert.SerializeObject(inviteOthers);
                UserDialogs.Instance.ShowLoading();
                // Same flow as SendMeltaVanInvite, posting an InviteOthers body to
                // Configuration.InviteOthersUrl, with an empty string for both a null reply and an
                // exception.
                var response = await PostStringAsync(Configuration.InviteOthersUrl, json);
                UserDialogs.Instance.HideLoading();
                if (response != null)
                    return response;
            }
            catch (Exception ex)
            {
                ex.LogException();
                UserDialogs.Instance.HideLoading();
            }

            return string.Empty;
        }
    }
}
