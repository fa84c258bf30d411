using System.Collections.ObjectModel;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Time picker with three columns: hours 1 to 12, minutes 00 to 59 and AM/PM, all strings, so
    /// a selection comes back as, for example, "9", "05", "PM". Pages may replace ItemsSource
    /// with columns of their own in the same order.
    /// </summary>
    public class CustomTimePicker : SfPicker
    {
        public CustomTimePicker()
        {
            var hour = new ObservableCollection<object>();
            var minute = new ObservableCollection<object>();
            for (int i = 1; i <= 12; i++)
            {
                hour.Add(i.ToString());
            }
            for (int i = 0; i < 60; i++)
            {
                minute.Add(i.ToString("00"));
            }
            var headers = Device.RuntimePlatform == Device.Android
                ? new ObservableCollection<string> { "HOUR", "MINUTE", "FORMAT" }
                : new ObservableCollection<string> { "Hour", "Minute", "Format" };
            ShowFooter = true;
            ShowHeader = true;
            ShowColumnHeader = true;
            HeaderText = "TIME PICKER";
            ItemsSource = new ObservableCollection<object> { hour, minute, new ObservableCollection<object> { "AM", "PM" } };
            ColumnHeaderText = headers;
        }
    }
}
