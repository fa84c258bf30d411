namespace RenneZo.Mobile
{
    /// <summary>
    /// The round calendar icon of the calendar pages.
    /// </summary>
    public class CalendarButton : RoundButton
    {
        public CalendarButton()
        {
            ButtonImage = "calendar.png";
        }
    }
}
