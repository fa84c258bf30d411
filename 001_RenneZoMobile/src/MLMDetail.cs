using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The direct sales (MLM) part of a user profile.
    /// </summary>
    public class MLMDetail
    {
        public DateTime PaymentDate { get; set; }
        public DateTime? TrialExpiryDate { get; set; }
    }
}
