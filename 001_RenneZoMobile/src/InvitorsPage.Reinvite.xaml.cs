/*
 * Handles a tap on a reinvite button. It checks the button's identifiers, then asks a web API to
 * resend the invite and tells the user the outcome. The tap handler keeps IsBusy set while
 * GetReinvite runs. GetReinvite sends the HTTP request on a background task behind a loading
 * dialog, turns the JSON reply into a DomainCheckStatus value and returns it as an int. With no
 * connection it returns LostInternet without showing an alert.
 */
using Acr.UserDialogs;
using RenneZo.Mobile.AppResources;
using RenneZo.Models.Applications;
using RenneZo.Models.Masters;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static RenneZo.Mobile.Helper.RequestEnums;

namespace RenneZo.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvitorsPage : CustomPage
    {
        public InvitorsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the tapped status reinvite.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        public async void Handle_Tapped_StatusReinvite(object sender, EventArgs e)
        {
            IsBusy = true;
            Button button = sender as Button;

            // All three checks must pass: ButtonClassId must equal "method" in any casing, ClassId
            // must be non-empty, and StyleId must be "btnstatusone". Any other combination shows a
            // failure alert naming ButtonClassId and sends no request. ClassId carries the invite
            // identifier.
            if (button.ButtonClassId.ToLower() == "method" && button.ClassId != string.Empty && button.StyleId.ToLower() == "btnstatusone")
            {
                // The returned status is ignored here, because GetReinvite already shows the user
                // its own success or failure alert.
                await GetReinvite(button.ClassId, (int)GetReinviteCaseStatus.Resend);
            }
            else
                await UserDialogs.Instance.AlertAsync($"Reinvite failed!, {button.ButtonClassId}", RenneZoConstants.InformationMessage);

            // This is cleared only after the await, so the busy state covers the request and the
            // closing of its alert.
            IsBusy = false;
        }

        #region GetReinvite

        /// <summary>
        /// Gets the reinvite.
        /// </summary>
        /// <param name="ClassId">The class identifier.</param>
        /// <returns></returns>
        public async Task<int> GetReinvite(string ClassId, int Case)
        {
            // Unknown is returned only when connected but ClassId is null or empty, since then no
            // request is sent and no alert is shown.
            int result = (int)DomainCheckStatus.Unknown;

            if (InternetHelper.IsConnected())
            {
                string inviteModel = Convert.ToString(ClassId);
                string jsonResponse = string.Empty;

                if (!string.IsNullOrEmpty(inviteModel))
                {
                    using (var dialog = UserDialogs.Instance.Loading(DisplayMessages.ReInviteSubject))
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                HttpClientHandler clientHandler = new HttpClientHandler();
                                clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
                                var client = new System.Net.Http.HttpClient(clientHandler);
                                string sasUrl = RenneZoSettings.SessionIdentifier().CustomMethods.SignalRClient;
                                // The id value joins the invite identifier, the session's
                                // intIdentity and the case number with underscores; for example,
                                // invite 42, identity 7 and case 1 give id=42_7_1.
                                jsonResponse = client.GetStringAsync(sasUrl + "api/communication/GhandiCorrupted?id=" + inviteModel + "_" + RenneZoSettings.SessionIdentifier().intIdentity + "_" + Case).Result;
                                SignalRResponseResult model = JsonConvert.DeserializeObject<SignalRResponseResult>(jsonResponse);

                                if (model != null)
                                {
                                    // A reply counts as success only when Status is 0 and Message
                                    // is "succeed" in any casing. A nonzero Status, any other
                                    // message or a null model all give Failed.
                                    if (model.Status == 0)
                                    {
                                        // Success
                                        switch (model.Message.ToLower())
                                        {
                                            case "succeed":
                                                result = (int)DomainCheckStatus.Success;
                                                break;
                                            default:
                                                result = (int)DomainCheckStatus.Failed;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        result = (int)DomainCheckStatus.Failed;
                                    }
                                }
                                else
                                {
                                    result = (int)DomainCheckStatus.Failed;
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception, such as a network error or unreadable JSON,
                                // becomes Failed, so the alert below still runs.
                                result = (int)DomainCheckStatus.Failed;
                            }

                        });

                        // This runs after the background task finishes and while the loading
                        // dialog is still open. The using block closes the dialog once the alert
                        // is dismissed.
                        await UserDialogs.Instance.AlertAsync((result == (int)DomainCheckStatus.Success) ? DisplayMessages.ReInviteSuccess : DisplayMessages.ReInviteFailed, RenneZoConstants.InformationMessage);

                    };

                }

            }
            else
            {
                // No alert is shown for a lost connection; the caller only receives this value.
                result = (int)DomainCheckStatus.LostInternet;
            }

            return result;
        }

        #endregion

    }

}
