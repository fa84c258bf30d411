/*
 * Holds one invoice for display. It covers who the invoice is for, its dates, its cost figures,
 * its line items, and the IDs that link it to a property, listing, vendor, service request and
 * quote.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One invoice row of the invoice lists, with the client's contact.
    /// </summary>
    public class InvoiceDetailsModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Profile { get; set; }
        public string PhoneNumber { get; set; }
        public string ToEmail { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Date and PaidDateStr are text fields kept beside the nullable DateTime fields. Nothing
        /// here derives one form from the other.
        /// </summary>
        public string Date { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? PaidDate { get; set; }
        public string PaidDateStr { get; set; }
        public string ServiceTitle { get; set; }
        public string ProjectName { get; set; }
        public string Description { get; set; }
        public string InvoiceNumber { get; set; }
        public string ExternalInvoiceNumber { get; set; }
        /// <summary>
        /// Marks an invoice that carries its own ExternalInvoiceNumber and external contact and
        /// address fields, kept apart from InvoiceNumber and the client IDs.
        /// </summary>
        public bool IsExternalInvoice { get; set; }
        public string ExternalContactName { get; set; }
        public string ExternalContactEmailId { get; set; }
        public string ExternalPropertyAddress { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// ServiceCost, Tax and TotalAmount are separate doubles. Nothing here adds them up, so
        /// TotalAmount holds whatever value was set.
        /// </summary>
        public double ServiceCost { get; set; }
        public double Tax { get; set; }
        public double TotalAmount { get; set; }
        public List<InvoiceDetail> InvoiceDetails { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string ClientId { get; set; }
        public string ClientRole { get; set; }
        public string VendorId { get; set; }
        public string HomeServiceId { get; set; }
        public string ServiceRequestId { get; set; }
        public string QuoteId { get; set; }
        public string ActivityById { get; set; }
        public bool isDeleted { get; set; }
    }
}
