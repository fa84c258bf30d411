/*
 * The stages a video player reports, from idle through playback to completion or error.
 */
namespace RenneZo.Mobile
{
    public enum PlayerState
    {
        Idle,
        Initialized,
        Loading,
        Playing,
        Paused,
        Completed,
        Error
    }
}
