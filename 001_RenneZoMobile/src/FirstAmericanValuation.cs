namespace RenneZo.Mobile
{
    /// <summary>
    /// Automated valuation of a property: the estimate and its range.
    /// </summary>
    public class FirstAmericanValuation
    {
        public double? CurrentAvm { get; set; }
        public double? HighValue { get; set; }
        public double? LowValue { get; set; }
    }
}
