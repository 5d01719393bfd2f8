using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace dordaNor.Controls
{
    /// <summary>
    /// A Picker over ItemsSource that shows each item's DisplayMemberPath, can be set by value
    /// (the item's SelectedValuePath member, or the item itself without a path) and raises
    /// ItemSelected, at once, whenever the selection changes.
    /// </summary>
    public class BindablePicker : Picker
    {
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public BindablePicker()
        {
            SelectedIndexChanged += (sender, e) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem, SelectedIndex));
        }

        string displayMemberPath;
        public string DisplayMemberPath
        {
            get { return displayMemberPath; }
            set
            {
                displayMemberPath = value;
                ItemDisplayBinding = string.IsNullOrEmpty(value) ? null : new Binding(value);
            }
        }

        public string SelectedValuePath { get; set; }

        public object SelectedValue
        {
            get { return ValueOf(SelectedItem); }
            set
            {
                if (ItemsSource == null)
                    return;
                SelectedIndex = ItemsSource.Cast<object>().ToList().FindIndex(item => Equals(ValueOf(item), value));
            }
        }

        object ValueOf(object item)
        {
            if (item == null || string.IsNullOrEmpty(SelectedValuePath))
                return item;
            return item.GetType().GetRuntimeProperty(SelectedValuePath)?.GetValue(item);
        }
    }
}
