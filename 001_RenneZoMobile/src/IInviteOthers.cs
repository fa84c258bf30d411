/*
 * Invitations: looks one up by email, code and phone or by code and role, lists a user's invitors,
 * and sends either kind of invitation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IInviteOthers
    {
        Task<MeltaVanInviteDTO> GetInvitedDetail(string email, string inviteCode, string phone);
        Task<RegistrationDetail> GetByInviteCodeAndRole(string inviteCode, string role);
        Task<List<MeltaVanInvite>> GetInvitors(string userId);
        Task<string> SendMeltaVanInvite(MeltaVanInviteDTO meltaVanInvite);
        Task<string> SendInvitation(InviteOthers inviteOthers);
    }
}
