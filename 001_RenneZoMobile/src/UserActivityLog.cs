using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// One logged activity: the backend service called (see UserActivityLogStaticContent), by whom
    /// and when.
    /// </summary>
    public class UserActivityLog
    {
        public string Id { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public string PartitionKey { get; set; }
        public string Service { get; set; }
        public string ActivityName { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
