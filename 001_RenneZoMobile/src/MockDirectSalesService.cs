/*
 * Answers payment-detail requests without contacting any service. Each method ignores its
 * arguments, and both the ACH and credit-card reads and saves resolve to null, so callers receive
 * neither payment details nor a ServiceResult to inspect.
 */
using RenneZo.Models;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockDirectSalesService : BaseService, IDirectSales
    {
        public async Task<Payment_DTO> GetACHDetails(string userId, string role)
        {
            return null;
        }

        public async Task<Payment_DTO> GetCreditCardDetails(string userId, string role)
        {
            return null;
        }

        public async Task<ServiceResult<string>> SaveACHDetails(Payment_DTO payment)
        {
            return null;
        }

        public async Task<ServiceResult<string>> SaveCreditCardDetails(Payment_DTO payment)
        {
            return null;
        }
    }
}
