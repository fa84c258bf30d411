/*
 * Two values, Incoming (0) and Outgoing (1), that mark a message's direction.
 */
namespace RenneZo.Mobile
{
    public enum MessageType
    {
        Incoming,
        Outgoing
    }
}
