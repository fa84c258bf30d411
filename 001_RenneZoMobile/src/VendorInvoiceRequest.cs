/*
 * Invoice payload with a list of InvoiceDetail line items, and Newtonsoft maps each property to
 * the camel-case key in its attribute. Amounts are kept exactly as given. Nothing in either class
 * works out TotalAmount from ServiceCost and Tax, or a line's TotalCost from Quantity and
 * UnitCost, so callers have to keep these values consistent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
	public class VendorInvoiceRequest
	{
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("docType")]
        public string DocType { get; set; }

        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }

        [JsonProperty("listingId")]
        public string ListingId { get; set; }

        [JsonProperty("partitionKey")]
        public string PartitionKey { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("vendorId")]
        public string VendorId { get; set; }

        [JsonProperty("serviceRequestId")]
        public string ServiceRequestId { get; set; }

        [JsonProperty("homeServiceId")]
        public string HomeServiceId { get; set; }

        [JsonProperty("serviceTitle")]
        public string ServiceTitle { get; set; }

        [JsonProperty("invoiceNumber")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// ExternalInvoiceNumber and the External contact and address fields sit beside
        /// IsExternalInvoice, but nothing here ties them to the flag's value.
        /// </summary>
        [JsonProperty("externalInvoiceNumber")]
        public string ExternalInvoiceNumber { get; set; }

        [JsonProperty("isExternalInvoice")]
        public bool IsExternalInvoice { get; set; }

        [JsonProperty("externalContactName")]
        public string ExternalContactName { get; set; }

        [JsonProperty("externalContactEmailId")]
        public string ExternalContactEmailId { get; set; }

        [JsonProperty("externalPropertyAddress")]
        public string ExternalPropertyAddress { get; set; }


        /// <summary>
        /// These dates are nullable, so a missing or null key leaves null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty("serviceCost")]
        public double ServiceCost { get; set; }

        [JsonProperty("tax")]
        public double Tax { get; set; }

        [JsonProperty("totalAmount")]
        public double TotalAmount { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("submittedDate")]
        public DateTime? SubmittedDate { get; set; }

        [JsonProperty("paidDate")]
        public DateTime? PaidDate { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("activityById")]
        public string ActivityById { get; set; }

        [JsonProperty("isDeleted")]
        public bool isDeleted { get; set; }

        [JsonProperty("clientRole")]
        public string ClientRole { get; set; }

        /// <summary>
        /// This is null when the payload has no invoiceDetails key, and an empty JSON array gives
        /// an empty list.
        /// </summary>
        [JsonProperty("invoiceDetails")]
        public List<InvoiceDetail> InvoiceDetails { get; set; }

        [JsonProperty("projectName")]
        public string ProjectName { get; set; }

        [JsonProperty("quoteId")]
        public string QuoteId { get; set; }

        [JsonProperty("invoiceDate")]
        public DateTime? InvoiceDate { get; set; }
    }

    /// <summary>
    /// One invoice line item. TaxTransactionId is stored as an opaque string, and no logic here
    /// uses it.
    /// </summary>
    public class InvoiceDetail
    {
        [JsonProperty("item")]
        public string Item { get; set; }

        [JsonProperty("quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// Line amounts are float while the invoice totals are double. A UnitCost of 19.99 is held
        /// as 19.9899997..., and that error carries over when the value is widened to double.
        /// </summary>
        [JsonProperty("unitCost")]
        public float UnitCost { get; set; }

        [JsonProperty("totalCost")]
        public float TotalCost { get; set; }

        [JsonProperty("tax")]
        public float Tax { get; set; }

        [JsonProperty("taxTransactionId")]
        public string TaxTransactionId { get; set; }
    }
}
