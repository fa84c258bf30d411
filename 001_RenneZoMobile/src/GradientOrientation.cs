/*
 * Directions a gradient can take; only Vertical exists.
 */
namespace RenneZo.Mobile
{
    public enum GradientOrientation
    {
        Vertical
    }
}
