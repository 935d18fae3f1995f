using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GarmeRo.Utils
{
    class ComboBoxUtil
    {
        /// <summary>
        /// A ComboBox of ComboBoxItems, centre-top at the margin. An index that the items no longer
        /// have selects the first. Choosing another item rebuilds the server list.
        /// </summary>
        public static ComboBox Create_ComboBox_Center_Top(string name, ArrayList items, int index, bool isEnabled, Thickness margin)
        {
            ComboBox cb = new ComboBox();
            cb.Name = name;
            cb.IsEnabled = isEnabled;
            cb.Width = 170;
            cb.Height = 22;
            cb.Margin = margin;
            cb.HorizontalAlignment = HorizontalAlignment.Center;
            cb.VerticalAlignment = VerticalAlignment.Top;
            foreach (object item in items)
            {
                ComboBoxItem cbItem = new ComboBoxItem();
                cbItem.Content = item;
                cb.Items.Add(cbItem);
            }
            cb.SelectedIndex = index >= 0 && index < items.Count ? index : 0;
            cb.SelectionChanged += (sender, e) => ButtonUtil.Show_System_Main_Grid();
            return cb;
        }

        /// <summary>
        /// The view picker, top right of UIUtil.comboGrid: an item per key with its image. It sets
        /// UIUtil.imgname to the selected key; choosing another rebuilds the server list.
        /// </summary>
        public static void Create_Image_ComboBox(string name, Hashtable images, int index, bool isEnabled)
        {
            ComboBox cb = new ComboBox();
            cb.Name = name;
            cb.IsEnabled = isEnabled;
            cb.Width = 90;
            cb.Height = 26;
            cb.Margin = new Thickness(0, 20, 30, 0);
            cb.HorizontalAlignment = HorizontalAlignment.Right;
            cb.VerticalAlignment = VerticalAlignment.Top;
            ArrayList keys = new ArrayList(images.Keys);
            keys.Sort();
            foreach (string key in keys)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = Orientation.Horizontal;
                panel.Children.Add(UIUtil.Load_Image(images[key].ToString()));
                panel.Children.Add(TextBlockUtil.Create_TextBlock(" " + key, null));
                ComboBoxItem cbItem = new ComboBoxItem();
                cbItem.Content = panel;
                cbItem.Tag = key;
                cb.Items.Add(cbItem);
            }
            cb.SelectedIndex = index >= 0 && index < keys.Count ? index : 0;
            UIUtil.imgname = (cb.SelectedItem as ComboBoxItem).Tag.ToString();
            cb.SelectionChanged += (sender, e) =>
            {
                UIUtil.imgintex = cb.SelectedIndex;
                UIUtil.imgname = (cb.SelectedItem as ComboBoxItem).Tag.ToString();
                ButtonUtil.Show_System_Main_Grid();
            };
            UIUtil.comboGrid.Children.Add(cb);
        }
    }
}
