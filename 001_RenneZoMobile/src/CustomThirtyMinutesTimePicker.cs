/*
 * Sets up a Syncfusion picker with three columns: hours 1 to 12, minutes 00 or 30, and AM or PM.
 * The constructor fills the Hour, Minute and Format lists through PopulateTimeCollection, nests
 * them in Time, and then assigns Time as ItemsSource. Headers supplies the column titles in the
 * same order.
 */
using System.Collections.ObjectModel;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class CustomThirtyMinutesTimePicker : SfPicker
    {
        /// <summary>
        /// Holds the Hour, Minute and Format lists as its three items, in that order, and serves as
        /// the picker's ItemsSource.
        /// </summary>
        public ObservableCollection<object> Time { get; set; }
        public ObservableCollection<object> Minute;
        public ObservableCollection<object> Hour;
        public ObservableCollection<object> Format;
        public ObservableCollection<string> Headers { get; set; }

        public CustomThirtyMinutesTimePicker()
        {
            this.Time = new ObservableCollection<object>();
            Hour = new ObservableCollection<object>();
            Minute = new ObservableCollection<object>();
            Format = new ObservableCollection<object>();
            Headers = new ObservableCollection<string>();
            // Android gets upper-case titles and other platforms get title case. The order must
            // match the column order in Time.
            if (Device.RuntimePlatform == "Android")
            {
                Headers.Add("HOUR");
                Headers.Add("MINUTE");
                Headers.Add("FORMAT");
            }
            else
            {
                Headers.Add("Hour");
                Headers.Add("Minute");
                Headers.Add("Format");
            }
            this.ShowFooter = true;
            this.ShowHeader = true;
            this.ShowColumnHeader = true;
            this.HeaderText = "TIME PICKER";
            this.PopulateTimeCollection();
            this.ItemsSource = this.Time;
            this.ColumnHeaderText = Headers;
        }

        private void PopulateTimeCollection()
        {
            // Hours are the strings "1" to "12" with no leading zero. Minutes offer only 00 and
            // 30, which gives half-hour steps.
            for (int i = 1; i <= 12; i++)
            {
                Hour.Add(i.ToString());
            }
            Minute.Add("00");
            Minute.Add("30");
            Format.Add("AM");
            Format.Add("PM");
            Time.Add(Hour);
            Time.Add(Minute);
            Time.Add(Format);
        }
    }
}
