namespace RenneZo.Mobile
{
    /// <summary>
    /// The screens a link can open. A link names one in its "name" query value, spelled exactly as
    /// here.
    /// </summary>
    public enum DeeplinkPage
    {
        PropertyDetail,
        PropertySearch,
        Howitworks,
        Calendar,
        VendorService,
        Event,
        SellerInvoice,
        SellerQuote,
        Offer,
        AgentClient,
        OfferOverview,
        Communication
    }
}
