/*
 * Downloads shared app content from unauthenticated endpoints and caches it in local SQL tables,
 * one table per content type. Each method follows the same path: GetAsyncNoAuth fetches and
 * deserializes the payload, and a null result leaves the cache untouched. Otherwise the table is
 * cleared with DeleteAll and refilled, so it holds only the latest copy. GetConfigSettings also
 * copies the matching environment's settings into the static Configuration class, which the other
 * members read their URLs from. Except in GetUserProfile, exceptions are logged and swallowed, so
 * the returned task completes normally and the earlier cache can remain in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace RenneZo.Mobile
{
    public class ProdDataService : BaseService, IDataService
    {
        /// <summary>
        /// isLoader decides whether a loading dialog wraps the call. Both show and hide go through
        /// BeginInvokeOnMainThread, so the dialog calls run on the UI thread whichever thread this
        /// method is on.
        /// </summary>
        public async Task GetConfigSettings(bool isLoader = false)
        {
            try
            {
                if (isLoader)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                    });
                    
                }
                var res = await GetAsyncNoAuth<List<ConfigSettings>>(Configuration.GetConfigSettingsUrl);
                if (res != null)
                {
                    // Picks the first entry whose EnvironmentType equals
                    // Configuration.EnvironmentType. For example, if the list holds entries for
                    // two environments, only the matching one is used. If nothing matches,
                    // devConfig is null and nothing changes.
                    var devConfig = res.Where(obj => obj.EnvironmentType.Equals(Configuration.EnvironmentType)).FirstOrDefault();
                    // Only a matching entry is applied. The table is then cleared and given that
                    // one row, so the cached ConfigSettings holds a single row.
                    if (devConfig != null)
                    {
                        // The static settings are overwritten in place before the database write,
                        // so Configuration already holds the new values even if the table update
                        // below throws.
                        Configuration.ApiBaseUrl = devConfig.ApiBaseUrl;
                        Configuration.AzureApiUrl = devConfig.AzureApiUrl;
                        Configuration.AzureSubscriptionKey = devConfig.AzureSubscriptionKey;
                        Configuration.CdnBaseUrl = devConfig.CdnBaseUrl;
                        Configuration.ContainerName = devConfig.ContainerName;
                        Configuration.DeepLinkUrlBase = devConfig.DeepLinkUrlBase;
                        Configuration.FileStorageUrl = devConfig.FileStorageUrl;
                        Configuration.ListHubTrackingUrl = devConfig.ListHubTrackingUrl;
                        Configuration.ListingIndex = devConfig.ListingIndex;
                        Configuration.QueryApiKey = devConfig.QueryApiKey;
                        Configuration.SearchServiceName = devConfig.SearchServiceName;
                        Configuration.StorageAccount = devConfig.StorageAccount;
                        Configuration.StorageKey = devConfig.StorageKey;
                        Configuration.SyncfusionLicenseKey = devConfig.SyncfusionLicenseKey;
                        Configuration.UserProfileIndex = devConfig.UserProfileIndex;
                        Configuration.zipLogixFormSSOUrl = devConfig.zipLogixFormSSOUrl;
                        Configuration.WebAppUrl = devConfig.WebAppUrl;
                        Configuration.ProfessionalSearchMileRadius = devConfig.ProfessionalSearchMileRadius;
                        Configuration.AgentSearchMileRadius = devConfig.AgentSearchMileRadius;
                        //delete in table
                        SQLClient<ConfigSettings>.Instance.DeleteAll();
                        //save model to table
                        SQLClient<ConfigSettings>.Instance.Insert(devConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            finally
            {
                // Mirrors the show condition, so the dialog is hidden only when this call showed
                // it, including after a caught exception.
                if (isLoader)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    });
                }
            }
        }

        /// <summary>
        /// Unlike GetConfigSettings, this always shows the dialog. It hides it in finally, so it is
        /// cleared on failure too.
        /// </summary>
        public async Task GetItems()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                });
                // If the fetch returns null, nothing is cached, but the finally block still hides
                // the dialog.
                var res = await GetAsyncNoAuth<AllStaticContent>(Configuration.AllStaticContentUrl);
                if (res != null)
                {
                    // Copies the listed fields from the download into a fresh StaticContent, which
                    // is the type that gets stored. Fields of AllStaticContent not named here are
                    // not cached.
                    var Content = new StaticContent
                    {
                        Id = res.Id,
                        HowItWorks = res.HowItWorks,
                        CultureInfo = res.CultureInfo,
                        Doctype = res.Doctype,
                        Information = res.Information,
                        PreRegistrationPage = res.PreRegistrationPage,
                        TermsAndConditions = res.TermsAndConditions
                    };
                    if (Content != null)
                    {
                        //delete in table
                        SQLClient<StaticContent>.Instance.DeleteAll();
                        //save model to table
                        SQLClient<StaticContent>.Instance.Insert(Content);
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                });
            }
        }

        /// <summary>
        /// Runs without a loading dialog. Rebuilds a HomeDetailsStaticContent from the fetched one,
        /// carrying over only the properties named in the initializer, and stores that copy in
        /// place of any previous row.
        /// </summary>
        public async Task GetHomeDetailsItems()
        {
            try
            {
                var res = await GetAsyncNoAuth<HomeDetailsStaticContent>(Configuration.HomeDetailStaticContentUrl);
                if (res != null)
                {
                    var Content = new HomeDetailsStaticContent
                    {
                        Id = res.Id,
                        room = res.room,
                        CultureInfo = res.CultureInfo,
                        Doctype = res.Doctype,
                        utilities = res.utilities,
                        building = res.building
                    };
                    if (Content != null)
                    {
                        //delete in table
                        SQLClient<HomeDetailsStaticContent>.Instance.DeleteAll();
                        //save model to table
                        SQLClient<HomeDetailsStaticContent>.Instance.Insert(Content);
                    }
                }

            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Stores the FAQ object exactly as deserialized, with no field copying, replacing whatever
        /// FAQ row was cached.
        /// </summary>
        public async Task GetFAQ()
        {
            try
            {
                var res = await GetAsyncNoAuth<FAQ>(Configuration.FAQContentUrl);
                if (res != null)
                {
                    //delete in table
                    SQLClient<FAQ>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<FAQ>.Instance.Insert(res);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Same replace-on-success flow as GetFAQ, for the Testimonials table.
        /// </summary>
        public async Task GetTestimonial()
        {
            try
            {
                var res = await GetAsyncNoAuth<Testimonials>(Configuration.TestimonialContentUrl);
                if (res != null)
                {
                    //delete in table
                    SQLClient<Testimonials>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<Testimonials>.Instance.Insert(res);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        /// <summary>
        /// Copies only the properties in the initializer into a new HomeServiceStaticContent, then
        /// replaces the cached row with it.
        /// </summary>
        public async Task GetHomeServicesItems()
        {
            try
            {
                var res = await GetAsyncNoAuth<HomeServiceStaticContent>(Configuration.HomeServicesContentUrl);
                if (res != null)
                {
                    var Content = new HomeServiceStaticContent
                    {
                        Id = res.Id,
                        CultureInfo = res.CultureInfo,
                        Doctype = res.Doctype,
                        Professionals = res.Professionals,
                        HomeImprovement = res.HomeImprovement,
                        RealEstate = res.RealEstate,
                        Financial = res.Financial,
                        Services = res.Services
                    };

                    //delete in table
                    SQLClient<HomeServiceStaticContent>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<HomeServiceStaticContent>.Instance.Insert(Content);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// The endpoint returns a list, so InsertAll writes every entry after the table is cleared.
        /// An empty list clears the table and leaves it empty.
        /// </summary>
        public async Task GetUserActivityLogMappingItems()
        {
            try
            {
                var res = await GetAsyncNoAuth<List<UserActivityLogStaticContent>>(Configuration.UserActivityLogMappingUrl);
                if (res != null)
                {
                    //delete in table
                    SQLClient<UserActivityLogStaticContent>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<UserActivityLogStaticContent>.Instance.InsertAll(res);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Parses an embedded JSON literal into a UserProfile and replaces the cached profile with
        /// it, making no network call. It awaits nothing, so it runs to completion synchronously.
        /// It has no try/catch, so a parse or database error surfaces in the returned task.
        /// </summary>
        public async Task GetUserProfile()
        {
            var res = JsonConvert.DeserializeObject<RenneZo.Models.UserProfile>(@"{""exp"": 1513149917,
        ""nbf"": 1513146317,
        ""ver"": ""1.0"",
        ""iss"": ""https://login.microsoftonline.com/00000000-0000-0000-0000-000000000000/v2.0/"",
        ""sub"": ""11111111-1111-1111-1111-111111111111"",
        ""aud"": ""YOUR_CLIENT_ID"",
        ""iat"": 1513146317,
        ""auth_time"": 1513146317,
        ""oid"": ""11111111-1111-1111-1111-111111111111"",
        ""family_name"": ""Doe"",
        ""given_name"": ""Jane"",
        ""name"": ""janedoe"",
        ""postalCode"": ""00000"",
        ""country"": ""Sample Country"",
        ""state"": ""Sample State"",
        ""city"": ""Sample City"",
        ""streetAddress"": ""1 Sample Street"",
        ""emails"": [
            ""jane.doe@example.com""
        ],
        ""tfp"": ""B2C_1_SignUp""}");
            //delete in table
            SQLClient<UserProfile>.Instance.DeleteAll();
            //save model to table
            SQLClient<UserProfile>.Instance.Insert(res);
        }

        /// <summary>
        /// Like GetUserActivityLogMappingItems, caches the full list of links with InsertAll, so an
        /// empty response empties the table.
        /// </summary>
        public async Task GetAboutUsLinks()
        {
            try
            {
                var res = await GetAsyncNoAuth<List<AboutUsLinks>>(Configuration.GetWebLinksUrl);
                if (res != null)
                {
                    //delete in table
                    SQLClient<AboutUsLinks>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<AboutUsLinks>.Instance.InsertAll(res);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Caches the single EmailTemplate object as deserialized, replacing the previous row.
        /// </summary>
        public async Task GetExternalEmailTemplates()
        {
            try
            {
                var res = await GetAsyncNoAuth<EmailTemplate>(Configuration.GetEmailTemplatesUrl);
                if (res != null)
                {
                    //delete in table
                    SQLClient<EmailTemplate>.Instance.DeleteAll();
                    //save model to table
                    SQLClient<EmailTemplate>.Instance.Insert(res);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
