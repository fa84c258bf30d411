using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A request for a home service. Photos are blob URLs; ByteFiles are photos still to upload.
    /// </summary>
    public class HomeServiceRequest
    {
        public string Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string[] Photos { get; set; }
        public List<byte[]> ByteFiles { get; set; }
        public List<string> SelectedVendorIds { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string FromPage { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
