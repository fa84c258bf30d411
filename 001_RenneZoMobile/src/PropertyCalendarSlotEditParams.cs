namespace RenneZo.Mobile
{
    /// <summary>
    /// Books or frees one slot of a property's calendar.
    /// </summary>
    public class PropertyCalendarSlotEditParams
    {
        public string SlotId { get; set; }
        public string UserId { get; set; }
        public string SellerId { get; set; }
        public string SellerAgentId { get; set; }
        public string PartitionKey { get; set; }
        public string ActivityById { get; set; }
        public string ActivityByRole { get; set; }
    }
}
