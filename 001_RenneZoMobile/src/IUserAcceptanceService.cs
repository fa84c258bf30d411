/*
 * Saves an e-sign contract, and gets a bool for a user, property and document.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IUserAcceptanceService
    {
        Task<bool> SaveESignContract(UserAcceptanceRequest userAcceptanceRequest);
        Task<bool> GetESignContract(string userId, string propertyId, string documentId);
    }
}
