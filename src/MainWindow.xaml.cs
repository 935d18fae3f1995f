/*
 * Centers the main window on the primary screen and chooses its first content. If the system list
 * file exists, it shows the system grid. If ProxyUtil.Check_ActiveDirctory returns true, it shows
 * a wait grid. Otherwise it shows a popup and shuts down. After the content renders, a missing
 * list is fetched through SystemListUtil.GetADSystemList. The system grid replaces the wait grid
 * when the file then exists; otherwise a popup appears and the window closes. The static copy
 * gives other classes access to this window.
 */
using GarmeRo.Utils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarmeRo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Assigned at the end of the constructor; it stays null if an exception is thrown before
        /// that assignment.
        /// </summary>
        public static Window mainWindowCopy;
        public MainWindow()
        {
            try
            {
                InitializeComponent();
                // Set properties UI window
                this.Title = "WelreRel Applications Manager Bulk Installation";
                // get the screen height and width
                double screenWidth = SystemParameters.PrimaryScreenWidth;
                double screenHeight = SystemParameters.PrimaryScreenHeight;
                // get the window height and width
                double windowWidth = this.Width;
                double windowHeight = this.Height;
                // compute center position for the window
                this.Left = (screenWidth / 2) - (windowWidth / 2);
                this.Top = (screenHeight / 2) - (windowHeight / 2);

                Util.LogPrint("MainWindow :: ");

                if(System.IO.File.Exists(RemoteInstall.SystemListFile))
                {
                    Util.LogPrint("MainWindow :: Create_System_Main_Grid");
                    mainWindow.Content = UIUtil.Create_System_Main_Grid();
                }
                else if(ProxyUtil.Check_ActiveDirctory())
                {
                    Util.LogPrint("MainWindow :: Create_Wait_Grid");
                    mainWindow.Content = UIUtil.Create_Wait_Grid();
                }
                else
                {
                    Util.UploadLogPrint("System not a part or active directory");
                    ButtonUtil.Create_Popup("Not a part of Active Directory", Constant.FONT);
                    Application.Current.Shutdown();
                    this.Close();
                }
                mainWindowCopy = mainWindow;
            }
            catch (Exception e)
            {
                Util.LogPrint("MainWindow::"+e.ToString());
            }
        }

        private void mainWindow_ContentRendered(object sender, EventArgs e)
        {
            // Fetches only when no system list file exists yet. The file is checked again
            // afterwards because success is judged by whether it now exists, not by any return
            // value.
            if (!System.IO.File.Exists(RemoteInstall.SystemListFile))
            {
                SystemListUtil sysUtil = new SystemListUtil();
                sysUtil.GetADSystemList();
                if (System.IO.File.Exists(RemoteInstall.SystemListFile))
                {
                    Util.LogPrint("mainWindow_ContentRendered :: Create_System_Main_Grid");
                    mainWindow.Content = UIUtil.Create_System_Main_Grid();
                }
                else
                {
                    ButtonUtil.Create_Popup("No Server Discovered", null);
                    mainWindow.Close();
                }
            }
        }
    }
}
