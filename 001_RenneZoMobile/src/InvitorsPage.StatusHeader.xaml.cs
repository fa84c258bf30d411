/*
 * Builds in code a status header: a button stacked over a thin yellow underline with zero spacing,
 * all registered in one shared name scope. A tap on the button goes to Handle_Tapped_Status and a
 * tap on the line goes to Handle_Tapped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RenneZo.Mobile
{	
	public partial class InvitorsPage : CustomPage
	{
		private object CreateStatusTemplate()
		{
			var nameScope = new NameScope();

			var statusLayout = new StackLayout
			{
				Spacing = 0d
			};
			NameScope.SetNameScope(statusLayout, nameScope);
			// Children inherit this binding context, so the line's "StatusOpacity" binding
			// resolves against this resource.
			statusLayout.BindingContext = LookupStaticResource("invitorsViewModel");

			var statusBtn = new Button();
			NameScope.SetNameScope(statusBtn, nameScope);
			((INameScope)nameScope).RegisterName("statusBtn", statusBtn);
			statusBtn.StyleId = "statusBtn";
			statusBtn.AutomationId = "btnStatus";
			statusBtn.Style = (Style)LookupStaticResource("buttonStyle");
			statusBtn.ClassId = "Status";
			// Path "." binds to the source object itself, so the text is the localized string.
			statusBtn.SetBinding(Button.TextProperty, new Binding(".", source: AppResources.LocalizationResources.status));
			statusBtn.Clicked += Handle_Tapped_Status;
			statusBtn.SetValue(Button.IsAllCapsProperty, false);
			statusBtn.WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 120d };
			statusLayout.Children.Add(statusBtn);

			var statusLine = new BoxView();
			NameScope.SetNameScope(statusLine, nameScope);
			((INameScope)nameScope).RegisterName("statusLine", statusLine);
			statusLine.StyleId = "statusLine";
			statusLine.AutomationId = "bvStatus";
			statusLine.VerticalOptions = LayoutOptions.EndAndExpand;
			statusLine.HeightRequest = 4d;
			statusLine.Margin = new Thickness(0d, -5d, 0d, 0d);
			statusLine.SetBinding(VisualElement.OpacityProperty, new Binding("StatusOpacity"));
			statusLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: AppResources.ColorResources.btnYellowBg));

			var lineTap = new TapGestureRecognizer();
			NameScope.SetNameScope(lineTap, nameScope);
			lineTap.Tapped += Handle_Tapped;
			statusLine.GestureRecognizers.Add(lineTap);
			statusLayout.Children.Add(statusLine);

			return statusLayout;
		}

		private object LookupStaticResource(string key)
		{
			object value;
			// Page resources win over application resources. A key missing from both yields null.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
