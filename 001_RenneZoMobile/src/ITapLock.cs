namespace RenneZo.Mobile
{
    /// <summary>
    /// Something whose taps are guarded by AcquireTapLock/ReleaseTapLock (see TapLockExtensions).
    /// </summary>
    public interface ITapLock
    {
        TapLockVars TapLockVars { get; set; }
    }
}
