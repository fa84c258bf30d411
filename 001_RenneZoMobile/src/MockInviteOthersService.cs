/*
 * Answers the invitation interface with fixed results. The lookups yield null, and both send
 * operations yield an empty string without sending or storing anything.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockInviteOthersService : BaseService, IInviteOthers
    {
        /// <summary>
        /// This method is not async, so the null is wrapped with Task.FromResult. Awaiting it gives
        /// null, just as the async members do.
        /// </summary>
        public Task<RegistrationDetail> GetByInviteCodeAndRole(string inviteCode, string role)
        {
            return Task.FromResult<RegistrationDetail>(null);
        }

        public Task<MeltaVanInviteDTO> GetInvitedDetail(string email, string inviteCode, string phone)
        {
            return Task.FromResult<MeltaVanInviteDTO>(null);
        }

        public async Task<List<MeltaVanInvite>> GetInvitors(string userId)
        {
            return null;
        }

        public async Task<string> SendMeltaVanInvite(MeltaVanInviteDTO  meltaVanInvite)
        {
            return string.Empty;
        }

        public async Task<string> SendInvitation(InviteOthers inviteOthers)
        {
            return string.Empty;
        }
    }
}
