/*
 * Serves a fixed home-valuation payload parsed from an embedded JSON literal, while the save,
 * history and valuation lookups return an empty string or null. GetHomeValue ignores its
 * parameters and always yields an equivalent object: valuation figures, four active listings,
 * three comparable properties and four history entries. The remaining methods do nothing with
 * their inputs.
 */
using RenneZo.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneZo.Mobile
{
    public class MockHomeValueService : BaseService,IHomeValueService
    {
        public async Task<HomeValueRequest> GetHomeValue(HomeValueParams homeValueParams)
        {

            // The literal holds numeric avmHigh 10, avmAverage 7 and avmLow 3, while prices,
            // distances and coordinates are strings. Listing and history prices keep thousands
            // separators, so any numeric parsing by consumers has to cope with the commas.
            string jsonString = @"{
""avmHigh"":10,""avmAverage"":7,""avmLow"":3,
""activeListings"":[
{
""ListingAddress"" : ""1234 Market St"",
""ListingArea"" : ""San Francisco CA"",
""ListingDate"" : ""30/01/2018"",
""ListingPrice"" : ""1,400,000""
},
{
""ListingAddress"" : ""500 Sample Ln"",
""ListingArea"" : ""San Francisco CA"",
""ListingDate"" : ""30/01/2018"",
""ListingPrice"" : ""1,350,000""
},
{
""ListingAddress"" : ""1234 Market St"",
""ListingArea"" : ""San Francisco CA"",
""ListingDate"" : ""30/01/2018"",
""ListingPrice"" : ""1,150,000""
},
{
""ListingAddress"" : ""500 Sample Ln"",
""ListingArea"" : ""San Francisco CA"",
""ListingDate"" : ""30/01/2018"",
""ListingPrice"" : ""950,000""
}
],
""comparableProperties"":
[
{
""comparableAddress"" : ""California Countertop Inc., La Mesa, CA, USA"",
""comparableDistance"" : ""80KM"", 
""comparableLongitude"" : ""-117.029327"",
""comparableLatitude"" : ""32.772404""
},
{
""comparableAddress"" : ""California, USA"",
""comparableDistance"" : ""28KM"", 
""comparableLongitude"" : ""-119.417931"",
""comparableLatitude"" : ""36.778259""
},
{
""comparableAddress"" : ""California Coastal National Monument"",
""comparableDistance"" : ""50KM"", 
""comparableLongitude"" : ""-122.049263"",
""comparableLatitude"" : ""36.543819""
}
],
""propertyHistory"":
[
{
""PropHistoryDate"" : ""07/10/17"",
""PropHistoryPrice"" : ""1,400,000"", 
""PropHistoryStatus"" : ""Sold""
},
{
""PropHistoryDate"" : ""01/30/18"",
""PropHistoryPrice"" : ""1,350,000"", 
""PropHistoryStatus"" : ""Listed""
}
,
{
""PropHistoryDate"" : ""7/15/17"",
""PropHistoryPrice"" : ""1,150,000"", 
""PropHistoryStatus"" : ""Listed""
}
,
{
""PropHistoryDate"" : ""01/18/17"",
""PropHistoryPrice"" : ""950,000"", 
""PropHistoryStatus"" : ""Sold""
}
]
}";

            // MissingMemberHandling.Ignore skips JSON keys that have no matching member on
            // HomeValueRequest instead of throwing. NullValueHandling.Ignore leaves members at
            // their defaults for null values. Json.NET falls back to case-insensitive name
            // matching, so both the capitalised and camel-case keys can bind.
            return JsonConvert.DeserializeObject<HomeValueRequest>(jsonString,new JsonSerializerSettings{MissingMemberHandling=MissingMemberHandling.Ignore,NullValueHandling=NullValueHandling.Ignore});
        }

        /// <summary>
        /// Resolves to an empty string without storing the price; showLoader has no effect.
        /// </summary>
        public async Task<string> SaveHomeValuePrice(string Id, string OwnerId, string propertyId, string listingId, string partitionKey, string activityId, string activityByRole, long? price, bool showLoader)
        {
            return string.Empty;
        }

        public async Task<List<PropertyHistory>> GetPropertyHistory(string propertyId)
        {
            return null;
        }

        public async Task<FirstAmericanValuation> GetFavmValues(string externalPropertyId, bool isSearch = false, bool isShowingLoader = true)
        {
            return null;
        }
    }
}
