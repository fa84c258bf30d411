/*
 * Builds part of the offer page in code: two tab-style templates, each a button above a thin bar,
 * plus handlers that open a video or a pre-approval letter page. The templates look up their
 * binding context and button style by key, first in the page's resources and then app-wide. The
 * letter handler reads the page's binding context and, when no down-payment view model exists,
 * asks the user before passing control to the down-payment tap handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneZo.Mobile.AppResources;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using RenneZo.Mobile.Helpers; 
using Xamarin.Forms.Maps;
using SlideOverKit;
using Plugin.Connectivity;
using CarouselView.FormsPlugin.Abstractions;
using RenneZo.Mobile.Resx;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Acr.UserDialogs;
using DLToolkit.Forms.Controls;
using System.Net.Http;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : CustomPage
    {
        public OfferPage ()
		{
			InitializeComponent ();
            
		}

        /// <summary>
        /// Page resources are checked first, so a page entry hides an app entry with the same key;
        /// a key found in neither returns null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private object LoadDownButtonTemplate()
        {
            var layout = new StackLayout { Spacing = 0d };
            // The bar's opacity binding below resolves against this object; if the resource is
            // missing the context is null and the binding falls back to its default.
            layout.BindingContext = FindStaticResource("offerViewModel");

            // A missing or non-Style resource makes the cast yield null and the button keeps its
            // default look; width is 120 on phones and 140 on tablets.
            var downBtn = new Button
            {
                StyleId = "downBtn",
                AutomationId = "btnDown",
                ClassId = "Down",
                Style = FindStaticResource("buttonStyle") as Style,
                WidthRequest = new OnIdiom<double> { Phone = 120d, Tablet = 140d }
            };
            // Path "." binds the text to the localized string itself rather than to a property of
            // it.
            downBtn.SetBinding(Button.TextProperty, new Binding(".", source: LocalizationResources.downPayment));
            downBtn.Clicked += Handle_Tapped_Down;
            downBtn.SetValue(Button.IsAllCapsProperty, false);
            layout.Children.Add(downBtn);

            // The 4-unit bar with a -5 top margin is pulled up under the button so the two read as
            // one tab.
            var downLine = new BoxView
            {
                StyleId = "downLine",
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4d,
                Margin = new Thickness(0d, -5d, 0d, 0d)
            };
            // How visible the bar is follows the view model's DownOpacity value.
            downLine.SetBinding(VisualElement.OpacityProperty, "DownOpacity");
            downLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));
            var lineTap = new TapGestureRecognizer();
            // Tapping the bar runs Handle_Tapped, not the button's click handler.
            lineTap.Tapped += Handle_Tapped;
            downLine.GestureRecognizers.Add(lineTap);
            layout.Children.Add(downLine);

            return layout;
        }

        /// <summary>
        /// Mirrors the down template, with widths of 130 and 150 and the bar bound to
        /// PreApprovedOpacity.
        /// </summary>
        private object LoadPreApproveButtonTemplate()
        {
            var layout = new StackLayout { Spacing = 0d };
            layout.BindingContext = FindStaticResource("offerViewModel");

            var preapproveBtn = new Button
            {
                StyleId = "preapproveBtn",
                AutomationId = "btnPreApprove",
                ClassId = "PreApproveLetter",
                Style = FindStaticResource("buttonStyle") as Style,
                WidthRequest = new OnIdiom<double> { Phone = 130d, Tablet = 150d }
            };
            preapproveBtn.SetBinding(Button.TextProperty, new Binding(".", source: LocalizationResources.preapproveLetter));
            preapproveBtn.Clicked += Handle_Tapped_PreApprovedLetter;
            preapproveBtn.SetValue(Button.IsAllCapsProperty, false);
            layout.Children.Add(preapproveBtn);

            var preapproveLine = new BoxView
            {
                StyleId = "preapproveLine",
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 4d,
                Margin = new Thickness(0d, -5d, 0d, 0d)
            };
            preapproveLine.SetBinding(VisualElement.OpacityProperty, "PreApprovedOpacity");
            preapproveLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding(".", source: ColorResources.btnYellowBg));
            var lineTap = new TapGestureRecognizer();
            lineTap.Tapped += Handle_Tapped;
            preapproveLine.GestureRecognizers.Add(lineTap);
            layout.Children.Add(preapproveLine);

            return layout;
        }

        private async void Handle_Tapped_VideoPlay(object sender, EventArgs e)
        {
            // The video page opens only while btnDown is enabled.
            if (btnDown.IsEnabled != false)
            {
                await this.Navigation.PushModalAsync(new PreApprovalVideoViewPage());
            }
        }

        private async void lblPreApprovedLetter_Tapped(object sender, EventArgs e)
        {
            string url;
            // Any other binding context makes the tap do nothing.
            if (this.BindingContext is HomeownerOfferViewModel viewModel)
            {
                if (viewModel.DownpaymentVM != null)
                {
                    url = viewModel.DownpaymentVM.PreApprovedLetter;
                    // A null or empty letter URL also does nothing and shows no alert.
                    if (!string.IsNullOrEmpty(url))
                    {
                        var htmlVM = new GeneralHtmlViewPage(url);
                        // The page is pushed only when BusyCounter is zero; otherwise the tap is
                        // dropped.
                        if (BusyCounter == 0)
                            await this.Navigation.PushAsync(htmlVM);
                    }
                }
                else
                {
                    // Reached only when DownpaymentVM is null; the result is true when the user
                    // picks the continue option.
                    bool btn = await base.DisplayAlert(LocalizationResources.heading_msg, LocalizationResources.pletterNotFound, LocalizationResources.continue_msg, LocalizationResources.cancel_msg);
                    if (btn == true)
                    {
                        var user = viewModel.HomeownerVM;
                        // A null or "None" down-payment type ends the flow with a message instead
                        // of opening the down-payment handler.
                        if (user.DownPaymentType == null || user.DownPaymentType == "None")
                        {
                            UserDialogs.Instance.Alert("You have not placed any Down Payment.", "Sorry", LocalizationResources.okMsg);
                            return;
                        }

                        // Null sender and arguments are passed, so lblDown_Tapped runs as if
                        // tapped directly.
                        await lblDown_Tapped(null, null);
                    }
                    else
                        return;
                }
            }
        }

        private void Handle_Tapped_Down(object sender, EventArgs e)
        {
            
        }

        private void Handle_Tapped_PreApprovedLetter(object sender, EventArgs e)
        {
            
        }
    }
}
