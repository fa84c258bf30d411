/*
 * Loads shared app data such as settings, the FAQ, testimonials, links and the user profile. None
 * of these tasks returns a value.
 */
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public interface IDataService
    {
        Task GetConfigSettings(bool isLoader = false);
        Task GetItems();
        Task GetHomeDetailsItems();
        Task GetFAQ();
        Task GetTestimonial();
        Task GetHomeServicesItems();
        Task GetUserActivityLogMappingItems();
        Task GetUserProfile();
        Task GetAboutUsLinks();
        Task GetExternalEmailTemplates();
    }
}
