using System;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Plays the video at Source. The platform renderer hands in its player through
    /// SetNativeContext and reports the player's states, which are raised as PlayerStateChanged.
    /// Before a player is set, Play and Stop do nothing.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(VideoPlayer), null);

        /// <summary>
        /// Starts playing as soon as the video is loaded.
        /// </summary>
        public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);

        INativePlayer nativePlayer;

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        public event EventHandler<PlayerStateChangedEventArgs> PlayerStateChanged;

        public void SetNativeContext(INativePlayer player)
        {
            nativePlayer = player;
        }

        public void Play()
        {
            nativePlayer?.Play();
        }

        public void Stop()
        {
            nativePlayer?.Stop();
        }

        public void InvokePlayerStateChanged(PlayerState state)
        {
            PlayerStateChanged?.Invoke(this, new PlayerStateChangedEventArgs(state));
        }

        /// <summary>
        /// The platform reports its playback controls showing or hiding; nothing here uses it.
        /// </summary>
        public void InvokeControlVisiblityChanged(bool isVisible)
        {
        }

        /// <summary>
        /// The platform reports entering or leaving full screen; nothing here uses it.
        /// </summary>
        public void InvokeFullScreenStatusChanged(bool isFullScreen)
        {
        }
    }
}
