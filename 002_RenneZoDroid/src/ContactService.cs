/*
 * Reads the device's contacts through the Android contacts provider and returns each one's display
 * name with one email and one phone number. Email and phone rows are first gathered into lookup
 * tables keyed by contact id. The contacts table is then walked once, and each contact is joined
 * to those tables, getting null where no row matches. The work runs synchronously and the list is
 * wrapped in an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Provider;
using RenneZo.Mobile;
using Xamarin.Forms;

[assembly: Dependency(typeof(RenneZo.Droid.ContactService))]
namespace RenneZo.Droid
{
    /// <summary>
    /// The device's address book through the contacts provider: each contact's name with its first
    /// email and first phone number (null where it has none).
    /// </summary>
    public class ContactService : IContactService
    {
        public Task<List<(string Name, string Email, string Number)>> GetContactListAsync()
        {
            var resolver = Android.App.Application.Context.ContentResolver;
            // Where a contact has several emails, the table keeps whichever row the provider
            // returns first, because FirstOfEach ignores later rows for the same id.
            var emails = FirstOfEach(resolver, ContactsContract.CommonDataKinds.Email.ContentUri, ContactsContract.CommonDataKinds.Email.InterfaceConsts.ContactId, ContactsContract.CommonDataKinds.Email.Address);
            var numbers = FirstOfEach(resolver, ContactsContract.CommonDataKinds.Phone.ContentUri, ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId, ContactsContract.CommonDataKinds.Phone.Number);
            var contacts = new List<(string Name, string Email, string Number)>();
            using (var cursor = resolver.Query(ContactsContract.Contacts.ContentUri, new[] { ContactsContract.Contacts.InterfaceConsts.Id, ContactsContract.Contacts.InterfaceConsts.DisplayName }, null, null, null))
            {
                // A null cursor from the query gives an empty list rather than an exception.
                while (cursor != null && cursor.MoveToNext())
                {
                    var id = cursor.GetString(0);
                    contacts.Add((cursor.GetString(1), emails.GetValueOrDefault(id), numbers.GetValueOrDefault(id)));
                }
            }
            return Task.FromResult(contacts);
        }

        /// <summary>
        /// The first value of the column for each contact id in the table.
        /// </summary>
        static Dictionary<string, string> FirstOfEach(ContentResolver resolver, Android.Net.Uri table, string idColumn, string valueColumn)
        {
            var values = new Dictionary<string, string>();
            using (var cursor = resolver.Query(table, new[] { idColumn, valueColumn }, null, null, null))
            {
                while (cursor != null && cursor.MoveToNext())
                {
                    // TryAdd keeps the first value seen for an id: rows (7, "A") then (7, "B")
                    // leave the entry for 7 as "A".
                    values.TryAdd(cursor.GetString(0), cursor.GetString(1));
                }
            }
            return values;
        }
    }
}
