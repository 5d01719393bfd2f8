/*
 * Drives the training screens from sign-in and checks them against the server's record for user
 * 42: item entries, their completion statuses, entrance counts and documents. The helpers read
 * named views from the last visible page. The gauge is the single entry of the completion chart.
 * Some tests change the server state first, then sign in and show a TrainingDetailPage directly
 * with ShowTraining, so the page loads that state without going through the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Android.Content.PM;
using DordaNor.libs;
using DordaNor.libs.EnvController;
using DordaNor.libs.Helper;
using DordaNor.Models.Dto.TrainingDto;
using DordaNor.Models.MobileAppService;
using DordaNor.Views;
using LmsServer;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Job L13 from the start, and the rules the training detail rests on: MainActivity on the stand-in phone, the learning platform's replacement in-process.</summary>
    public class TrainingTests : LmsBackend
    {
        /// <summary>
        /// Reaches training 1's detail page through the menu.
        /// </summary>
        void OpenFirstTraining()
        {
            SignIn();
            Screen.Tap("Eğitimlerim");
            Screen.Tap("İş Güvenliği Temel Eğitimi");
        }

        /// <summary>
        /// Sets a new detail page for the training as the main page inside Phone.Run, so it loads
        /// the current server state.
        /// </summary>
        static void ShowTraining(long trainingId) => Phone.Run(() => Application.Current.MainPage = new NavigationPage(new TrainingDetailPage(trainingId, "")));

        static T View<T>(string name) => Phone.Read(() => Phone.VisiblePages().Last().FindByName<T>(name));

        /// <summary>
        /// Single fails unless the chart named Completion has exactly one entry.
        /// </summary>
        static float Gauge() => Phone.Read(() => ((RadialGaugeChart)Phone.VisiblePages().Last().FindByName<ChartView>("Completion").Chart).Entries.Single().Value);

        TrainingParticipant Participant(long trainingId) => Server.State.TrainingParticipants.Single(p => p.UserId == 42 && p.TrainingId == trainingId);

        /// <summary>
        /// Looks in training 1's entries; null means the item was never entered.
        /// </summary>
        TrainingParticipantItem Entry(long itemId) => Participant(1).Items.FirstOrDefault(i => i.TrainingItemId == itemId);

        [Fact]
        public void TrainingIsFollowedFromTheHomeMenu()
        {
            SignIn();
            Screen.Tap("Eğitimlerim");
            var list = Screen.Render();
            Assert.StartsWith("== TrainingListPage: Eğitimlerim ==", list);
            // A list row holds name, category, date and percent.
            Assert.Contains("- Bilgi Güvenliği Farkındalığı | Bilgi Teknolojileri | 03.11.2025 10:00 | %100", list);

            Screen.Tap("İş Güvenliği Temel Eğitimi");
            var detail = Screen.Render();
            Assert.StartsWith("== TrainingDetailPage: İş Güvenliği Temel Eğitimi ==", detail);
            Assert.Contains("İş Sağlığı ve Güvenliği\n(dot.png)\n05.01.2026 09:00\n0\n(web) Çalışma alanında iş sağlığı", detail.Replace("\r", ""));
            Assert.Contains("- Yangın Güvenliği | İçerik | %40", detail);
            // Nothing is done yet, so the gauge reads 0.
            Assert.Equal(0f, Gauge());

            Screen.Tap("İş Güvenliği Kuralları");
            detail = Screen.Render();
            Assert.Contains("(opened) https://www.example.org/is-guvenligi-kurallari", detail);
            Assert.Contains("- İş Güvenliği Kuralları | İçerik | %100", detail);
            // Opening the link item completes it. One of seven items done gives 100/7 ≈ 14.286,
            // checked to three decimals.
            Assert.Equal(100f / 7, Gauge(), 3);
            Assert.Equal(EnvConsts.CompletionStatus.Completed, Entry(11).CompletionStatus);

            Screen.Tap("Yangın Güvenliği");
            Screen.Tap("Yatay İzle");
            Assert.StartsWith("== ContentPlayPage ==", Screen.Render());
            // Landscape play turns the activity to landscape, and exit turns it back to portrait.
            Assert.Equal(ScreenOrientation.Landscape, Phone.Activity.RequestedOrientation);
            var url = ((UrlWebViewSource)View<WebView>("webViewPlayer").Source).Url;
            Assert.StartsWith("https://sampletenant.tenant.example/ScormPlayer/ScormPlayer2004.html?token=", url);
            Assert.EndsWith("&width=891&height=411", url);
            // The token decrypts with AppConstants.PassPhrase to JSON naming content 501 and user
            // 42.
            var odm = JsonConvert.DeserializeObject<ScormODMDetailedDto>(Cryptography.Decrypt(HttpUtility.ParseQueryString(new Uri(url).Query)["token"], AppConstants.PassPhrase));
            Assert.Equal((501, 42), (odm.ContentId, odm.UserId));
            // Setting progress measure 0.75 on the server makes the detail page show %75 after
            // exit.
            lock (Server.State)
                Entry(12).ScormData["cmi.progress_measure"] = "0.75";

            Screen.Tap("Çıkış");
            detail = Screen.Render();
            Assert.StartsWith("== TrainingDetailPage: İş Güvenliği Temel Eğitimi ==", detail);
            Assert.Contains("- Yangın Güvenliği | İçerik | %75", detail);
            Assert.Equal(ScreenOrientation.Portrait, Phone.Activity.RequestedOrientation);
            Assert.Equal(2, Entry(12).Entrance);

            Screen.Back();
            Screen.Back();
            Screen.Tap("Bilgi Güvenliği Farkındalığı");
            Screen.Tap("certificate.png");
            // The certificate address carries training 2's document barcode.
            var barcode = Participant(2).Documents.Single().Barcode;
            Assert.Contains($"(opened) https://sampletenant.tenant.example/Documents/CertificateVerification?barcode={barcode}&showSocialAccoutns=false&showSearchArea=false", Screen.Render());
        }

        /// <summary>
        /// Exam, survey and task items ask first. Cancelling records nothing, while confirming
        /// records entrance 1 and opens the page. The taps then finish it: the exam ends Failed,
        /// and the survey and task end Completed.
        /// </summary>
        [Theory]
        [InlineData("İş Güvenliği Sınavı", 13, "ExamPage", "Başla|Kırmızı|Bitir|Sınavı Bitir", EnvConsts.CompletionStatus.Failed)]
        [InlineData("Eğitim Değerlendirme Anketi", 14, "SurveyPage", "Başla|Tamamen|exit_icon.png", EnvConsts.CompletionStatus.Completed)]
        [InlineData("Saha Denetimi Görevi", 15, "TaskPage", "Görevi Tamamla|Evet", EnvConsts.CompletionStatus.Completed)]
        public void ExamSurveyAndTaskItemsAskThenRecordTheEntryOpenTheirPageAndTheirResult(string title, long itemId, string page, string taps, EnvConsts.CompletionStatus result)
        {
            OpenFirstTraining();
            Screen.Tap(title);
            // The prompt names the item inside quotes.
            Assert.Contains($"''{title}' İsimli", Screen.Render());
            Screen.Tap("İptal");
            Assert.Null(Entry(itemId));

            Screen.Tap(title);
            Screen.Tap("Evet");
            Assert.StartsWith("== " + page, Screen.Render());
            Assert.Equal(1, Entry(itemId).Entrance);

            foreach (var tap in taps.Split('|'))
                Screen.Tap(tap);
            Assert.Contains("[Eğitim Listesine Geri Dön]", Screen.Render());
            lock (Server.State)
                Assert.Equal(result, Entry(itemId).CompletionStatus);
        }

        [Fact]
        public void ATrainingWithoutTopicsShowsItsDetailWithNoItems()
        {
            // Training 1 loses its topics before sign-in. The page must still finish loading, with
            // no loading mark, and hide its item list.
            Server.State.Trainings.Single(t => t.Id == 1).Topics.Clear();
            SignIn();
            ShowTraining(1);

            var detail = Screen.Render();
            Assert.StartsWith("== TrainingDetailPage: İş Güvenliği Temel Eğitimi ==", detail);
            Assert.DoesNotContain("(loading)", detail);
            Assert.False(View<ListView>("ItemsListView").IsVisible);
        }

        [Fact]
        public void LockedAndNonMobileItemsAreRefusedEachTime()
        {
            OpenFirstTraining();
            Screen.Tap("İleri Seviye Uygulamalar");
            // This item needs the previous one finished first.
            Assert.Contains("Önceki Eğitim Öğesini Tamamlamanız Gerekiyor.", Screen.Render());
            Screen.Tap("Tamam");
            // The non-mobile item is refused on each of two taps.
            for (int i = 0; i < 2; i++)
            {
                Screen.Tap("Masaüstü Simülasyonu");
                Assert.Contains("İçerik Mobil Cihaz Tarafından Desteklenmiyor", Screen.Render());
                Screen.Tap("Kapat");
            }
            // Neither refused item gets an entry, and no address is opened.
            Assert.Null(Entry(16));
            Assert.Null(Entry(17));
            Assert.Empty(Phone.TakeOpened());
        }

        [Fact]
        public void ItemStatusIsAPercentForContentAndAnIconForTheRest()
        {
            // Progress may be a fraction or a percent: 0.35 shows %35 and 45 shows %45. Passed
            // shows the success icon, Failed the fail icon and Unknown nothing. Completed content
            // 16 shows %100 despite 0.2, and item 17, with no entry, shows %0.
            var statuses = new Dictionary<long, (EnvConsts.CompletionStatus status, double progress)>
            {
                [11] = (EnvConsts.CompletionStatus.Incompleted, 0.35), [12] = (EnvConsts.CompletionStatus.Incompleted, 45), [16] = (EnvConsts.CompletionStatus.Completed, 0.2),
                [13] = (EnvConsts.CompletionStatus.Passed, 0), [14] = (EnvConsts.CompletionStatus.Failed, 0), [15] = (EnvConsts.CompletionStatus.Unknown, 0)
            };
            Participant(1).Items = statuses.Select(s => new TrainingParticipantItem { TrainingItemId = s.Key, CompletionStatus = s.Value.status, ProgressMeasure = s.Value.progress }).ToList();
            SignIn();
            ShowTraining(1);

            var items = View<ListView>("ItemsListView").ItemsSource.Cast<MobileTrainingItemDto>().Select(i => i.CompletionStatusLocalized + i.StatusImageSourceName);
            Assert.Equal(new[] { "%35", "%45", "success_green_icon.png", "fail_icon.png", "", "%100", "%0" }, items);
        }

        [Fact]
        public void CertificateReplacesTheGaugeOnlyWhenCompletedWithADocument()
        {
            // Training 1, which is not completed, gets training 2's document too.
            Participant(1).Documents.Add(Participant(2).Documents.Single());
            SignIn();
            ShowTraining(2);
            Assert.True(View<ImageButton>("imgBtnShowCertificate").IsVisible);
            // Completed training 2 with a document shows the certificate button instead of the
            // gauge.
            Assert.False(View<ChartView>("Completion").IsVisible);

            ShowTraining(1);
            Assert.False(View<ImageButton>("imgBtnShowCertificate").IsVisible);
            // A document alone is not enough: training 1 keeps its gauge at 0.
            Assert.Equal(0f, Gauge());

            Participant(2).Documents.Clear();
            ShowTraining(2);
            Assert.False(View<ImageButton>("imgBtnShowCertificate").IsVisible);
            // Completed without a document, training 2 shows the gauge at 100.
            Assert.Equal(100f, Gauge());
        }
    }
}
