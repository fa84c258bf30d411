/*
 * Six service categories; Services is 0, so it is the default value.
 */
namespace RenneZo.Mobile
{
    public enum ServiceType
    {
        Services,
        Agent,
        Closing,
        Finance,
        Moving,
        RealEstate
    }
}
