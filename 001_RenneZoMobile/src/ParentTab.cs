namespace RenneZo.Mobile
{
    /// <summary>
    /// The tab or flow a page was opened from.
    /// </summary>
    public enum ParentTab
    {
        None,
        Buy,
        Buyer,
        Documents,
        FindPro,
        FindProSearch,
        Hire,
        HomeOwner,
        HomeService,
        Listing,
        Marketing,
        MyHome,
        MyProfession,
        PreListing,
        Professionals,
        PropertyDetail,
        Prospects,
        Search,
        Sell
    }
}
