using System;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The state of one tap lock: whether it is held and since when.
    /// </summary>
    public class TapLockVars
    {
        public bool IsLocked { get; set; }

        public DateTime LockedAt { get; set; }
    }
}
