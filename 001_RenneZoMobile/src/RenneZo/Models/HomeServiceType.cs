/*
 * Two home service kinds; HomeImprovement is 0 and so the default.
 */
namespace RenneZo.Models
{
    public enum HomeServiceType
    {
        HomeImprovement,
        Professional
    }
}
