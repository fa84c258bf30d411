/*
 * A view with no content of its own that carries two bindable properties: a reference to a
 * CustomMap and a DrawFinished flag.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class MapOverlayView : View
    {
        /// <summary>
        /// Registered under the name "MapRef" to match the CLR property, even though the field is
        /// called TargetProperty. Its default is null. The TwoWay default mode lets a value set on
        /// this view flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty TargetProperty = BindableProperty.Create(propertyName: "MapRef",
                                                                                         returnType: typeof(CustomMap),
                                                                                         declaringType: typeof(MapOverlayView),
                                                                                         defaultValue: default(Page),
                                                                                         defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true and binds one way, from the source to the view.
        /// </summary>
        public static readonly BindableProperty DrawFinishedProperty = BindableProperty.Create(propertyName: "DrawFinished",
                                                                                 returnType: typeof(bool),
                                                                                 declaringType: typeof(MapOverlayView),
                                                                                 defaultValue: true,
                                                                                 defaultBindingMode: BindingMode.OneWay);
        public CustomMap MapRef
        {
            get { return (CustomMap)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public bool DrawFinished
        {
            get { return (bool)GetValue(DrawFinishedProperty); }
            set { SetValue(DrawFinishedProperty, value); }
        }
        public MapOverlayView()
        {
        }
    }
}
