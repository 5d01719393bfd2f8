/*
 * Shows one task assignment and lets the user complete it. The constructor stores the ids and
 * starts LoadTaskData. LoadTaskData fetches the task detail, fills the labels, replaces
 * AssignmentId with the returned Id and shows either the button panel or the input panel,
 * depending on the task's completion type. Both completion paths go through a confirm dialog to
 * TaskController.CompleteTask. When both training ids are set they then call TrainingController,
 * and finally swap stackTaskProcess for stackItemFinished. Photos are kept in selectedMediaFiles,
 * each mirrored by a thumbnail grid in stackSelectedImages, and are base64-encoded only when input
 * completion is confirmed.
 */
using DordaNor.libs;
using DordaNor.libs.AppInterface;
using DordaNor.libs.EnvController;
using DordaNor.libs.Extensions;
using DordaNor.Localization;
using DordaNor.Models.Dto;
using DordaNor.Models.Dto.TaskDto;
using Flurl.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Views.ItemPlayer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskPage : BaseContentPage
    {
        /// <summary>
        /// Passed with dialog1 to every ShowCustomDialog call on this page.
        /// </summary>
        EventHandler ehandler1;
        /// <summary>
        /// Starts as the constructor argument but is replaced by the loaded detail's Id on success;
        /// both CompleteTask calls use whatever value is current when confirm is tapped.
        /// </summary>
        long AssignmentId;
        long TaskId;
        string TaskTitle;
        /// <summary>
        /// The training progress update after completion runs only when this and TrainingItemId are
        /// both non-null; both default to null when the constructor omits them.
        /// </summary>
        long? TrainingId;
        long? TrainingItemId;
        /// <summary>
        /// Reused after completion by controlItemFinished and by ReturnToListPage to rebuild the
        /// matching list page.
        /// </summary>
        EnvConsts.AppPage ListPageType;

        /// <summary>
        /// Position matters: entry i corresponds to child i of stackSelectedImages, which
        /// BtnRemove_Clicked relies on.
        /// </summary>
        List<MediaFile> selectedMediaFiles;

        public TaskPage(long _assignmentId, long _taskId, string _taskTitle, EnvConsts.AppPage _listPageType, long? _trainingId = null, long? _trainingItemId = null)
        {
            ListPageType = _listPageType;
            selectedMediaFiles = new List<MediaFile>();

            InitializeComponent();

            AssignmentId = _assignmentId;
            TaskId = _taskId;
            TaskTitle = _taskTitle;
            TrainingId = _trainingId;
            TrainingItemId = _trainingItemId;

            // Shows the passed title at once; LoadTaskData overwrites it with the loaded task
            // title on success.
            labelContentTitle.Text = TaskTitle;

            controlItemFinished.ItemType = EnvConsts.TrainingItemType.Task;
            controlItemFinished.ReturnToListPageType = _listPageType;

            // Not awaited, so the constructor returns while loading continues and the labels fill
            // in later.
            LoadTaskData();
        }

        private async void LoadTaskData()
        {
            loadingIndicator1.ShowIndicator = true;

            // Task.Run moves the synchronous GetTaskDetail call off the UI thread; the code after
            // the await then sets UI properties.
            var _taskDetailResult = await Task.Run(() => { return TaskController.GetTaskDetail(TaskId); });

            if (_taskDetailResult.success)
            {
                TaskAssignmentDto taskDetailData = _taskDetailResult.result;

                // Later CompleteTask calls use this Id rather than the one passed to the
                // constructor.
                AssignmentId = taskDetailData.Id;

                labelTaskDetail.Text = taskDetailData.Task.Details.StripHTML();
                labelContentTitle.Text = taskDetailData.Task.Title;
                labelTaskPurpose.Text = taskDetailData.Task.Purpose.StripHTML();

                // Everything is hidden first so a retried load never leaves an old panel showing;
                // for None or an unlisted completion type nothing is shown again.
                stackTaskCompleteWithButton.IsVisible = false;
                stackTaskCompleteWithInput.IsVisible = false;
                buttonCompleteWithButton.IsVisible = false;
                buttonCompleteWithInput.IsVisible = false;

                switch (taskDetailData.Task.TaskCompletionType)
                {
                    case EnvConsts.TaskCompletionType.None:
                        //do nothing
                        break;
                    case EnvConsts.TaskCompletionType.Input:

                        stackTaskCompleteWithInput.IsVisible = true;
                        buttonCompleteWithInput.IsVisible = true;
                        break;
                    case EnvConsts.TaskCompletionType.Button:

                        stackTaskCompleteWithButton.IsVisible = true;
                        buttonCompleteWithButton.IsVisible = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Failure appends the returned error message to the resource text; the confirm
                // button retries through DialogTaskDataConfirmButton_Click and the cancel button
                // only clears the indicator.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.Uyari, MobileResource.VerilerYuklenirkenHataOlustu + _taskDetailResult.error.message, MobileResource.TekrarDene, "", MobileResource.Kapat, DialogTaskDataConfirmButton_Click, DialogTaskDataCancelButton_Click);
            }
            // ShowCustomDialog is not awaited, so the indicator is cleared right after the dialog
            // opens, on both the success and failure paths.
            loadingIndicator1.ShowIndicator = false;
        }

        public void DialogTaskDataConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;
            LoadTaskData();
        }

        public void DialogTaskDataCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        async void ButtonCompleteWithButton_Clicked(object sender, EventArgs e)
        {
            // Only asks for confirmation; the call to the server happens in
            // DialogCompleteWithButtonConfirmButton_Click.
            XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.IsleminizHakkinda, MobileResource.GoreviTamamladinizmi, MobileResource.Evet, "", MobileResource.Hayir, DialogCompleteWithButtonConfirmButton_Click, DialogCompleteWithButtonCancelButton_Click);

        }

        public async void DialogCompleteWithButtonConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;

            // This overload sends no text or files, and its result is read as a boolean, unlike
            // the input path, which compares it to 1.
            var taskCompleteResult = await TaskController.CompleteTask(AssignmentId);

            loadingIndicator1.ShowIndicator = false;

            if (taskCompleteResult.result)
            {
                // The training update's result is not checked; the finished panel is shown after
                // it returns either way.
                if (TrainingId != null && TrainingItemId != null)
                {
                    await TrainingController.TrainingParticipantItemChangeSet((long)TrainingId, (long)TrainingItemId);
                }

                // Swapping panels hides the completion controls, so the task cannot be submitted
                // twice from this page.
                stackTaskProcess.IsVisible = false;
                stackItemFinished.IsVisible = true;
            }
            else
            {
                // Close-only dialog with no callbacks; the task panel stays visible so the user
                // can try again.
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.HataOlustu, MobileResource.DahaSonraTekrarDeneyin, MobileResource.Kapat, "", "", null, null);
            }
        }

        public void DialogCompleteWithButtonCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        async void ButtonCompleteWithInput_Clicked(object sender, EventArgs e)
        {
            // Needs text or at least one file; text made only of spaces passes because
            // IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(editorImputText.Text) && selectedMediaFiles.Count == 0)
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.IsleminizHakkinda, MobileResource.AciklamaGirmeliVeyaDosyaSecmelisiniz, MobileResource.Kapat, "", "", null, null);
                return;
            }

            XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.IsleminizHakkinda, MobileResource.GoreviTamamladinizmi, MobileResource.Evet, "", MobileResource.Hayir, DialogCompleteWithInputConfirmButton_Click, DialogCompleteWithInputCancelButton_Click);

        }

        public async void DialogCompleteWithInputConfirmButton_Click()
        {
            loadingIndicator1.ShowIndicator = true;

            List<Base64StringFile> _base64StringFileList = new List<Base64StringFile>();

            foreach (var item in selectedMediaFiles)
            {
                // Each file is read whole into memory; the pick-time check keeps every file at or
                // under 10 MB, and base64 turns each 3 bytes into 4 characters, so a 9 MB photo
                // becomes a 12 MB string.
                var content = File.ReadAllBytes(item.Path);

                // For a path ending in "abc.jpg", FileExtension is ".jpg" with its dot and
                // FileNameWithoutExtension is "abc".
                _base64StringFileList.Add(new Base64StringFile { Base64String = Convert.ToBase64String(content), FileExtension = Path.GetExtension(item.Path), FileNameWithoutExtension = Path.GetFileNameWithoutExtension(item.Path) });

            }

            // Editor text may be null here when only files were chosen.
            var taskCompleteResult = await TaskController.CompleteTask(AssignmentId, editorImputText.Text, _base64StringFileList);

            loadingIndicator1.ShowIndicator = false;

            if (taskCompleteResult.result == 1)
            {
                if (TrainingId != null && TrainingItemId != null)
                {
                    await TrainingController.TrainingParticipantItemChangeSet((long)TrainingId, (long)TrainingItemId);
                }

                stackTaskProcess.IsVisible = false;
                stackItemFinished.IsVisible = true;
            }
            else
            {
                XamExtensions.ShowCustomDialog(dialog1, ehandler1, MobileResource.HataOlustu, MobileResource.DahaSonraTekrarDeneyin, MobileResource.Kapat, "", "", null, null);
            }
        }

        public async void DialogCompleteWithInputCancelButton_Click()
        {
            loadingIndicator1.ShowIndicator = false;
        }

        async void ButtonOpenCamera_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert is not awaited here, so the method returns while the alert is still
            // open.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                DisplayAlert("No Camera", "No camera available.", "OK");
                return;
            }

            // A new GUID per photo gives each capture its own file name in the Pictures directory.
            var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                Directory = "Pictures",
                Name = $"{Guid.NewGuid().ToString()}.jpg",
                AllowCropping = true,
            });

            // A null file means no photo came back, for example when the user cancels.
            if (file == null)
                return;

            var fileInfo = new FileInfo(file.Path);

            // The limit is 1024 * 1024 * 10 = 10,485,760 bytes; a file of exactly that size is
            // accepted and one byte more is rejected with a toast.
            if (fileInfo.Length > 1024 * 1024 * 10)
            {
                DependencyService.Get<IMessage>().LongAlert(MobileResource.DosyaBuyuk);
                return;
            }

            AddFileToList(file);
        }

        async void ButtonPickPhoto_Clicked(object sender, EventArgs e)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Pick Photo Not Support", ":( Not available.", "OK");
                return;
            }

            // Requests a Medium-sized copy from the plugin, so the size check below applies to
            // that copy, not to the original.
            var file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium
            });

            if (file == null)
                return;

            var fileInfo = new FileInfo(file.Path);

            // Same 10,485,760-byte limit as the camera path.
            if (fileInfo.Length > 1024 * 1024 * 10)
            {
                DependencyService.Get<IMessage>().LongAlert(MobileResource.DosyaBuyuk);
                return;
            }

            AddFileToList(file);
        }

        private void AddFileToList(MediaFile file)
        {
            // A file already in the list is skipped entirely, so no second thumbnail is added.
            if (!selectedMediaFiles.Contains(file))
            {
                selectedMediaFiles.Add(file);

                // The FromStream lambda opens a new stream from the media file each time the image
                // source loads.
                Image _img = new Image
                {
                    ClassId = selectedMediaFiles.Count.ToString(),
                    Source = ImageSource.FromStream(() => file.GetStream()),
                    WidthRequest = 64,
                    HeightRequest = 64
                };

                Button _btnRemove = new Button
                {
                    ClassId = selectedMediaFiles.Count.ToString(),
                    Style = (Style)Application.Current.Resources["buttonStyle"],
                    ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Top, 8),
                    Image = "remove_photo_icon.png",
                    BackgroundColor = Color.Transparent
                };

                // Every remove button shares one handler, which finds its entry by the parent
                // grid's position rather than by any stored id.
                _btnRemove.Clicked += BtnRemove_Clicked;

                Grid _grid = new Grid
                {
                    ClassId = selectedMediaFiles.Count.ToString(),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                _grid.Children.Add(_img);
                _grid.Children.Add(_btnRemove);

                // Each grid is appended in the same order as its file was added to
                // selectedMediaFiles, keeping the two collections index-aligned.
                stackSelectedImages.Children.Add(_grid);
            }
        }

        private void BtnRemove_Clicked(object sender, EventArgs e)
        {
            Button _buttonRemove = (Button)sender;

            // The button's parent is the grid built in AddFileToList; as yields null if it is not
            // a Grid.
            Grid _grid = _buttonRemove.Parent as Grid;

            // IndexOf gives -1 when the grid is not among the children, for example when it is
            // null.
            int _index = stackSelectedImages.Children.IndexOf(_grid);

            // The bounds check skips removal when the index is -1 or past the end of the list, so
            // neither collection is changed.
            if (_index >= 0 && _index < selectedMediaFiles.Count)
            {
                selectedMediaFiles.RemoveAt(_index);
                stackSelectedImages.Children.Remove(_grid);
            }

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ReturnToListPage();
        }

        private void ReturnToListPage()
        {
            // Replaces the application's root page with a new NavigationPage, which drops this
            // page and its navigation history.
            Application.Current.MainPage = new NavigationPage(new MainPageCustomTabbedPage(ListPageType, false));
        }

        private void TaskDetail_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A positive MaxLines is treated as collapsed, so the tap sets 0 with word wrap; any
            // other value, including 0, switches to three tail-truncated lines.
            if (labelTaskDetail.MaxLines > 0)
            {
                labelTaskDetail.MaxLines = 0;
                labelTaskDetail.LineBreakMode = LineBreakMode.WordWrap;
            }
            else
            {
                labelTaskDetail.LineBreakMode = LineBreakMode.TailTruncation;
                labelTaskDetail.MaxLines = 3;
            }
        }
        private void TaskPurpose_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Same toggle as the detail label, applied to the purpose label.
            if (labelTaskPurpose.MaxLines > 0)
            {
                labelTaskPurpose.MaxLines = 0;
                labelTaskPurpose.LineBreakMode = LineBreakMode.WordWrap;
            }
            else
            {
                labelTaskPurpose.LineBreakMode = LineBreakMode.TailTruncation;
                labelTaskPurpose.MaxLines = 3;
            }
        }
    }
}
