/*
 * None is the first member, so it has value 0 and is the default.
 */
namespace RenneZo.Models
{
    public enum AboutType
    {
        None,
        AboutUs,
        Company,
        Management
    }
}
