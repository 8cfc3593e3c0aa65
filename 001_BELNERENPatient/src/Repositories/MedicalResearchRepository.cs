/*
 * Lists a patient's medical research, RTG and USG documents, and downloads a chosen one as a PDF.
 * The list methods post the search key to a paged URL under the Pesel held in settings. The
 * download methods build a document URL the same way, take an auth header from the network client,
 * and pass both to an IDownloader resolved from SimpleIoc on each call. Every method catches its
 * own exceptions: downloads log them, and lists return an empty Response.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BELNEREN.Patient.Dependency;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Networking.Interfaces;
using BELNEREN.Patient.Repositories.Interfaces;
using BELNEREN.Patient.Services.Interfaces;
using GalaSoft.MvvmLight.Ioc;

namespace BELNEREN.Patient.Repositories
{
    public class MedicalResearchRepository : BaseRepository, IMedicalResearchRepository
    {
		public MedicalResearchRepository(INetworkClient networkClient, ISettingService settingsService) : base(networkClient, settingsService)
		{
		}

        /// <summary>
        /// Any failure is only logged, with nothing shown. This includes a null id, for which .Value
        /// throws, an unresolved IDownloader, and a failed download.
        /// </summary>
        public async Task DownloadResearch(Document research)
        {
            try
            {
                // Here the id is cast to int, while the RTG and USG URLs format id.Value as it is.
                var downloadString = $"{MobileUrl}/profile/{settingsService.Pesel}/medical_research/{(int)research.id.Value}";
                // The download runs through IDownloader rather than the network client, so the
                // network client's auth header is handed over explicitly with the URL.
                AuthenticationHeaderValue header = networkClient.GetAuthHeader();
                await SimpleIoc.Default.GetInstance<IDownloader>().DownloadAndShowPDF(downloadString, header);
            }
            catch (Exception ex) 
            { 
                //download error 
                LogHelper.AddError(ex);
            }  
        }

        public async Task DownloadRTG(Document rtg)
        {
            try
            {
                // If the document's id is null, .Value throws InvalidOperationException. The catch
                // below logs it, nothing is downloaded, and the caller sees no error.
                var downloadString = $"{MobileUrl}/profile/{settingsService.Pesel}/rtg/single/{rtg.id.Value}";
                AuthenticationHeaderValue header = networkClient.GetAuthHeader();
                await SimpleIoc.Default.GetInstance<IDownloader>().DownloadAndShowPDF(downloadString, header);
            }
            catch (Exception ex) 
            { 
                //download error 
                LogHelper.AddError(ex);
            } 
        }

        public async Task DownloadUSG(Document usg)
        {
            try
            {
                // This follows the same flow as DownloadRTG and differs only in the usg path
                // segment; any failure is logged and the task completes normally.
                var downloadString = $"{MobileUrl}/profile/{settingsService.Pesel}/usg/{usg.id.Value}";
                AuthenticationHeaderValue header = networkClient.GetAuthHeader();
                await SimpleIoc.Default.GetInstance<IDownloader>().DownloadAndShowPDF(downloadString, header);
            }
            catch (Exception ex) 
            { 
                //download error 
                LogHelper.AddError(ex);
            } 
        }

        public async Task<Response<PageDto<Document>>> GetPatientsMedicalResearch(string searchKey, int page = 0, int size = 10000)
        {
            // With the default page of 0 and size of 10000, a single call asks for up to 10000
            // documents.
            var toReturn = new Response<PageDto<Document>>();
            try
            {
                var uri = $"{MobileUrl}/profile/{settingsService.Pesel}/medical_research?page={page}&size={size}";
                // The search key string itself is the request body.
                toReturn = await networkClient.SendToApi<PageDto<Document>>(uri, searchKey, true);
            }
            catch
            { 
                // Any exception is swallowed without logging, and the caller gets a new empty
                // Response instead of null.
                toReturn = new Response<PageDto<Document>>(); 
            }
            return toReturn;
        }

        public async Task<Response<PageDto<Document>>> GetPatientsRTGs(string searchKey, int page = 0, int size = 10000)
        {
            var toReturn = new Response<PageDto<Document>>();
            try
            {
                var uri = $"{MobileUrl}/profile/{settingsService.Pesel}/rtg?page={page}&size={size}";
                toReturn = await networkClient.SendToApi<PageDto<Document>>(uri, searchKey, true);
            }
            catch
            { 
                // As with the medical research list, an exception yields an empty Response and
                // nothing is logged.
                toReturn = new Response<PageDto<Document>>(); 
            }
            return toReturn;
        }

        public async Task<Response<PageDto<Document>>> GetPatientsUSGs(string searchKey, int page = 0, int size = 10000)
        {
            var toReturn = new Response<PageDto<Document>>();
            try
            {
                var uri = $"{MobileUrl}/profile/{settingsService.Pesel}/usg?page={page}&size={size}";
                toReturn = await networkClient.SendToApi<PageDto<Document>>(uri, searchKey, true);
            }
            catch
            { 
                toReturn = new Response<PageDto<Document>>(); 
            }
            return toReturn;
        }
    }
}
