/*
 * Records whether signage was ordered for a property listing, and the order date as text, with the
 * user, role and time of the activity.
 */
using System;

namespace RenneZo.Mobile
{
    public class Signage
    {
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public bool IsOrdered { get; set; }
        public string OrderDate { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
        public DateTime ActivityDate { get; set; }
    }
}
