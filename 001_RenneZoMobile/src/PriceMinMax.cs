/*
 * A price range whose lower and upper bounds are each optional.
 */
namespace RenneZo.Mobile
{
    public class PriceMinMax
    {
        public double? Min { get; set; }
        public double? Max { get; set; }
    }
}
