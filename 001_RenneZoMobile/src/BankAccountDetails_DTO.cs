/*
 * Bank account numbers, beneficiary, ACH billing address, role and email of a person, gathered
 * into one object.
 */
namespace RenneZo.Mobile
{
    public class BankAccountDetails_DTO
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BeneficiaryName { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankRoutingNumber { get; set; }
        public Address ACHBillingAddress { get; set; }
        public string Role { get; set; }
        public string Email { get; set; }
    }
}
