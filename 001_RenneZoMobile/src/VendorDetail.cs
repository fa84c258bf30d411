/*
 * Holds a vendor's business name and profile, offered services, opening hours, billing address,
 * photo URL, and an optional trial expiry date that may be null.
 */
using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The vendor part of a user profile.
    /// </summary>
    public class VendorDetail
    {
        public string BusinessName { get; set; }
        public string BusinessProfile { get; set; }
        public List<string> Services { get; set; }
        public List<HoursofOperation> HoursOfOperation { get; set; }
        public Address BillingAddress { get; set; }
        public string PhotoUrl { get; set; }
        public DateTime? TrialExpiryDate { get; set; }
    }
}
