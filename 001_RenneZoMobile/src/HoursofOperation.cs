namespace RenneZo.Mobile
{
    /// <summary>
    /// Opening hours for one day, with the day and times kept as text.
    /// </summary>
    public class HoursofOperation
    {
        public string DayOfWeek { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
    }
}
