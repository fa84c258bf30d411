/*
 * A billing address as four strings: street, city, state and ZIP code.
 */
namespace RenneZo.Mobile
{
    public class BillingAddress
    {
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
    }
}
