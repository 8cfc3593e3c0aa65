/*
 * Runs authenticated HTTP GET, PUT and POST calls and wraps each result in a Response<T>, catching
 * exceptions raised during the request. Each call first checks connectivity. It then builds a new
 * HttpClient over a NativeMessageHandler, sets a Basic Authorization header from GetAuthHeader,
 * and copies the status, success flag and body text into the result. GET deserializes the body
 * itself. PUT and POST hand the response to ConvertResponse, which deserializes only when the
 * caller asks. JSON errors and all other exceptions are logged and replaced by a new Response with
 * IsCorrect false and a fixed message, which discards any status already read. When offline, the
 * result has IsCorrect false and no message.
 */
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Plugin.Connectivity.Abstractions;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Common.Testing;

namespace BELNEREN.Patient.Networking
{
    [ExcludeFromCoverage]
    public class NetworkClient : INetworkClient
    {
        private readonly IConnectivity connectivity;
        private readonly ISettingService settingsService;

        public NetworkClient(IConnectivity connectivity, ISettingService settingsService)
        {
            this.connectivity = connectivity;
            this.settingsService = settingsService;
        }

        /// <summary>
        /// Picks the Basic header parameter: a null or empty token falls back to
        /// settingsService.Token, read at call time. The token is placed in the header exactly as
        /// given, with no encoding done here.
        /// </summary>
        public AuthenticationHeaderValue GetAuthHeader(string token = null)
        {
            return string.IsNullOrEmpty(token) ? new AuthenticationHeaderValue("Basic", settingsService.Token) : new AuthenticationHeaderValue("Basic", token);
        }

        public async Task<Response<T>> GetDataFromApi<T>(string url, string token = null)
        {
            var toReturn = new Response<T>();
            try
            {
                if (connectivity.IsConnected)
                {
                    //BasicAuth
                    var myHttpClient = new HttpClient(new NativeMessageHandler());
                    // Only GET honours a caller-supplied token. PUT and POST call GetAuthHeader()
                    // with no argument, so they always use the token from settings.
                    myHttpClient.DefaultRequestHeaders.Authorization = GetAuthHeader(token);


                    // ConfigureAwait(false) lets the rest of this method run off the calling
                    // thread, so callers that touch the UI with the result must switch back
                    // themselves.
                    HttpResponseMessage response = await myHttpClient.GetAsync(url).ConfigureAwait(false);
                    // With a null response nothing is filled in, and the default IsCorrect of
                    // false is returned.
                    if (response != null)
                    {
                        toReturn.StatusNumber = (int)response.StatusCode;
                        toReturn.StatusCode = response.StatusCode.ToString();
                        toReturn.IsCorrect = response.IsSuccessStatusCode;
                        // The body is read even for error statuses, so a server's error text ends
                        // up in Message.
                        toReturn.Message = await response.Content.ReadAsStringAsync();
                        LogHelper.AddInfo("Message: " + toReturn.Message);
                        LogHelper.AddInfo("Message: " + response.ToString());
                        LogHelper.AddInfo("URL: " + url);
                        // Data is set only on success with a non-empty body. For example, a 204
                        // with an empty body gives IsCorrect true and Data left at default.
                        if (toReturn.IsCorrect && !string.IsNullOrEmpty(toReturn.Message))
                        {
                            // A string T skips JSON so a plain-text body is returned as-is. The
                            // cast goes through object because a generic T cannot be cast directly
                            // from string.
                            if (typeof(T) == typeof(string))
                            {
                                toReturn.Data = (T)(object)toReturn.Message;
                            }
                            else
                                toReturn.Data = JsonConvert.DeserializeObject<T>(toReturn.Message);
                        }
                        else
                            toReturn.Data = default;

                    }
                }
                else
                    toReturn.IsCorrect = false;
            }
            catch (JsonException ex)
            {
                // Only this handler includes the exception text in Message. The PUT and POST
                // handlers use a fixed text.
                toReturn = new Response<T>() { IsCorrect = false, Message = $"Błąd w trakcie pobierania danych z serwera: {ex.Message}" };
                LogHelper.AddError(ex);
            }
            catch (Exception ex)
            {
                toReturn = new Response<T>() { IsCorrect = false, Message = "Błąd w trakcie łączenia z serwerem" };
                LogHelper.AddError(ex);
            }
            return toReturn;
        }

