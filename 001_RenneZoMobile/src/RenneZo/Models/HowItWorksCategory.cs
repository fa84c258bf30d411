/*
 * Category stored by SQLite, keyed by a generated integer row id.
 */
using SQLite;


namespace RenneZo.Models
{
    public class HowItWorksCategory : Category
    {
        [PrimaryKey,AutoIncrement]
        public int RowId { get; set; }
    }
}
