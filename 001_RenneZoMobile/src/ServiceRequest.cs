/*
 * Links one service request to its service document, vendor, prospect, property and listing by
 * string ids, and carries the request's title, type, description and photo list.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A home service request as sent to one vendor.
    /// </summary>
    public class ServiceRequest
    {
        public string Id { get; set; }
        public string ServiceDocId { get; set; }
        public string VendorId { get; set; }
        public string ProspectId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string ServiceTitle { get; set; }
        public string ServiceType { get; set; }
        public string ServiceDescription { get; set; }
        public List<string> Photos { get; set; }
        /// <summary>
        /// A plain DateTime, so an unset request date is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime requestDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
