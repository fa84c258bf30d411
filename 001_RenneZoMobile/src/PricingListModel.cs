/*
 * Holds one line of text, the row type that PricingGroupModel collects.
 */
namespace RenneZo.Mobile
{
    public class PricingListModel
    {
        public string Description { get; set; }
    }
}
