/*
 * Edits the agent proxy held in ProxyUtil's static fields. The window copies them into its boxes
 * when built, OK writes the boxes back and closes, and every close re-enables UIUtil.mainGrid.
 */
using GarmeRo.Utils;
using System;
using System.Windows;

namespace GarmeRo
{
    /// <summary>
    /// Interaction logic for ProxyWindow.xaml
    /// </summary>
    public partial class ProxyWindow : Window
    {
        public ProxyWindow()
        {
            InitializeComponent();
            servertb.Text = ProxyUtil.proxyServer;
            porttb.Text = ProxyUtil.proxyPort;
            usertb.Text = ProxyUtil.proxyUser;
            passwordpb.Password = ProxyUtil.proxyPassword;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ProxyUtil.proxyServer = servertb.Text;
            ProxyUtil.proxyPort = porttb.Text;
            ProxyUtil.proxyUser = usertb.Text;
            ProxyUtil.proxyPassword = passwordpb.Password;
            // Close raises Closed, so ProxyWindow_Closed re-enables the main grid after the new
            // values are stored.
            Close();
        }

        // Unticking the proxy checkbox closes this window through its handler.
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            UIUtil.proxycb.IsChecked = false;
        }

        private void ProxyWindow_Closed(object sender, EventArgs e)
        {
            // Runs on every close, whether through OK, the checkbox handler or the title bar.
            UIUtil.mainGrid.IsEnabled = true;
        }
    }
}
