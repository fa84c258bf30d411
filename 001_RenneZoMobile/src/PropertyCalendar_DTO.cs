namespace RenneZo.Mobile
{
    /// <summary>
    /// A calendar slot with the user who booked it.
    /// </summary>
    public class PropertyCalendar_DTO
    {
        public PropertyCalendar propertyCalendar { get; set; }
        public string BookedUserFirstName { get; set; }
        public string BookedUserLastName { get; set; }
    }
}
