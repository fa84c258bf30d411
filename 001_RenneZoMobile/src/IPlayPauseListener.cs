namespace RenneZo.Mobile
{
    /// <summary>
    /// Told by the platform video view after it starts, pauses or stops.
    /// </summary>
    public interface IPlayPauseListener
    {
        void OnPlay();

        void OnPause();

        void OnStop();
    }
}
