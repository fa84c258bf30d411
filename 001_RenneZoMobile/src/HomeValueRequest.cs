/*
 * Holds the home value reply as two lists. The comparable sales carry numbers, most of them
 * nullable, while the active listings keep their area and price as text.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Home value reply: the sold comparables and the active listings around a property.
    /// </summary>
    public class HomeValueRequest
    {
        public List<ComparableProperty> ComparableProperties { get; set; }
        public List<ActiveListing> ActiveListings { get; set; }

        public class ComparableProperty
        {
            public string PropertyId { get; set; }
            public string ListingId { get; set; }
            public Address ComparableAddress { get; set; }
            public double? ComparableArea { get; set; }
            public int? ComparableBedRooms { get; set; }
            public double? ComparableBaths { get; set; }
            public double? ComparableSoldPrice { get; set; }
            public DateTime? ComparableSoldDate { get; set; }
            /// <summary>
            /// Unlike the other comparable values, the coordinates are not nullable, so an instance
            /// that never gets them set holds 0.
            /// </summary>
            public double ComparableLatitude { get; set; }
            public double ComparableLongitude { get; set; }
            /// <summary>
            /// The distance is text, so nothing in this class allows it to be compared or sorted as
            /// a number.
            /// </summary>
            public string ComparableDistance { get; set; }
        }

        public class ActiveListing
        {
            public string ListingAddress { get; set; }
            public string ListingArea { get; set; }
            public DateTime? ListingDate { get; set; }
            public string ListingPrice { get; set; }
        }
    }
}
