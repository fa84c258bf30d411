namespace RenneZo.Models
{
    /// <summary>
    /// The static content document as the API sends it; the data services copy it into StaticContent.
    /// </summary>
    public class AllStaticContent
    {
        public string Id { get; set; }
        public string CultureInfo { get; set; }
        public string Doctype { get; set; }
        public HowItWorks HowItWorks { get; set; }
        public PreRegistrationPage PreRegistrationPage { get; set; }
        public string TermsAndConditions { get; set; }
        public Information Information { get; set; }
    }
}
