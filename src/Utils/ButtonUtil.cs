/*
 * Builds the bulk-install buttons and sends all of their clicks to one handler, which branches on
 * the text kept in Tag. The branches move between the server list and the credential page, select
 * or clear every box, search, rerun discovery, close the window, or start an install. For an
 * install, the handler copies the credential page's controls into a RemoteInstall and disables
 * UIUtil.mainGrid. It then runs the install on a pool thread, and Show_Install_Result, back on the
 * UI thread, re-enables the grid and shows each server's result. Popups go through the dispatcher,
 * so any thread can raise them.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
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
            // Invoke blocks the caller until the dialog closes, because ShowDialog runs inside the
            // delegate. When it is called on the UI thread, the delegate runs directly.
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
                // IsDefault lets Enter close the popup as well.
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
            // Every button made here shares Button_Click, which matches on the Tag text. A new
            // button text therefore needs its own branch there, or the click is only logged.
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
                // mainGrid is repointed before CredentialPage fills the grid, so the install's
                // disable and re-enable act on the credential page.
                UIUtil.mainGrid = grid;
                UIUtil.CredentialPage(grid);
                grid.Children.Add(Button_Create_Right_Bottom("Install", new Thickness(0, 0, 122.333, 9.667)));
                grid.Children.Add(Button_Create_Right_Bottom("Close", new Thickness(0, 0, 42.333, 9.667)));
                MainWindow.mainWindowCopy.Content = grid;
            }
            else if (text == "Back")
            {
                Show_System_Main_Grid();
            }
            else if (text == "Select All" || text == "Clear All")
            {
                // Each key is removed first and then re-added only for Select All, so a key that
                // was already selected is not listed twice. Clear All leaves none of these keys.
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
                // Rewrites the list file from the domain before the page is rebuilt. When there is
                // no domain, nothing is found, or discovery fails, the old file is left as it was.
                new SystemListUtil().GetADSystemList();
                Show_System_Main_Grid();
            }
            else if (text == "Close")
            {
                MainWindow.mainWindowCopy.Close();
            }
            else if (text == "Install")
            {
                // Only the user name is checked; an empty password is passed on.
                if (string.IsNullOrEmpty(UIUtil.usernametb.Text))
                {
                    Create_Popup("Enter the AD user name", Constant.FONT);
                    return;
                }
                RemoteInstall run = new RemoteInstall();
                // Copying the selection lets the run and the result page both work from the
                // servers as they stood at the click.
                run.servers = new ArrayList(UIUtil.selectedList);
                run.username = UIUtil.usernametb.Text;
                run.password = UIUtil.passwordpb.Password;
                run.isIT = UIUtil.isIT;
                run.isMA = UIUtil.isMA;
                run.isServer = UIUtil.isServer;
                run.isApps = UIUtil.isApps;
                run.isPlugin = UIUtil.isPlugin;
                run.isAPM = UIUtil.isAPM;
                run.isMSIDownload = UIUtil.isMSIDownload;
                // IsChecked is a nullable bool, so comparing it with true counts the indeterminate
                // state as off.
                run.isProxy = UIUtil.proxycb.IsChecked == true;
                UIUtil.mainGrid.IsEnabled = false;
                // FromCurrentSynchronizationContext is taken here on the UI thread, so the
                // continuation may touch controls. If Run threw, task.Result rethrows it there as
                // an AggregateException.
                Task.Run(() => run.Run()).ContinueWith(task => Show_Install_Result(run.servers, task.Result), TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Shows each server with its result, or says that the package could not be had.
        /// </summary>
        private static void Show_Install_Result(ArrayList servers, Hashtable results)
        {
            UIUtil.mainGrid.IsEnabled = true;
            // A null result is Run's answer when the package could not be downloaded or verified.
            // The grid is re-enabled before this branch, so the credential page stays usable after
            // the popup.
            if (results == null)
            {
                Create_Popup("The agent could not be downloaded or verified", Constant.FONT);
                return;
            }
            Grid grid = new Grid();
            TextBlock title = TextBlockUtil.Create_TextBlock_Left_Top("Install Result", Constant.FONT, new Thickness(26, 20, 0, 0));
            title.FontWeight = FontWeights.Bold;
            grid.Children.Add(title);
            StackPanel panel = new StackPanel();
            foreach (string server in servers)
            {
                DockPanel row = new DockPanel();
                row.Children.Add(TextBlockUtil.Create_TextBlock_Left_Top(server, null, new Thickness(0)));
                // InstallOnServers sets a result for every server it walks, and this loop walks
                // the same list, so each lookup is filled.
                row.Children.Add(TextBlockUtil.Create_TextBlock_Right_Top(results[server].ToString(), null, new Thickness(0, 0, 30, 0)));
                panel.Children.Add(row);
            }
            ScrollViewer sv = new ScrollViewer();
            sv.Margin = new Thickness(26, 55, -0.333, 45);
            sv.Content = panel;
            grid.Children.Add(sv);
            grid.Children.Add(Button_Create_Right_Bottom("Close", new Thickness(0, 0, 42.333, 9.667)));
            MainWindow.mainWindowCopy.Content = grid;
        }

        public static void Search_Click()
        {
            // The text is copied out of the box before the page that holds the box is replaced.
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