        public async Task<Response<T>> PutToApi<T>(string url, object obj, bool serialize = false, bool auth = true)
        {
            var toReturn = new Response<T>();
            try
            {
                if (connectivity.IsConnected)
                {
                    var myHttpClient = new HttpClient(new NativeMessageHandler());
                    StringContent content = null;
                    string param_serialized = string.Empty;
                    // A string argument is sent verbatim and assumed to be JSON already. Anything
                    // else is serialized here.
                    if (obj is string)
                        param_serialized = obj as string;
                    else
                        param_serialized = JsonConvert.SerializeObject(obj);
                    // JsonConvert serializes a null obj to the text "null", so that case sends the
                    // request with no body at all.
                    if (param_serialized != "null")
                        content = new StringContent(param_serialized, Encoding.UTF8, "application/json");


                    // With auth false, no Authorization header is sent.
                    if (auth)
                        myHttpClient.DefaultRequestHeaders.Authorization = GetAuthHeader();


                    HttpResponseMessage response = await myHttpClient.PutAsync(url, content).ConfigureAwait(false);


                    // The serialize flag controls deserializing the response, not the request
                    // body, which is always serialized above.
                    toReturn = await ConvertResponse<T>(response, serialize);
                }
                else
                    toReturn.IsCorrect = false;
            }
            catch (JsonException ex)
            {
                toReturn = new Response<T>() { IsCorrect = false, Message = "Błąd w trakcie pobierania danych z serwera" };
                LogHelper.AddError(ex);
            }
            catch (Exception ex)
            {
                toReturn = new Response<T>() { IsCorrect = false, Message = "Błąd w trakcie łączenia z serwerem" };
                LogHelper.AddError(ex);
            }
            return toReturn;
        }

        /// <summary>
        /// Identical to PutToApi except for the POST verb and the logging that follows the call.
        /// </summary>
        public async Task<Response<T>> SendToApi<T>(string url, object obj, bool serialize = false, bool auth = true)
        {
            var toReturn = new Response<T>();
            try
            {
                if (connectivity.IsConnected)
                {
                    var myHttpClient = new HttpClient(new NativeMessageHandler());
                    StringContent content = null;
                    string param_serialized = string.Empty;
                    if (obj is string)
                        param_serialized = obj as string;
                    else
                        param_serialized = JsonConvert.SerializeObject(obj);
                    if (param_serialized != "null")
                        content = new StringContent(param_serialized, Encoding.UTF8, "application/json");


                    if (auth)
                        myHttpClient.DefaultRequestHeaders.Authorization = GetAuthHeader();

                    HttpResponseMessage responseMessage = await myHttpClient.PostAsync(url, content).ConfigureAwait(false);
                    toReturn = await ConvertResponse<T>(responseMessage, serialize);
                    // The logging runs only after ConvertResponse succeeds, so a failed
                    // deserialization skips these lines. Note that the full request body is
                    // written to the log.
                    LogHelper.AddInfo("Message: " + toReturn.Message);
                    LogHelper.AddInfo("Message: " + responseMessage?.ToString());
                    LogHelper.AddInfo("Param: " + param_serialized);
                    LogHelper.AddInfo("URL: " + url);


                }
                else
                    toReturn.IsCorrect = false;
            }
            catch (JsonException ex)
            {
                toReturn = new Response<T>() { IsCorrect = false, Message = "Błąd w trakcie pobierania danych z serwera" };
                LogHelper.AddError(ex);
            }
            catch (Exception ex)
            {
                toReturn = new Response<T>() { IsCorrect = false, Message = "Błąd w trakcie łączenia z serwerem" };
                LogHelper.AddError(ex);
            }
            return toReturn;
        }

        /// <summary>
        /// Maps a response into a Response&lt;T&gt;. A null response yields IsCorrect false with
        /// everything else unset.
        /// </summary>
        private async Task<Response<T>> ConvertResponse<T>(HttpResponseMessage response, bool isDeserialize = false)
        {
            var toReturn = new Response<T>();
            if (response != null)
            {
                toReturn.StatusNumber = (int)response.StatusCode;
                toReturn.StatusCode = response.StatusCode.ToString();
                toReturn.IsCorrect = response.IsSuccessStatusCode;
                toReturn.Message = await response.Content.ReadAsStringAsync();


                // Deserialization happens whenever asked, even for error statuses. A non-JSON
                // error body then throws a JsonException, which the calling method catches.
                if (isDeserialize)
                    toReturn.Data = JsonConvert.DeserializeObject<T>(toReturn.Message);
            }

            return toReturn;
        }
    }
}
