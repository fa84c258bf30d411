/*
 * An order for a home inspection of a listing, naming the chosen vendors and who acted and when.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public class HomeInspection
    {
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public bool IsOrdered { get; set; }
        public List<string> SelectedVendorIds { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
