using System.Collections.Generic;
using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The seller checklist of a listing: the services ticked. Has a SQLite table; the list is not
    /// stored there.
    /// </summary>
    public class UserChecklist
    {
        public string Id { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }

        [Ignore]
        public List<string> CheckedServices { get; set; }
    }
}
