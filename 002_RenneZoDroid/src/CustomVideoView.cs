/*
 * VideoView subclass that calls an optional IPlayPauseListener after the base Start, Pause and
 * StopPlayback run, so callers learn of play-state changes made through these methods.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using RenneZo.Mobile;

namespace RenneZo.Droid
{
    public class CustomVideoView : VideoView
    {
        /// <summary>
        /// Holds at most one listener; setting a new one replaces the old, and null turns
        /// notifications off.
        /// </summary>
        IPlayPauseListener _listener;
        public CustomVideoView(Context context) : base(context)
        {
        }

        public CustomVideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetPlayPauseListener(IPlayPauseListener listener)
        {
            _listener = listener;
        }

        public override void Start()
        {
            base.Start();
            if (_listener != null)
            {
                _listener?.OnPlay();
            }
        }

        public override void Pause()
        {
            base.Pause();
            if (_listener != null)
            {
                _listener?.OnPause();
            }
        }

        /// <summary>
        /// Reports that pausing is possible in every player state.
        /// </summary>
        public override bool CanPause()
        {
            return true;
        }

        public override void StopPlayback()
        {
            base.StopPlayback();
            if (_listener != null)
            {
                _listener?.OnStop();
            }
        }
    }
}
