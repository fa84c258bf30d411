using Xamarin.Forms.Maps;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A map pin of a listing or a sold comparable, with the texts the map's card shows for it.
    /// Id is what CustomMap.Clicked reports.
    /// </summary>
    public class CustomPin : Pin
    {
        public string Id { get; set; }

        public string Url { get; set; }

        public string Price { get; set; }

        public string Date { get; set; }

        public string Items { get; set; }

        public string PropertyId { get; set; }

        public string ListingId { get; set; }
    }
}
