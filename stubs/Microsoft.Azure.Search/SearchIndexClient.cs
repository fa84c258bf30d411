// Stand-in for Microsoft.Azure.Search (not served by any registry here): sends the search to the search service at the address SearchServiceName gives
// (POST {address}/indexes/{index}/docs/search with the parameters as JSON) and returns the documents that come back.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Azure.Search.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Azure.Search.Models
{
    public enum QueryType
    {
        Simple,
        Full
    }

    public enum SearchMode
    {
        Any,
        All
    }

    public class SearchParameters
    {
        public QueryType? QueryType { get; set; }

        public SearchMode? SearchMode { get; set; }

        public string Filter { get; set; }
    }

    public class SearchResult<T>
    {
        public double Score { get; set; }

        public T Document { get; set; }
    }

    public class DocumentSearchResult<T>
    {
        public IList<SearchResult<T>> Results { get; set; }
    }
}

namespace Microsoft.Azure.Search
{
    public class SearchCredentials
    {
        public SearchCredentials(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; }
    }

    public class SearchIndexClient
    {
        public SearchIndexClient(string searchServiceName, string indexName, SearchCredentials credentials)
        {
            // searchServiceName is used as the full base address here, whereas the SDK builds the
            // service's address from a bare service name.
            Documents = new DocumentsOperations(searchServiceName.TrimEnd('/') + "/indexes/" + indexName + "/docs/search", credentials.ApiKey);
        }

        public DocumentsOperations Documents { get; }
    }

    public class DocumentsOperations
    {
        static readonly HttpClient client = new HttpClient();
        readonly string searchUrl;
        readonly string apiKey;

        internal DocumentsOperations(string searchUrl, string apiKey)
        {
            this.searchUrl = searchUrl;
            this.apiKey = apiKey;
        }

        /// <summary>Throws when the service answers with an error status (e.g. 400 for a filter it cannot parse).</summary>
        public async Task<DocumentSearchResult<T>> SearchAsync<T>(string searchText, SearchParameters searchParameters = null)
        {
            var body = new JObject { ["search"] = searchText };
            if (searchParameters?.QueryType != null)
                body["queryType"] = searchParameters.QueryType.ToString().ToLowerInvariant();
            if (searchParameters?.SearchMode != null)
                body["searchMode"] = searchParameters.SearchMode.ToString().ToLowerInvariant();
            if (searchParameters?.Filter != null)
                body["filter"] = searchParameters.Filter;

            using (var request = new HttpRequestMessage(HttpMethod.Post, searchUrl) { Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json") })
            {
                request.Headers.Add("api-key", apiKey);
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    // An error status surfaces here as HttpRequestException, whereas the SDK
                    // throws CloudException carrying the service's error response.
                    response.EnsureSuccessStatusCode();
                    // Dates stay as the text the service sent, so string fields keep it exactly.
                    var reader = new JsonTextReader(new StringReader(await response.Content.ReadAsStringAsync().ConfigureAwait(false))) { DateParseHandling = DateParseHandling.None };
                    return new DocumentSearchResult<T>
                    {
                        Results = JObject.Load(reader)["value"].Children<JObject>().Select(document => new SearchResult<T>
                        {
                            Score = (double?)document["@search.score"] ?? 0,
                            Document = document.ToObject<T>()
                        }).ToList()
                    };
                }
            }
        }
    }
}
