namespace RenneZo.Mobile
{
    /// <summary>
    /// A user's logged activity with the address of its property. Has a SQLite table.
    /// </summary>
    public class UserActivityLogResponse : UserActivityLog
    {
        public string PropertyAddress { get; set; }
    }
}
