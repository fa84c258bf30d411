using RenneZo.Models;

namespace RenneZo.Mobile
{
    /// <summary>
    /// Who acts and for whom: the role the user acts in, the acting user, the owner and the
    /// property/listing acted on.
    /// </summary>
    public class ActivityByRoleModel
    {
        public Roles ActivityByRole { get; set; }
        public Roles SubAgentActivityByRole { get; set; }
        public string ActivityById { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string ListingId { get; set; }
        public bool IsFindPro { get; set; }
    }
}
