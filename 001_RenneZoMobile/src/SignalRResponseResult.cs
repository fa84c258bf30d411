/*
 * Carries a numeric status and a message text for one response.
 */
namespace RenneZo.Mobile
{
    public class SignalRResponseResult
    {
        public int Status { get; set; }
        public string Message { get; set; }
    }
}
