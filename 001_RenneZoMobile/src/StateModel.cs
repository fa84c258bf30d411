/*
 * Pairs one string key with one string value; both properties start null until set.
 */
namespace RenneZo.Mobile
{
    public class StateModel
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
