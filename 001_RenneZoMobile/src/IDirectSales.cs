/*
 * Reads and saves a user's ACH and credit card payment details for a given role. The save calls
 * return a ServiceResult wrapping a string.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IDirectSales
    {
        Task<Payment_DTO> GetACHDetails(string userId, string role);
        Task<Payment_DTO> GetCreditCardDetails(string userId, string role);
        Task<ServiceResult<string>> SaveACHDetails(Payment_DTO payment);
        Task<ServiceResult<string>> SaveCreditCardDetails(Payment_DTO payment);
    }
}
