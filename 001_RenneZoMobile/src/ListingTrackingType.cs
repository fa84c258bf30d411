namespace RenneZo.Mobile
{
    /// <summary>
    /// Listing-view events. The name is sent to the tracker as the event.
    /// </summary>
    public enum ListingTrackingType
    {
        SEARCH_DISPLAY,
        SEARCH_RESULT_VIEWED,
        DETAIL_PAGE_VIEWED,
        AGENT_EMAIL_SENT
    }
}
