namespace RenneZo.Mobile
{
    /// <summary>
    /// Has a SQLite table of its own (DataBase.DatabaseTypes); nothing writes or reads it.
    /// </summary>
    public class PropertyFavorites_DTO
    {
        public string Id { get; set; }
    }
}
