/*
 * Renders VideoPlayer on Android as a black RelativeLayout that holds a video view, a centered
 * progress spinner and a corner button for full screen, with a MediaController anchored to the
 * video. The renderer hands itself to the element, so calls from shared code reach Play, Pause and
 * Stop here; video view events and play/pause callbacks go back to the element as PlayerState
 * changes. Full screen changes the current activity: it sets landscape orientation and full-screen
 * window flags, enlarges HeightRequest and registers this renderer as MainActivity's back-press
 * listener, and leaving full screen reverses each step. Init must receive the main activity before
 * a player is rendered, because the button and full-screen code use that static activity.
 */
using System;
using Android.Content;
using Xamarin.Forms.Platform.Android;
using RenneZo.Droid;
using Android.Media;
using Android.Widget;
using Android.Net;
using RenneZo.Mobile;
using Android.Views;
using Android.App;
using Android.Content.PM;
using System.ComponentModel;

[assembly: Xamarin.Forms.ExportRenderer(typeof(VideoPlayer), typeof(VideoPlayerRenderer))]
namespace RenneZo.Droid
{
    public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, RelativeLayout>, global::Android.Media.MediaPlayer.IOnCompletionListener, IPlayPauseListener, INativePlayer, IOnBackPressed
    {
        private CustomVideoView videoHolder;
        private MyMediaController mediaController;
        /// <summary>
        /// OnPlay toggles full screen only while this flag is true and then clears it. It starts
        /// true, and Play sets it again just before it starts playback.
        /// </summary>
        bool isFullScreenMode = true;
        RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
        /// <summary>
        /// Static, so every renderer instance shares the activity passed to Init.
        /// </summary>
        static Activity _context;
        /// <summary>
        /// Height to restore when leaving full screen; a value of 0 means there is nothing to
        /// restore.
        /// </summary>
        double playerHeight;
        private bool isFullScreen;
        /// <summary>
        /// Set to false by SetSource and to true by the Prepared handler; Play and Pause do nothing
        /// useful until it is true.
        /// </summary>
        bool isPrepared;
        /// <summary>
        /// Set by Stop, so the next Play calls Resume on the video view before Start.
        /// </summary>
        bool isStopped;
        VideoPlayer element;

        ImageView imageView;
        ProgressBar progressBar;
        const string FullScreenImageSource = "landscape_mode.png";
        const string ExitFullScreenImageSource = "portrait_mode.png";

        public VideoPlayerRenderer(Context context) : base(context)
        {
        }

        bool IsFullScreen
        {
            get
            {
                return isFullScreen;
            }
        }

        public void OnCompletion(MediaPlayer mp)
        {

        }

        public static void Init(Activity context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds the native view tree once for each new element. The order matters: the video view
        /// must exist before the controller is anchored to it, the spinner must exist before
        /// SetSource shows it, and the full-screen button is added last so that it is drawn above
        /// the video.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null || e.NewElement == null)
            {
                return;
            }
            var context = Xamarin.Forms.Forms.Context;
            element = Element;

            var layout = new RelativeLayout(context);
            layout.LayoutParameters = new LayoutParams((int)RelativeLayout.LayoutParams.MatchParent, (int)RelativeLayout.LayoutParams.MatchParent);

            layout.SetPadding(0, 0, 0, 0);

            layout.SetBackgroundColor(Android.Graphics.Color.Black);
            SetNativeControl(layout);

            // Passes this renderer, which implements INativePlayer, to the element.
            element.SetNativeContext(this);
            InitVideoView();
            InitMediaController();
            InitProgressBar();
            SetSource();
            InitializeFullScreenCapability();
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var element = sender as VideoPlayer;
            // A "Height" change resets the minimum height from HeightRequest, not from the new
            // rendered height.
            if (e.PropertyName.Equals("Height"))
            {
                videoHolder.SetMinimumHeight((int)Element.HeightRequest);
            }
            // A new Source loads the new video.
            if (e.PropertyName.Equals(VideoPlayer.SourceProperty.PropertyName))
            {
                SetSource();
            }

        }

        /// <summary>
        /// Uses the static activity, so Init must already have run; the button is 60 by 60 pixels
        /// at the top right with 30-pixel margins.
        /// </summary>
        private void InitializeFullScreenCapability()
        {
            imageView = new ImageView(_context);
            imageView.SetImageResource(Resource.Drawable.portrait_mode);
            var layoutParams = new RelativeLayout.LayoutParams(60, 60);
            layoutParams.SetMargins(0, 30, 30, 0);
            layoutParams.AddRule(LayoutRules.AlignParentRight);
            imageView.LayoutParameters = layoutParams;
            Control.AddView(imageView);

            // Each tap switches mode; entering full screen passes true so that the element's
            // height is enlarged and later restored.
            imageView.Click += (s, b) =>
            {
                if (IsFullScreen)
                    ExitFullScreen();
                else
                    FullScreen(true);
            };
        }

        private void InitVideoView()
        {
            this.videoHolder = new CustomVideoView(global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);

            this.videoHolder.SetOnCompletionListener(this);

            // Keeps the screen on while the video surface is shown.
            this.videoHolder.Holder.SetKeepScreenOn(true);

            this.videoHolder.SetPlayPauseListener(this);
            this.videoHolder.Prepared += VideoHolder_Prepared;
            this.videoHolder.Error += VideoHolder_Error;
            this.videoHolder.Completion += VideoHolder_Completion;
            this.videoHolder.Info += VideoHolder_Info;

            RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams((int)RelativeLayout.LayoutParams.MatchParent, (int)RelativeLayout.LayoutParams.MatchParent);
            p.AddRule(LayoutRules.CenterInParent);

            this.videoHolder.LayoutParameters = p;

            this.Control.AddView(videoHolder);
        }

        private void InitMediaController()
        {
            // Passing false leaves out the fast-forward and rewind buttons.
            mediaController = new MyMediaController(Context, false);
            mediaController.VisibilityChange += MediaController_VisibilityChange;
            mediaController.SetAnchorView(videoHolder);
            videoHolder.SetMediaController(mediaController);
        }

        private void MediaController_VisibilityChange(object sender, bool value)
        {
            // The full-screen button appears and disappears together with the media controller,
            // and the element is told of each change.
            imageView.Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
            element?.InvokeControlVisiblityChanged(value);
        }

        private void InitProgressBar()
        {
            progressBar = new ProgressBar(Context);
            progressBar.Indeterminate = false;
            progressBar.Visibility = ViewStates.Invisible;
            var layoutParams = new RelativeLayout.LayoutParams(100, 100);
            layoutParams.AddRule(LayoutRules.CenterInParent);
            Control.AddView(progressBar, layoutParams);
        }

        /// <summary>
        /// An empty or whitespace Source is ignored and the current video stays. Otherwise playback
        /// is marked unprepared and the spinner shows until Prepared fires; Java exceptions from
        /// parsing or setting the URI are swallowed.
        /// </summary>
        private void SetSource()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(element.Source)) return;
                isPrepared = false;
                progressBar.Visibility = ViewStates.Visible;
                Android.Net.Uri uri = Android.Net.Uri.Parse(element.Source);
                this.videoHolder.SetVideoURI(uri);
                videoHolder.RequestFocus();

            }
            catch (Java.Lang.Exception e)
            {

            }
        }

        /// <summary>
        /// Returns at once if already in full screen. Both callers pass true. With false,
        /// playerHeight is set to 0, so ExitFullScreen leaves HeightRequest alone.
        /// </summary>
        void FullScreen(bool resizeLayout = false)
        {
            if (isFullScreen)
                return;

            (_context as MainActivity).SetBackPressedListener(this);
            global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RequestedOrientation = ScreenOrientation.Landscape;
            var window = global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Window;
            window.AddFlags(WindowManagerFlags.Fullscreen | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.HardwareAccelerated);
            imageView.SetImageResource(Resource.Drawable.landscape_mode);
            isFullScreen = true;
            if (resizeLayout)
            {
                // HeightRequest of -1 means no height was requested, so the rendered height is
                // converted from pixels to dp. For example, 1080px at density 3 saves 360.
                if (Element.HeightRequest == -1)
                    playerHeight = Control.Height / _context.Resources.DisplayMetrics.Density;
                else
                    playerHeight = Element.HeightRequest;
                // The player's height becomes ScreenSize.ScreenWidth; the saved height, for
                // example 360, is put back by ExitFullScreen.
                Element.HeightRequest = ScreenSize.ScreenWidth;

            }
            else
            {
                playerHeight = 0;
            }

            element?.InvokeFullScreenStatusChanged(true);

        }

        /// <summary>
        /// Does nothing unless in full screen. HeightRequest is restored only when a positive
        /// height was saved. Any exception is caught and ignored, so OnDetachedFromWindow and the
        /// other callers never see it fail.
        /// </summary>
        void ExitFullScreen()
        {
            try
            {
                if (!isFullScreen)
                    return;
                imageView.SetImageResource(Resource.Drawable.portrait_mode);
                global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RequestedOrientation = ScreenOrientation.Portrait;
                var window = global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Window;
                window.ClearFlags(WindowManagerFlags.Fullscreen | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.HardwareAccelerated);

                isFullScreen = false;
                if (playerHeight > 0)
                    this.Element.HeightRequest = playerHeight;
                element?.InvokeFullScreenStatusChanged(false);
                (_context as MainActivity).SetBackPressedListener(null);
            }
            catch (Exception ex)
            {

            }
        }

        private void VideoHolder_Prepared(object sender, EventArgs e)
        {
            progressBar.Visibility = ViewStates.Invisible;
            isPrepared = true;
            // With AutoPlay set, playback starts as soon as the video is ready; otherwise it waits
            // for Play.
            if (element.AutoPlay)
                Play();
        }
        private void VideoHolder_Error(object sender, MediaPlayer.ErrorEventArgs e)
        {
            element?.InvokePlayerStateChanged(PlayerState.Error);
        }
        private void VideoHolder_Completion(object sender, EventArgs e)
        {
            element?.InvokePlayerStateChanged(PlayerState.Completed);
        }
        private void VideoHolder_Info(object sender, MediaPlayer.InfoEventArgs e)
        {
            // The spinner stays visible only while the latest info event is BufferingStart; any
            // other info code hides it.
            progressBar.Visibility = (e.What == MediaInfo.BufferingStart) ? ViewStates.Visible : ViewStates.Invisible;
        }

        #region PlayPauseStopListner
        /// <summary>
        /// Reports Playing first, then toggles full screen once if isFullScreenMode allows it.
        /// </summary>
        public void OnPlay()
        {
            element?.InvokePlayerStateChanged(PlayerState.Playing);
            if (isFullScreenMode)
            {
                if (IsFullScreen)
                    ExitFullScreen();
                else
                    FullScreen(true);
            }
            isFullScreenMode = false;
        }

        public void OnPause()
        {
            element?.InvokePlayerStateChanged(PlayerState.Paused);
        }

        public void OnStop()
        {
            // A stop is reported to the element as Completed, the same state used when playback
            // reaches its end.
            element?.InvokePlayerStateChanged(PlayerState.Completed);
        }

        #endregion

        public void OnBackPressed()
        {
            // Has an effect only in full screen, which is also the only time this renderer is
            // registered as the back-press listener.
            if (IsFullScreen)
            {
                ExitFullScreen();
            }
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // Leaving the window also leaves full screen, so the orientation and window flags are
            // restored; when not in full screen this returns without doing anything.
            ExitFullScreen();
        }

        #region INativePlayer methods
        public void Play()
        {
            // Before preparation it only reports Loading; once Prepared fires, playback starts by
            // itself only when AutoPlay is set.
            if (!isPrepared)
            {
                element?.InvokePlayerStateChanged(PlayerState.Loading);
                return;
            }
            if (!videoHolder.IsPlaying)
            {
                isFullScreenMode = true;
                if (isStopped)
                {
                    isStopped = false;
                    videoHolder.Resume();
                }
                videoHolder.Start();
            }
        }
        public void Pause()
        {
            // Ignored until the video is prepared, and also when the view reports that it cannot
            // pause.
            if (!isPrepared)
                return;
            if (videoHolder.CanPause())
            {
                videoHolder.Pause();
            }
        }

        public void Stop()
        {
            videoHolder.StopPlayback();
            // Makes the next Play call Resume before it calls Start.
            isStopped = true;
        }

        #endregion
    }

    /// <summary>
    /// MediaController that raises VisibilityChange with true after each Show and with false after
    /// each Hide.
    /// </summary>
    class MyMediaController : MediaController
    {
        public MyMediaController(Context context, bool useFastForward) : base(context, useFastForward)
        {
        }
        public event EventHandler<bool> VisibilityChange;
        public override void Show()
        {
            base.Show();
            VisibilityChange?.Invoke(this, true);
        }

        public override void Hide()
        {
            base.Hide();
            VisibilityChange?.Invoke(this, false);
        }
    }
}
