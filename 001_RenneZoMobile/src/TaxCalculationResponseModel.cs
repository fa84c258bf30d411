namespace RenneZo.Mobile
{
    /// <summary>
    /// Reply of the tax amount call; no caller reads a member of it yet.
    /// </summary>
    public class TaxCalculationResponseModel
    {
    }
}
