/*
 * Lists three page template kinds: video, money and industry trends.
 */
namespace RenneZo.Mobile
{
    public enum PageTemplate
    {
        Video,
        Money,
        IndustryTrends
    }
}
