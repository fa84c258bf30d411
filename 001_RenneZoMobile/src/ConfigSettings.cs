/*
 * Stores one set of environment settings as a row that sqlite-net can persist. The SQLite
 * attributes make ConfigId an auto-incremented primary key, and every other setting is a plain
 * string column. Service addresses, storage and search names, keys, and even the numeric mile
 * radii are all kept as text, so readers of this row must parse or validate each value themselves.
 */
using SQLite;

namespace RenneZo.Mobile
{
    public class ConfigSettings
    {
        /// <summary>
        /// sqlite-net assigns ConfigId when the row is inserted because of AutoIncrement, so a new
        /// instance can be inserted with it left at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ConfigId { get; set; }

        public string ApiBaseUrl { get; set; }

        public string AzureApiUrl { get; set; }

        public string AzureSubscriptionKey { get; set; }

        public string CdnBaseUrl { get; set; }

        public string ContainerName { get; set; }

        public string DeepLinkUrlBase { get; set; }

        public string EnvironmentType { get; set; }

        public string FileStorageUrl { get; set; }

        public string ListingIndex { get; set; }

        public string ListHubTrackingUrl { get; set; }

        public string StorageAccount { get; set; }

        public string StorageKey { get; set; }

        public string SearchServiceName { get; set; }

        public string SyncfusionLicenseKey { get; set; }

        public string QueryApiKey { get; set; }

        public string UserProfileIndex { get; set; }

        public string zipLogixFormSSOUrl { get; set; }

        public string WebAppUrl { get; set; }
        /// <summary>
        /// Both mile radii are strings like the other columns, so code that needs a distance must
        /// parse them and deal with empty or non-numeric text.
        /// </summary>
        public string ProfessionalSearchMileRadius { get; set; }
        public string AgentSearchMileRadius { get; set; }
    }
}
