/*
 * Declares the calls that fetch, put and send data to the API, each returning a Response of the
 * asked type, along with the header that carries a token.
 */
using BELNEREN.Patient.Models;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace BELNEREN.Patient.Networking.Interfaces
{
    public interface INetworkClient
    {
        AuthenticationHeaderValue GetAuthHeader(string token = null);
        [Obsolete("Sends the stored token to any address, a foreign one included.")]
        Task<Response<T>> GetDataFromApi<T>(string url, string token = null);
        Task<Response<T>> PutToApi<T>(string url, object obj, bool serialize = false, bool auth = true);
        Task<Response<T>> SendToApi<T>(string url, object obj, bool serialize = false, bool auth = true);
    }
}
