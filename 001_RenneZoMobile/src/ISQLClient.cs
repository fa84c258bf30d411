using SQLite;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Platform side of the local database: opens the SQLite file of that name in app storage.
    /// </summary>
    public interface ISQLClient
    {
        SQLiteConnection GetConnection(string sqliteFilename);
    }
}
