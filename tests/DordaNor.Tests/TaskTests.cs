/*
 * Drives the task screens from sign-in and checks the results against the server's task state,
 * read under the lock on Server.State. Camera and gallery pictures come from TestDevice.Camera,
 * which writes the file named by DORDANOR_PICTURE. Each picture must therefore be made before the
 * button that reads it is tapped. The last test skips the screens: it launches MainActivity and
 * calls the picture pickers through DependencyService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DordaNor.Droid;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.Models.Dto.TaskDto;
using LmsServer;
using SkiaSharp;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace DordaNor.Tests
{
    /// <summary>Job L16 from the start and the rules it rests on; job L18, the head's picture pickers.</summary>
    public class TaskTests : LmsBackend
    {
        /// <summary>Makes the device's picture: a small JPEG, padded to the size when given.</summary>
        static byte[] Picture(int size = 0) => TestDevice.Camera(8, 8, size: size);

        /// <summary>
        /// Each test starts signed out, so this signs in, opens the task list and then the task
        /// with the given title.
        /// </summary>
        static void OpenTask(string title)
        {
            SignIn();
            Screen.Tap("Görevlerim");
            Screen.Tap(title);
        }

        /// <summary>
        /// Single makes a missing or repeated assignment id fail the test.
        /// </summary>
        TaskUserAssignment Assignment(long id) { lock (Server.State) return Server.State.TaskAssignments.Single(a => a.Id == id); }

        [Fact]
        public void TasksAreCompletedByButtonAndWithANoteAndPhotos()
        {
            // Task 101 completes by button; once done it leaves the list, so its title is no
            // longer rendered.
            OpenTask("İş güvenliği talimatını okuyun");
            Assert.Contains("Okuduktan sonra görevi tamamlayın.", Screen.Render());
            Screen.Tap("Görevi Tamamla");
            Screen.Tap("Evet");
            Assert.Contains("Görevi Başarıyla Tamamladınız.", Screen.Render());
            Screen.Tap("Görev Listesine Geri Dön");
            Assert.DoesNotContain("İş güvenliği", Screen.Render());

            Screen.Tap("Mağaza vitrinini fotoğraflayın");
            Screen.Type("editorImputText", "Vitrin düzenlendi.");
            // 11 MB is over the 10 MB limit, so this camera tap only shows the size toast and adds
            // no photo.
            Picture(11 * 1024 * 1024);
            Screen.Tap("Kamera");
            Assert.Contains("(toast) Dosya Boyutunuz", Screen.Render());
            // A small picture replaces the file. One camera tap and two gallery taps add it three
            // times, and removing one leaves the two copies that are sent.
            var photo = Picture();
            Screen.Tap("Kamera");
            Screen.Tap("Resim Seç");
            Screen.Tap("Resim Seç");
            Screen.Tap("remove_photo_icon.png");
            Screen.Tap("Görevi Gönder");
            Screen.Tap("Evet");
            Screen.Tap("Görev Listesine Geri Dön");
            // With both tasks done, the list is empty and shows the no-content text.
            Assert.Contains("Görev İçeriği Bulunamadı", Screen.Render());

            Assert.Equal(EnvConsts.CompletionStatus.Completed, Assignment(101).CompletionStatus);
            var input = Assignment(102);
            Assert.Equal(EnvConsts.CompletionStatus.Completed, input.CompletionStatus);
            Assert.Equal("Vitrin düzenlendi.", input.Explanation);
            Assert.Equal(2, input.Files.Count);
            // Each sent file decodes from base64 to exactly the picture's bytes.
            Assert.All(input.Files, f => Assert.Equal(photo, Convert.FromBase64String(f.Base64String)));
            // The second file keeps the picture file's name without its extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(Environment.GetEnvironmentVariable("DORDANOR_PICTURE")), input.Files[1].FileNameWithoutExtension);
        }

        /// <summary>
        /// Button shows the complete button and no note editor. Input shows the send button and no
        /// complete button. None shows neither button but keeps the purpose heading.
        /// </summary>
        [Theory]
        [InlineData(EnvConsts.TaskCompletionType.Button, "[Görevi Tamamla]", "editorImputText")]
        [InlineData(EnvConsts.TaskCompletionType.Input, "[Görevi Gönder]", "[Görevi Tamamla]")]
        [InlineData(EnvConsts.TaskCompletionType.None, "Görev Amacı", "[Görevi")]
        public void TheCompletionTypeDecidesTheControls(EnvConsts.TaskCompletionType type, string shown, string hidden)
        {
            // Task 1's type is changed on the server before it is opened, so the app loads the new
            // type.
            lock (Server.State)
                Server.State.Tasks.Single(t => t.Id == 1).TaskCompletionType = type;
            OpenTask("İş güvenliği talimatını okuyun");
            var screen = Screen.Render();
            Assert.Contains(shown, screen);
            Assert.DoesNotContain(hidden, screen);
        }

        /// <summary>
        /// The limit is exactly 10 * 1024 * 1024 bytes: that size is kept and one byte more is
        /// refused. The zero padding sets the file size, and either button reads the same file.
        /// </summary>
        [Theory]
        [InlineData("Kamera", 10 * 1024 * 1024, true)]
        [InlineData("Resim Seç", 10 * 1024 * 1024 + 1, false)]
        public void APictureOver10MBIsRefused(string button, int size, bool accepted)
        {
            OpenTask("Mağaza vitrinini fotoğraflayın");
            Picture(size);
            Screen.Tap(button);
            var screen = Screen.Render();
            // An accepted picture shows its remove icon and a refused one the size toast, never
            // both.
            Assert.Equal(accepted, screen.Contains("[remove_photo_icon.png]"));
            Assert.Equal(!accepted, screen.Contains("(toast) Dosya Boyutunuz"));
        }

        [Fact]
        public void TheButtonCompletionAnswersTrueAndTheUploadOneForTheUsersOwnAssignment()
        {
            SignIn();
            var note = new List<Base64StringFile>();

            // Assignment 103 is not the signed-in user's. The button completion answers false, the
            // upload answers 0, and its completion time stays null. The user's own 101 and 102
            // answer true and 1.
            Assert.False(TaskController.CompleteTask(103).Result.result);
            Assert.Equal(0, TaskController.CompleteTask(103, "not", note).Result.result);
            Assert.True(TaskController.CompleteTask(101).Result.result);
            Assert.Equal(1, TaskController.CompleteTask(102, "not", note).Result.result);
            Assert.Null(Assignment(103).CompletionTime);
        }

        [Fact]
        public void TheHeadsPickersAnswerWithTheDevicesPictureOrNullWhenCancelled()
        {
            Phone.Launch(typeof(MainActivity));
            var picture = Picture();
            // taken starts as Stream.Null, so the final Assert.Null proves the camera call set it
            // to null.
            Stream picked = null, photo = null, taken = Stream.Null;
            Phone.Run(async () => picked = await DependencyService.Get<IPicturePicker>().GetImageStreamAsync());
            Phone.Run(async () => photo = await DependencyService.Get<ICameraPicturePicker>().GetCameraStreamAsync());
            // With DORDANOR_PICTURE cleared, the camera has no picture, which the picker reports
            // as null.
            Environment.SetEnvironmentVariable("DORDANOR_PICTURE", null);
            Phone.Run(async () => taken = await DependencyService.Get<ICameraPicturePicker>().GetCameraStreamAsync());

            var copy = new MemoryStream();
            // The gallery stream gives the picture file's bytes unchanged.
            picked.CopyTo(copy);
            picked.Dispose();
            Assert.Equal(picture, copy.ToArray());
            // The camera gives its photo as a bitmap, not an address: the stream is that picture as a JPEG.
            using (var decoded = SKBitmap.Decode(photo))
                Assert.Equal((8, 8), (decoded.Width, decoded.Height));
            Assert.Null(taken);
        }
    }
}
