/*
 * Holds an agent's licence and brokerage data, free-text business answers, a picture URL, an
 * office Address and an optional trial expiry date. Years in business and marketing radius are
 * strings, not numbers.
 */
using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The agent part of a user profile.
    /// </summary>
    public class AgentDetail
    {
        public string LicenseNumber { get; set; }
        public string State { get; set; }
        public string BrokerageFirm { get; set; }
        public string BrokerageLicenseNumber { get; set; }
        public string YearsInBusiness { get; set; }
        public string BusinessReason { get; set; }
        public string WhatMakesYouUnique { get; set; }
        public string MarketingAreaRadiusMiles { get; set; }
        public string BusinessPicUrl { get; set; }
        public Address Address { get; set; }
        public DateTime? TrialExpiryDate { get; set; }
    }
}
