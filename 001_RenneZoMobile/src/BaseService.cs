/*
 * Wraps HTTP calls to a JSON API. Each public method sends a GET or POST, checks the status, and
 * then either deserializes the body with Json.NET into the caller's type, returns raw text or
 * bytes, or falls back to a default value. The GET methods share one lazily built HttpClient held
 * in the class, while every POST method builds and disposes its own client per call. Authenticated
 * calls attach the stored id token as a Bearer header. A 401 status, or a 200 body containing
 * AuthenticationFailed, runs DoLogout, which clears data and sends the UI back to the
 * pre-registration page. Exceptions are logged and swallowed, so callers see default(T), an empty
 * string, null or an unfilled ServiceResult rather than a throw.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RenneZo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace RenneZo.Mobile
{
    public class BaseService : IDisposable
    {
        /// <summary>
        /// Backing field for _client; it stays null until the getter first runs, unless a value is
        /// assigned through the setter.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService on every access rather than cached.
        /// GetAsync and GetServiceAsync use it only to load configuration while
        /// Configuration.ApiBaseUrl is still empty.
        /// </summary>
        private IDataService DataService
        {
            get { return DependencyService.Get<IDataService>(); }
        }
        /// <summary>
        /// Creates the shared client on first read: default headers are cleared, then a JSON Accept
        /// header and a 20-minute timeout are set. Authorization is not set here; the GET methods
        /// add it to each request message, so the current token is read on every call. A client
        /// assigned through the setter is returned as it is and skips this setup.
        /// </summary>
        public HttpClient _client
        {
            get
            {
                if (client == null)
                {
                    client = new HttpClient();
                    client.Timeout = TimeSpan.FromMinutes(20);
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                }
                return client;
            }
            set { client = value; }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Posts a JSON string and deserializes a status-200 response into T. Only 200 counts, so a
        /// 201 or 204 falls through and yields default(T). A 401, or a 200 body containing
        /// AuthenticationFailed, runs DoLogout and also yields default(T).
        /// </summary>
        public async Task<T> PostAsync<T>(string uri, string Payload)
        {
            try
            {
                HttpContent content = new StringContent(Payload, Encoding.UTF8, "application/json");
                // A fresh client for this call, disposed when the using block ends. The local name
                // hides the shared _client property, so that property's timeout and Accept header
                // do not apply here.
                using (HttpClient _client = new HttpClient())
                {
                    // A null token is sent as an empty Bearer value; the header is never omitted.
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken ?? "");
                    HttpResponseMessage _response = await _client.PostAsync(uri, content);
                    if (_response != null)
                    {
                        if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.OK && _response.IsSuccessStatusCode)
                        {
                            var responseStr = await _response.Content.ReadAsStringAsync();
                            // This is a plain substring test on the whole body, so any 200 payload
                            // that contains that text is handled as an authentication failure.
                            if (responseStr.Contains("AuthenticationFailed"))
                            {
                                DoLogout();
                            }
                            else
                            {
                                // Deserialization runs on a thread-pool thread. Unknown JSON
                                // members and null values are ignored, so absent or null fields
                                // keep the defaults of T.
                                return await Task.Run(() =>
                                {
                                    return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                                });
                            }
                        }
                        else if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            DoLogout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return default(T);
        }
        /// <summary>
        /// Returns the raw response body instead of deserializing it. An empty string means a
        /// non-200 status, a 401 logout, or a caught exception.
        /// </summary>
        public async Task<string> PostStringAsync(string uri, string Payload)
        {
            try
            {
                HttpContent content = new StringContent(Payload, Encoding.UTF8, "application/json");
                using (HttpClient _client = new HttpClient())
                {
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken ?? "");
                    HttpResponseMessage _response = await _client.PostAsync(uri, content);
                    if (_response != null)
                    {
                        if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.OK && _response.IsSuccessStatusCode)
                        {
                            return await _response.Content.ReadAsStringAsync();
                        }
                        else if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.InternalServerError && uri.Contains("postpropertytohomxit"))
                        {
                            return await _response.Content.ReadAsStringAsync();
                        }
                        else if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            DoLogout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return "";
        }

        /// <summary>
        /// Same flow as PostAsync, but with no Authorization header and no 401 branch, so a 401
        /// simply yields default(T). A 200 body containing AuthenticationFailed still runs
        /// DoLogout.
        /// </summary>
        public async Task<T> PostAsyncNoAuth<T>(string uri, string Payload)
        {
            try
            {
                HttpContent content = new StringContent(Payload, Encoding.UTF8, "application/json");
                using (HttpClient _client = new HttpClient())
                {
                    HttpResponseMessage _response = await _client.PostAsync(uri, content);
                    if (_response != null)
                    {
                        if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.OK && _response.IsSuccessStatusCode)
                        {
                            var responseStr = await _response.Content.ReadAsStringAsync();
                            if (responseStr.Contains("AuthenticationFailed"))
                            {
                                DoLogout();
                            }
                            else
                            {
                                return await Task.Run(() =>
                                {
                                    return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return default(T);
        }

        /// <summary>
        /// Sends a GET through the shared client, with a Bearer header set on the request message
        /// itself. Only status 200 is deserialized; any other status apart from 401 returns
        /// default(T).
        /// </summary>
        public async Task<T> GetAsync<T>(string uri)
        {
            try
            {
                // When the base URL is not loaded yet, configuration is fetched first and the base
                // URL is prefixed to uri. When ApiBaseUrl is already set, uri is sent exactly as
                // passed in.
                if (string.IsNullOrEmpty(Configuration.ApiBaseUrl))
                {
                    await DataService.GetConfigSettings();
                    uri = Configuration.ApiBaseUrl + uri;
                }
                HttpRequestMessage httpget = new HttpRequestMessage(HttpMethod.Get, uri);
                httpget.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken);
                // Goes through the lazily built shared client, so its 20-minute timeout and JSON
                // Accept header apply.
                var _response = await _client.SendAsync(httpget);
                if (_response != null)
                {
                    if (_response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseStr = await _response.Content.ReadAsStringAsync();
                        if (responseStr.Contains("AuthenticationFailed"))
                        {
                            DoLogout();
                        }
                        else
                        {
                            return await Task.Run(() =>
                            {
                                return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                            });
                        }
                    }
                    else if (_response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        DoLogout();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return default(T);
        }
        /// <summary>
        /// Like GetAsync, but the outcome is reported in a ServiceResult. A 200 gives Success with
        /// the deserialized value; any status other than 200 or 401 gives Failure with the response
        /// body as Message. On a 401, an AuthenticationFailed body or an exception, the object is
        /// returned with Status, Result and Message as constructed.
        /// </summary>
        public async Task<ServiceResult<T>> GetServiceAsync<T>(string uri)
        {
            ServiceResult<T> serviceResult = new ServiceResult<T>();
            try
            {
                if (string.IsNullOrEmpty(Configuration.ApiBaseUrl))
                {
                    await DataService.GetConfigSettings();
                    uri = Configuration.ApiBaseUrl + uri;
                }
                HttpRequestMessage httpget = new HttpRequestMessage(HttpMethod.Get, uri);
                httpget.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken);
                var _response = await _client.SendAsync(httpget);
                if (_response != null)
                {
                    if (_response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var responseStr = await _response.Content.ReadAsStringAsync();
                        if (responseStr.Contains("AuthenticationFailed"))
                        {
                            DoLogout();
                        }
                        else
                        {
                            var result= await Task.Run(() =>
                            {
                                return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                            });

                            serviceResult.Status = ServiceStatus.Success;
                            serviceResult.Result = result;
                            return serviceResult;
                        }
                    }
                    else if (_response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        DoLogout();
                    }
                    else {
                        // For example, a 404 yields Status Failure with Message set to the raw
                        // error body, whatever format the server used.
                        var responseError = await _response.Content.ReadAsStringAsync();
                        serviceResult.Status = ServiceStatus.Failure;
                        serviceResult.Message = responseError;
                        return serviceResult;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return serviceResult;
        }
        /// <summary>
        /// Deserializes whatever body comes back, regardless of status code, with no auth header
        /// and no base URL prefix. A body that is not valid JSON, such as an HTML error page, makes
        /// Json.NET throw; that exception is logged and becomes default(T).
        /// </summary>
        public async Task<T> GetAsyncNoAuth<T>(string uri)
        {
            try
            {
                var _response = await _client.GetAsync(uri);
                if (_response != null)
                {
                    var responseStr = await _response.Content.ReadAsStringAsync();
                    return await Task.Run(() =>
                    {
                        return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                    });
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return default(T);
        }

        /// <summary>
        /// Multipart variant of PostAsync with the same status and logout rules. The caller builds
        /// the multipart content, and it is sent unchanged.
        /// </summary>
        public async Task<T> PostAsync<T>(string uri, MultipartFormDataContent multipart)
        {
            try
            {
                using (HttpClient _client = new HttpClient())
                {
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken ?? "");
                    HttpResponseMessage _response = await _client.PostAsync(uri, multipart);
                    if (_response != null)
                    {
                        if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.OK && _response.IsSuccessStatusCode)
                        {
                            var responseStr = await _response.Content.ReadAsStringAsync();
                            if (responseStr.Contains("AuthenticationFailed"))
                            {
                                DoLogout();
                            }
                            else
                            {
                                return await Task.Run(() =>
                                {
                                    return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                                });
                            }
                        }
                        else if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            DoLogout();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return default(T);
        }

        /// <summary>
        /// Returns the raw bytes of a 200 response, or null for any other status or an exception.
        /// Unlike the JSON methods, a 401 here does not run DoLogout.
        /// </summary>
        public async Task<byte[]> GetImageDownloadAsync(string uri)
        {
            try
            {
                HttpRequestMessage httpget = new HttpRequestMessage(HttpMethod.Get, uri);
                httpget.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken);
                var _response = await _client.SendAsync(httpget);
                if (_response != null)
                {
                    if (_response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // Reads the whole body into memory as one array.
                        return await _response.Content.ReadAsByteArrayAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return null;
        }
        /// <summary>
        /// Acts only while Settings.IsLoggedIn is true. It is async void but contains no await, so
        /// it runs to completion before the calling request method goes on to return its default
        /// value.
        /// </summary>
        private async void DoLogout()
        {
            try
            {
                if (Settings.IsLoggedIn)
                {
                    // Clears stored data and resets theme resources, then replaces MainPage with a
                    // new NavigationPage rooted at PreRegistrationPage, which drops the whole
                    // existing navigation stack.
                    Utility.ClearAllData();
                    App.SetAppThemeResourse();
                    Application.Current.MainPage = new NavigationPage(new PreRegistrationPage());
                }
            }
            catch (Exception ex)
            {
                // On failure, any loading dialog is hidden on the main thread, because this method
                // can be reached from a background continuation and UI calls must run there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                });
                ex.LogException();
            }
        }
        /// <summary>
        /// POST counterpart of GetServiceAsync. A 200 gives Success with the deserialized value,
        /// and any status other than 200 or 401 gives Failure with the body as Message. A 401, an
        /// AuthenticationFailed body or an exception returns the result as constructed. For
        /// example, a 201 Created is reported as Failure carrying its response body.
        /// </summary>
        public async Task<ServiceResult<T>> PostServiceAsync<T>(string uri, string Payload)
        {
            ServiceResult<T> serviceResult = new ServiceResult<T>();
            try
            {
                HttpContent content = new StringContent(Payload, Encoding.UTF8, "application/json");
                using (HttpClient _client = new HttpClient())
                {
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.IdToken ?? "");
                    HttpResponseMessage _response = await _client.PostAsync(uri, content);
                    if (_response != null)
                    {
                        if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.OK && _response.IsSuccessStatusCode)
                        {
                            var responseStr = await _response.Content.ReadAsStringAsync();
                            if (responseStr.Contains("AuthenticationFailed"))
                            {
                                DoLogout();
                            }
                            else
                            {
                                // Deserialized off the calling thread with the same ignore
                                // settings as the other methods, so missing fields stay at their
                                // defaults.
                                var res = await Task.Run(() =>
                                {
                                    return JsonConvert.DeserializeObject<T>(responseStr, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                                });
                                serviceResult.Status = ServiceStatus.Success;
                                serviceResult.Result = res;
                                return serviceResult;
                            }
                        }
                        else if (_response != null && _response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        {
                            DoLogout();
                        }
                        else {
                            var responseError = await _response.Content.ReadAsStringAsync();
                            serviceResult.Status = ServiceStatus.Failure;
                            serviceResult.Message = responseError;
                            return serviceResult;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
            return serviceResult;
        }
    }
}
