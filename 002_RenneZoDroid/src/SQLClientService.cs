/*
 * Opens an SQLite connection to a named file in the app's personal folder, creating an empty file
 * first if none exists, and writes the full path to the console.
 */
using System;
using System.IO;
using Xamarin.Forms;
using RenneZo.Mobile;
using RenneZo.Droid;
using SQLite;
[assembly: Dependency(typeof(SQLClientService))]
namespace RenneZo.Droid
{
    public class SQLClientService : ISQLClient
    {
        public SQLiteConnection GetConnection(string sqliteFilename)
        {
            string documentPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = Path.Combine(documentPath, sqliteFilename);
            Console.WriteLine(path);

            if (!File.Exists(path))
            {
                File.Create(path);
            }

            // The second argument tells the sqlite-net connection to store DateTime values as
            // ticks.
            return new SQLiteConnection(path, true);
        }
    }
}
