namespace RenneZo.Mobile
{
    /// <summary>
    /// The platform player behind a VideoPlayer.
    /// </summary>
    public interface INativePlayer
    {
        void Play();

        void Pause();

        void Stop();
    }
}
