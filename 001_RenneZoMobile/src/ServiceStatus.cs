/*
 * Outcome with two values; Success is 0, so default(ServiceStatus) is Success.
 */
namespace RenneZo.Mobile
{
    public enum ServiceStatus
    {
        Success,
        Failure
    }
}
