/*
 * Drives the virtual class screens from sign-in. The active, completed and upcoming sections list
 * the signed-in user's classes by time, and a class's detail page opens its join address. Classes
 * are added or changed on the server under the lock on Server.State. Refreshing the list or
 * tapping its section again makes the page show the change.
 */
using System;
using System.Linq;
using LmsServer;
using StandIn;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Job L17 from the start: Anasayfa, "Sanal Sınıflarım", the sections, a class, "Katıl", "Geri Dön".</summary>
    public class VirtualClassTests : LmsBackend
    {
        void OpenVirtualClasses()
        {
            SignIn();
            Screen.Tap("Sanal Sınıflarım");
        }

        [Fact]
        public void AnActiveClassOpensItsInviteInTheBrowserAndGoesBack()
        {
            OpenVirtualClasses();
            Assert.Contains("- Açık Ofis Saatleri | Destek Odası", Screen.Render());

            // Class 20 runs from five minutes ago to an hour ahead with user 42 in it, so the
            // refreshed active section lists it.
            lock (Server.State)
                Server.State.VirtualClasses.Add(new VirtualClass { Id = 20, TenantId = 54, MeetingName = "Acil Durum Tatbikatı", RoomAssignmentName = "Salon", RoomCode = "tatbikat", Start = DateTimeOffset.Now.AddMinutes(-5), End = DateTimeOffset.Now.AddHours(1), Participants = { 42 } });
            Screen.Refresh("ActiveItemsListView");
            Assert.Contains("- Acil Durum Tatbikatı | Salon", Screen.Render());

            Screen.Tap("Açık Ofis Saatleri");
            var detail = Screen.Render();
            Assert.StartsWith("== VirtualClassDetailPage", detail);
            Assert.Contains("Eğitmenlerimiz bu odada her iş günü sorularınızı yanıtlar.", detail);

            Screen.Tap("Katıl");
            // Katıl opens the room's join address, read back through TakeOpened.
            Assert.Equal(new[] { "https://sampletenant.tenant.example/VirtualClass/Join/acik-ofis-7f3k" }, Phone.TakeOpened());

            Screen.Tap("Geri Dön");
            Assert.StartsWith("== VirtualClassListPage", Screen.Render());
        }

        [Fact]
        public void EachSectionListsTheClassesOfItsTimesWithTheirDates()
        {
            OpenVirtualClasses();
            var active = Screen.Render();
            Assert.Contains("Açık Ofis Saatleri", active);
            // The active section leaves out past and upcoming classes.
            Assert.DoesNotContain("İş Güvenliği Semineri", active);
            Assert.DoesNotContain("Yıllık Değerlendirme Toplantısı", active);
            Assert.DoesNotContain("Satış Ekibi Koçluğu", active);

            Screen.Tap("Tamamlanmış");
            var completed = Screen.Render();
            // Rows in the past and upcoming sections show start and end as day.month.year
            // hour:minute.
            Assert.Contains("- İş Güvenliği Semineri | Eğitim Odası 2 | 5.03.2024 10:00-5.03.2024 12:00", completed);
            Assert.DoesNotContain("Açık Ofis Saatleri", completed);

            Screen.Tap("Yaklaşan");
            Assert.Contains("- Yıllık Değerlendirme Toplantısı | Toplantı Salonu | 15.06.2099 14:00-15.06.2099 15:30", Screen.Render());

            // With user 42 no longer a participant, class 11 leaves the upcoming section, which
            // then shows the empty text.
            lock (Server.State)
                Server.State.VirtualClasses.Single(c => c.Id == 11).Participants.Clear();
            Screen.Tap("Yaklaşan");
            Screen.Tap("Yaklaşan");
            var empty = Screen.Render();
            Assert.Contains("Sanal Sınıf İçeriği Bulunamadı", empty);
            Assert.DoesNotContain("Yıllık Değerlendirme Toplantısı", empty);
        }
    }
}
