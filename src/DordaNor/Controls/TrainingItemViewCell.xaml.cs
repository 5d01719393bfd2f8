/*
 * Code-behind for a list row of training items. Every bindable property shares one change
 * callback, which redraws the whole row from the current values. The constructor also draws the
 * row once, so a cell whose properties stay at their defaults still shows correctly. The item kind
 * picks an icon file, which shows only when ShowIconForItemType is true. The name, details and
 * status go straight to their controls, and empty ones are hidden.
 */
using DordaNor.libs.EnvController;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DordaNor.Controls
{
    /// <summary>
    /// A list row: the icon of the item's kind, its name, up to two detail lines, and a status
    /// image or text at the end. Empty details and statuses are hidden.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingItemViewCell : ViewCell
    {
        /// <summary>
        /// The defaults are Content for the kind, null for the texts and false for the icon switch,
        /// so a new cell shows no icon, details or status.
        /// </summary>
        public static readonly BindableProperty ItemTypeProperty = BindableProperty.Create(nameof(ItemType), typeof(EnvConsts.TrainingItemType), typeof(TrainingItemViewCell), EnvConsts.TrainingItemType.Content, propertyChanged: OnChanged);
        public static readonly BindableProperty ItemNameProperty = BindableProperty.Create(nameof(ItemName), typeof(string), typeof(TrainingItemViewCell), null, propertyChanged: OnChanged);
        public static readonly BindableProperty Detail1Property = BindableProperty.Create(nameof(Detail1), typeof(string), typeof(TrainingItemViewCell), null, propertyChanged: OnChanged);
        public static readonly BindableProperty Detail2Property = BindableProperty.Create(nameof(Detail2), typeof(string), typeof(TrainingItemViewCell), null, propertyChanged: OnChanged);
        public static readonly BindableProperty StatusImageSourceNameProperty = BindableProperty.Create(nameof(StatusImageSourceName), typeof(string), typeof(TrainingItemViewCell), null, propertyChanged: OnChanged);
        public static readonly BindableProperty StatusStringProperty = BindableProperty.Create(nameof(StatusString), typeof(string), typeof(TrainingItemViewCell), null, propertyChanged: OnChanged);
        public static readonly BindableProperty ShowIconForItemTypeProperty = BindableProperty.Create(nameof(ShowIconForItemType), typeof(bool), typeof(TrainingItemViewCell), false, propertyChanged: OnChanged);

        public EnvConsts.TrainingItemType ItemType
        {
            get { return (EnvConsts.TrainingItemType)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }

        public string Detail1
        {
            get { return (string)GetValue(Detail1Property); }
            set { SetValue(Detail1Property, value); }
        }

        public string Detail2
        {
            get { return (string)GetValue(Detail2Property); }
            set { SetValue(Detail2Property, value); }
        }

        public string StatusImageSourceName
        {
            get { return (string)GetValue(StatusImageSourceNameProperty); }
            set { SetValue(StatusImageSourceNameProperty, value); }
        }

        public string StatusString
        {
            get { return (string)GetValue(StatusStringProperty); }
            set { SetValue(StatusStringProperty, value); }
        }

        public bool ShowIconForItemType
        {
            get { return (bool)GetValue(ShowIconForItemTypeProperty); }
            set { SetValue(ShowIconForItemTypeProperty, value); }
        }

        public TrainingItemViewCell()
        {
            InitializeComponent();
            // Needed because propertyChanged fires only when a value changes from its default;
            // without this call, a cell left at its defaults would keep the look set in its XAML.
            UpdateView();
        }

        /// <summary>
        /// It is static because BindableProperty.Create requires that, and the cast holds because
        /// every property is registered on this type.
        /// </summary>
        private static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((TrainingItemViewCell)bindable).UpdateView();
        }

        /// <summary>
        /// Sets every control on each call, so the order in which bound values arrive does not
        /// change the result.
        /// </summary>
        private void UpdateView()
        {
            // The icons are those of the home menu's tiles for each kind.
            string icon = "";
            // Exam and VC share the exam icon; a kind not listed keeps the empty name, so the
            // image gets no file.
            switch (ItemType)
            {
                case EnvConsts.TrainingItemType.Content:
                    icon = "lessons_button_icon.png";
                    break;
                case EnvConsts.TrainingItemType.Exam:
                case EnvConsts.TrainingItemType.VC:
                    icon = "exams_button_icon.png";
                    break;
                case EnvConsts.TrainingItemType.Survey:
                    icon = "surveys_button_icon.png";
                    break;
                case EnvConsts.TrainingItemType.Task:
                    icon = "tasks_button_icon.png";
                    break;
            }
            imageItemType.Source = icon;
            imageItemType.IsVisible = ShowIconForItemType;

            labelItemName.Text = ItemName;
            labelDetail1.Text = Detail1;
            // For example, Detail1 "Due" with an empty Detail2 shows one detail line and hides the
            // second.
            labelDetail1.IsVisible = !string.IsNullOrEmpty(Detail1);
            labelDetail2.Text = Detail2;
            labelDetail2.IsVisible = !string.IsNullOrEmpty(Detail2);

            // The status image's visibility and source follow the same name, so a null or empty
            // name hides it; the status image and status text can both show at once.
            imageStatus.IsVisible = !string.IsNullOrEmpty(StatusImageSourceName);
            imageStatus.Source = StatusImageSourceName;
            labelStatus.Text = StatusString;
            labelStatus.IsVisible = !string.IsNullOrEmpty(StatusString);
        }
    }
}
