/*
 * Hooks an Entry's TextChanged event and runs each edit through EntryMask whenever Mask is set, so
 * the text is reshaped as it is typed.
 */
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class EntryBehaviour : Behavior<Entry>
    {
        private EntryMask entryMask;
        public string Mask { get; set; }
        public EntryBehaviour()
        {
            entryMask = new EntryMask();
        }
        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += Bindable_TextChanged;
            base.OnAttachedTo(bindable);
        }
        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= Bindable_TextChanged;
            base.OnDetachingFrom(bindable);
        }
        void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            string oldValue = e.OldTextValue;
            string newValue = e.NewTextValue;
            string value = entry.Text;
            // Masking is skipped when Mask or the current text is empty. When ProcessMask changes
            // the text, writing it back raises TextChanged again, and that nested call sees the
            // reshaped text as its new value.
            if (Mask != null && Mask.Length > 0 && !string.IsNullOrEmpty(value))
            {
                var newValue2 = entryMask.ProcessMask(value, oldValue, newValue, Mask);
                if (newValue2 != value)
                {
                    value = newValue2;
                    entry.Text = value;
                    return;
                }
            }
            entry.Text = value;
        }
    }
}
