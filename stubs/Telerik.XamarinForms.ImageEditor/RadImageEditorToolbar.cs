// Stand-in for Telerik's RadImageEditorToolbar and its items: buttons on the screen that act on the toolbar's image editor.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Telerik.XamarinForms.ImageEditor
{
    /// <summary>Shows the items declared in it, in a row; it generates none of its own.</summary>
    public class RadImageEditorToolbar : StackLayout
    {
        public RadImageEditorToolbar()
        {
            Orientation = StackOrientation.Horizontal;
        }

        public RadImageEditor ImageEditor { get; set; }
        public bool AutoGenerateItems { get; set; } = true;

        internal static T Find<T>(Element item) where T : Element
        {
            for (var element = item.Parent; element != null; element = element.Parent)
                if (element is T found)
                    return found;
            return null;
        }

        internal static RadImageEditor EditorOf(Element item) => Find<RadImageEditorToolbar>(item)?.ImageEditor;
    }

    public class RotateLeftToolbarItem : Button
    {
        public RotateLeftToolbarItem()
        {
            Text = "Rotate left";
            Clicked += (sender, e) => RadImageEditorToolbar.EditorOf(this)?.Rotate(false);
        }
    }

    public class RotateRightToolbarItem : Button
    {
        public RotateRightToolbarItem()
        {
            Text = "Rotate right";
            Clicked += (sender, e) => RadImageEditorToolbar.EditorOf(this)?.Rotate(true);
        }
    }

    /// <summary>
    /// Crop mode: selected, it shows the items declared in it. The stand-in phone has no finger to drag the
    /// crop frame, so the frame stays the whole picture ("Free") and the picture is saved uncropped.
    /// </summary>
    public class CropToolbarItem : StackLayout
    {
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CropToolbarItem), false,
            propertyChanged: (item, oldValue, newValue) => ((CropToolbarItem)item).ShowItems());

        public CropToolbarItem()
        {
            Orientation = StackOrientation.Horizontal;
            var button = new Button { Text = "Crop" };
            button.Clicked += (sender, e) => Select(true);
            Children.Add(button);
            ChildAdded += (sender, e) => ShowItems();
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool AutoGenerateItems { get; set; } = true;
        public IList<CropDefinition> CropDefinitions { get; } = new List<CropDefinition>();

        /// <summary>A tap changes the selection as the control itself does, leaving the app's binding in place.</summary>
        internal void Select(bool selected) => ((IElementController)this).SetValueFromRenderer(IsSelectedProperty, selected);

        void ShowItems()
        {
            for (int i = 1; i < Children.Count; i++)
                Children[i].IsVisible = IsSelected;
        }
    }

    /// <summary>Leaves crop mode.</summary>
    public class CancelToolbarItem : Button
    {
        public CancelToolbarItem()
        {
            Text = "Cancel crop";
            Clicked += (sender, e) => RadImageEditorToolbar.Find<CropToolbarItem>(this)?.Select(false);
        }
    }

    public class CropDefinition
    {
        public string AspectRatio { get; set; }
        public string Text { get; set; }
    }
}
