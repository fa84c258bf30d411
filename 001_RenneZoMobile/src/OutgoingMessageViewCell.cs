/*
 * Builds an outgoing chat bubble in code: a rounded frame with no shadow, aligned to the end of
 * the row, with the 14-point message text above a 10-point grey date.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    /// <summary>
    /// A chat message of the logged-in user (a MessageList): its text and date, on the right.
    /// </summary>
    public class OutgoingMessageViewCell : ViewCell
    {
        public OutgoingMessageViewCell()
        {
            var message = new Label { FontSize = 14, TextColor = Color.Black };
            // The binding paths use nameof on MessageList, so renaming Message or Date there keeps
            // these paths in step; the cell's BindingContext must have both properties.
            message.SetBinding(Label.TextProperty, nameof(MessageList.Message));
            var date = new Label { FontSize = 10, TextColor = Color.Gray };
            date.SetBinding(Label.TextProperty, nameof(MessageList.Date));
            View = new Frame
            {
                Padding = 10,
                Margin = new Thickness(10, 5),
                HasShadow = false,
                CornerRadius = 10,
                BackgroundColor = Color.FromHex("#DCF8C6"),
                HorizontalOptions = LayoutOptions.End,
                Content = new StackLayout { Spacing = 2, Children = { message, date } }
            };
        }
    }
}
