using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Services.Interfaces;
using ModernHttpClient;

namespace BELNEREN.Patient.Dependency
{
    /// <summary>
    /// Fetches a PDF into the app's files and opens it in WebPDFPage. A failed request throws, and
    /// the calling repository swallows it, so nothing is shown.
    /// </summary>
    public class Downloader : IDownloader
    {
        private readonly INavigationService navigationService;

        public Downloader(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public async Task DownloadAndShowPDF(string url, AuthenticationHeaderValue header)
        {
            var client = new HttpClient(new NativeMessageHandler());
            client.DefaultRequestHeaders.Authorization = header;
            HttpResponseMessage response = await client.GetAsync(url);
            response.EnsureSuccessStatusCode();

            // The server's file name when it gives one, otherwise one made from the time.
            var disposition = response.Content.Headers.ContentDisposition;
            var name = Path.GetFileName((disposition?.FileNameStar ?? disposition?.FileName ?? "").Trim('"'));
            if (string.IsNullOrEmpty(name))
                name = $"Plik_{DateTime.Now:dd-MM-yy_HH-mm-ss}.pdf";

            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var path = Path.Combine(folder, name);
            File.WriteAllBytes(path, await response.Content.ReadAsByteArrayAsync());

            navigationService.NavigateTo(AppPages.WebPDFPage, path);
        }
    }
}
