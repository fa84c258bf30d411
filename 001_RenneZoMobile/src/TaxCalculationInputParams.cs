/*
 * Ship-to and bill-to name and address, plus a SKU, as input to a tax calculation. Both address
 * groups have the same six fields, and every value is a plain string.
 */
namespace RenneZo.Mobile
{
    public class TaxCalculationInputParams
    {
        public string ShipTo_FullName { get; set; }
        public string ShipTo_Address { get; set; }
        public string ShipTo_City { get; set; }
        public string ShipTo_State { get; set; }
        public string ShipTo_PostalCode { get; set; }
        public string ShipTo_Country { get; set; }
        public string BillTo_FullName { get; set; }
        public string BillTo_Address { get; set; }
        public string BillTo_City { get; set; }
        public string BillTo_State { get; set; }
        public string BillTo_PostalCode { get; set; }
        public string BillTo_Country { get; set; }
        public string SKU { get; set; }
    }
}
