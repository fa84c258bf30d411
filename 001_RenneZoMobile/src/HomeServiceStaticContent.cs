namespace RenneZo.Mobile
{
    /// <summary>
    /// Home service names by group, each a '|'-separated list. Cached in SQLite.
    /// </summary>
    public class HomeServiceStaticContent
    {
        public string Id { get; set; }
        public string CultureInfo { get; set; }
        public string Doctype { get; set; }
        public string Professionals { get; set; }
        public string HomeImprovement { get; set; }
        public string RealEstate { get; set; }
        public string Financial { get; set; }
        public string Services { get; set; }
    }
}
