using System;

namespace RenneZo.Mobile
{
    public static class TapLockExtensions
    {
        /// <summary>
        /// A lock older than this no longer blocks, so a handler that returns without releasing
        /// (e.g. after a validation alert) does not block its button for good.
        /// </summary>
        static readonly TimeSpan LockTimeout = TimeSpan.FromSeconds(1);

        /// <summary>
        /// True and the lock taken when it is free (or held longer than LockTimeout); false while
        /// an earlier tap still holds it.
        /// </summary>
        public static bool AcquireTapLock(this ITapLock owner)
        {
            if (owner.TapLockVars == null)
            {
                owner.TapLockVars = new TapLockVars();
            }
            var tapLock = owner.TapLockVars;
            lock (tapLock)
            {
                if (tapLock.IsLocked && DateTime.UtcNow - tapLock.LockedAt < LockTimeout)
                {
                    return false;
                }
                tapLock.IsLocked = true;
                tapLock.LockedAt = DateTime.UtcNow;
                return true;
            }
        }

        public static void ReleaseTapLock(this ITapLock owner)
        {
            if (owner.TapLockVars != null)
            {
                owner.TapLockVars.IsLocked = false;
            }
        }
    }
}
