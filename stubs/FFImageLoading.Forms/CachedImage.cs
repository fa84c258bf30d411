// Stand-in for FFImageLoading.Forms (not served by any registry here): CachedImage as the app uses it. Headless, an image counts as loaded once its Source is set.
using System;
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null, propertyChanged: OnSourceChanged);

        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public double DownsampleWidth { get; set; }

        public double DownsampleHeight { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public bool DownsampleUseDipUnits { get; set; }

        public List<ITransformation> Transformations { get; set; }

        /// <summary>Raised on the main thread after a new Source has loaded, as a device does once it has drawn it.</summary>
        public event EventHandler<CachedImageEvents.FinishEventArgs> Finish;

        static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var image = (CachedImage)bindable;
            if (newValue != null && image.Finish != null)
                Device.BeginInvokeOnMainThread(() => image.Finish?.Invoke(image, new CachedImageEvents.FinishEventArgs()));
        }
    }

    public static class CachedImageEvents
    {
        public class FinishEventArgs : EventArgs
        {
        }
    }

    /// <summary>Turns a file name or URI into an ImageSource, as Xamarin.Forms' own converter does.</summary>
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}
