using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    /// <summary>
    /// The device's address book.
    /// </summary>
    public interface IContactService
    {
        Task<List<(string Name, string Email, string Number)>> GetContactListAsync();
    }
}
