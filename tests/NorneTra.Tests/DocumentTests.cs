using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BELNEREN.Patient.Helpers;
using BELNEREN.Patient.Models.APIModels;
using BELNEREN.Patient.Services.Interfaces;
using BELNEREN.Patient.ViewModel;
using BELNEREN.Patient.ViewModel.Diets;
using BELNEREN.Patient.ViewModel.ResearchData;
using BELNEREN.Patient.Views;
using GalaSoft.MvvmLight.Ioc;
using Phone;
using Xunit;
using static NorneTra.Tests.PhoneScreen;

namespace NorneTra.Tests
{
    /// <summary>Test results (lab, RTG, USG) and diets, downloaded as PDFs and shown in WebPDFPage.</summary>
    public class DocumentTests : IDisposable
    {
        /// <summary>Leaves the app on its root page for the tests that follow.</summary>
        public void Dispose() => Open();

        [Fact]
        public async Task A_lab_result_and_a_diet_tapped_on_their_lists_open_the_servers_PDF()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();

            Open(AppPages.ResearchDataListPage);
            Assert.Contains(Platform.Show(), l => l.Contains("[button] Laboratorium"));
            var pdf = Tap("Morfologia krwi");
            Assert.IsType<WebPDFPage>(Platform.TopPage);
            Assert.Contains(pdf, l => l.Contains("[pdf] research-1.pdf") && l.Contains("%PDF-1.4"));
            Assert.Contains("Morfologia krwi", File.ReadAllText(ViewModelLocator.WebPDF.Url));

            Open(AppPages.DietsListPage);
            pdf = Tap("Anna Nowicka");
            Assert.IsType<WebPDFPage>(Platform.TopPage);
            Assert.Contains(pdf, l => l.Contains("[pdf] dieta-1.pdf"));
            Assert.Contains("Dieta niskosodowa", File.ReadAllText(ViewModelLocator.WebPDF.Url));
        }

        [Fact]
        public async Task An_RTG_opens_after_its_notice_and_a_document_without_a_path_does_not_download()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            server.LogIn();
            Open();
            var list = StandInServer.Create<ResearchDataListViewModel>();
            await Platform.InvokeAsync(list.GetRTGs);

            Platform.Run(() => list.DownloadResearch(new ResearchDataTemplateViewModel(null, null, null)
            {
                Research = new Document { id = 1, title = "Bez pliku" },
                DocumentType = DocumentType.Research
            }));
            Platform.WaitIdle();
            Assert.IsNotType<WebPDFPage>(Platform.TopPage);

            Platform.Run(() => list.DownloadResearch(list.RTGs.Single()));
            Platform.WaitIdle();
            Assert.Contains(Platform.TakePrinted(), l => l.Contains("[alert] W aplikacji mobilnej dostępny jest opis"));
            Assert.IsType<WebPDFPage>(Platform.TopPage);
            Assert.Contains("RTG klatki piersiowej", File.ReadAllText(ViewModelLocator.WebPDF.Url));
        }

        [Fact]
        public async Task An_unverified_account_sees_the_notice_instead_of_results_and_the_helper_instead_of_diets()
        {
            await using var server = StandInServer.Start();
            server.StartPhone();
            // The seeded account that is not confirmed yet: its link opened, it logs in unverified.
            Assert.True((await new HttpClient().GetAsync(server.Url + "/registration/confirm/potwierdz-piotr")).IsSuccessStatusCode);
            server.LogIn("90110502750", "Tajne456!");

            Open(AppPages.ResearchDataListPage);
            var screen = Platform.Show();
            Assert.Contains(screen, l => l.Contains("Obecnie posiadasz konto podstawowe"));
            Assert.DoesNotContain(screen, l => l.Contains("Laboratorium"));

            var diets = StandInServer.Create<DietsListViewModel>();
            Platform.WaitIdle();
            Assert.True(diets.IsHelperVisible);
            Assert.Empty(diets.Diets);
        }

        /// <summary>Goes back to the app's root page with its own navigation service, then on to the page.</summary>
        internal static void Open(AppPages? page = null)
        {
            var navigation = SimpleIoc.Default.GetInstance<INavigationService>();
            Platform.Run(() =>
            {
                navigation.GoToRoot();
                if (page != null)
                    navigation.NavigateTo(page.Value);
            });
            Platform.WaitIdle();
        }
    }
}
