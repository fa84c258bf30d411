/*
 * Builds the whole cell in code: a grey rounded frame holds the message over its smaller date, and
 * both labels bind by property name to the item the list sets as BindingContext.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A chat message from the other user (a MessageList): its text and date, on the left.
    /// </summary>
    public class IncomingMessageViewCell : ViewCell
    {
        public IncomingMessageViewCell()
        {
            var message = new Label { FontSize = 14, TextColor = Color.Black };
            // nameof keeps the binding path in step if MessageList.Message is renamed.
            message.SetBinding(Label.TextProperty, nameof(MessageList.Message));
            var date = new Label { FontSize = 10, TextColor = Color.Gray };
            date.SetBinding(Label.TextProperty, nameof(MessageList.Date));
            // Start alignment keeps the bubble on the left instead of stretching it across the
            // row.
            View = new Frame
            {
                Padding = 10,
                Margin = new Thickness(10, 5),
                HasShadow = false,
                CornerRadius = 10,
                BackgroundColor = Color.FromHex("#EEEEEE"),
                HorizontalOptions = LayoutOptions.Start,
                Content = new StackLayout { Spacing = 2, Children = { message, date } }
            };
        }
    }
}
