/*
 * A numeric range whose bounds are nullable, so either bound can be absent.
 */
namespace RenneZo.Mobile
{
    public class MinMaxFilter
    {
        public int? Min { get; set; }
        public int? Max { get; set; }
    }
}
