/*
 * Reads and saves a listing's checklist, keyed by listing ID and partition key.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserCheckList
    {
        Task<UserChecklist> GetUserCheckList(string listingId, string partitionKey);
        Task<string> SaveUserCheckList(UserChecklist userChecklist);
    }
}
