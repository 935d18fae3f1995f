using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace GarmeRo.Utils
{
    /// <summary>
    /// Buttons and popups of the bulk-install screens. It holds no WPF-typed static state, so that
    /// Util's logging, which names it, loads without WPF.
    /// </summary>
    class ButtonUtil
    {
        /// <summary>
        /// A modal message with an OK button, shown on the UI thread whoever calls it.
        /// </summary>
        public static void Create_Popup(string message, string font)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Window popup = new Window();
                popup.Title = "Bulk Install";
                popup.SizeToContent = SizeToContent.WidthAndHeight;
                popup.ResizeMode = ResizeMode.NoResize;
                popup.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                StackPanel panel = new StackPanel();
                panel.Margin = new Thickness(20);
                panel.Children.Add(TextBlockUtil.Create_TextBlock(message, font));
                Button ok = new Button();
                ok.Content = "OK";
                ok.Width = 75;
                ok.Margin = new Thickness(0, 15, 0, 0);
                ok.IsDefault = true;
                ok.Click += (sender, e) => popup.Close();
                panel.Children.Add(ok);
                popup.Content = panel;
                popup.ShowDialog();
            }));
        }

        public static Button Button_Create_Right_Bottom(string text, Thickness margin)
        {
            return Create_Button(text, margin, HorizontalAlignment.Right, VerticalAlignment.Bottom);
        }

        public static Button Button_Create_Right_Top(string text, Thickness margin)
        {
            return Create_Button(text, margin, HorizontalAlignment.Right, VerticalAlignment.Top);
        }

        public static Button Button_Create_Left_Bottom(string text, Thickness margin)
        {
            return Create_Button(text, margin, HorizontalAlignment.Left, VerticalAlignment.Bottom);
        }

        /// <summary>
        /// The text is kept in Tag too, since Refresh's content is replaced by an image.
        /// </summary>
        private static Button Create_Button(string text, Thickness margin, HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            Button button = new Button();
            button.Content = text;
            button.Tag = text;
            button.Width = 75;
            button.Margin = margin;
            button.HorizontalAlignment = horizontal;
            button.VerticalAlignment = vertical;
            button.Click += Button_Click;
            return button;
        }

        private static void Button_Click(object sender, RoutedEventArgs e)
        {
            string text = (sender as Button).Tag as string;
            Util.LogPrint("Button_Click " + text);
            if (text == "Next")
            {
                Grid grid = new Grid();
                UIUtil.mainGrid = grid;
                UIUtil.CredentialPage(grid);
                grid.Children.Add(Button_Create_Right_Bottom("Install", new Thickness(0, 0, 122.333, 9.667)));
                grid.Children.Add(Button_Create_Right_Bottom("Close", new Thickness(0, 0, (162.333 - 120), 9.667)));
                MainWindow.mainWindowCopy.Content = grid;
            }
            else if (text == "Back")
            {
                Show_System_Main_Grid();
            }
            else if (text == "Select All" || text == "Clear All")
            {
                foreach (DictionaryEntry entry in UIUtil.checkboxlist)
                {
                    (entry.Value as CheckBox).IsChecked = text == "Select All";
                    UIUtil.selectedList.Remove(entry.Key);
                    if (text == "Select All")
                    {
                        UIUtil.selectedList.Add(entry.Key);
                    }
                }
            }
            else if (text == "Search")
            {
                Search_Click();
            }
            else if (text == "Refresh")
            {
                new SystemListUtil().GetADSystemList();
                Show_System_Main_Grid();
            }
            else if (text == "Close")
            {
                MainWindow.mainWindowCopy.Close();
            }
        }

        public static void Search_Click()
        {
            UIUtil.searchstr = UIUtil.searchtb.Text;
            Show_System_Main_Grid();
        }

        /// <summary>
        /// Rebuilds the server list page with the current filters and shows it.
        /// </summary>
        public static void Show_System_Main_Grid()
        {
            MainWindow.mainWindowCopy.Content = UIUtil.Create_System_Main_Grid();
        }
    }
}
