/*
 * Answers the checklist interface with fixed results: reading a checklist yields null and saving
 * yields an empty string, storing nothing.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockUserCheckListService : BaseService, IUserCheckList
    {
        public async Task<UserChecklist> GetUserCheckList(string listingId, string partitionKey)
        {
            return null;
        }

        public async Task<string> SaveUserCheckList(UserChecklist userChecklist)
        {
            return string.Empty;
        }
    }
}
