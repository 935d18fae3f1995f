/*
 * Builds the WPF screens of a bulk agent-install tool in code. There is a tab control whose New
 * tab lists discovered servers with filters and whose Installed tab shows a discovery message, and
 * a credentials and options page. Util.CreateHashTable fills SystemHash, a table of domain to
 * server name to OS text. The list builders filter it by the OS-type combo, the OS combo and the
 * search text, and draw each match as a clickable tile or row. Clicking a tile toggles its
 * checkbox and adds or removes the server name in selectedList, which survives rebuilds and feeds
 * CredentialPage. All state lives in static fields, so order matters: ostypecombo and oscombo must
 * be set before tiles are built, and handlers must be attached before initial IsChecked values so
 * the feature flags take their defaults.
 */
namespace GarmeRo.Utils
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Collections;
    using System;
    using System.Windows.Media;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Input;
    using JSONAdaptor;

    class UIUtil
    {
        /// <summary>
        /// Server names, the strings stored as each tile checkbox's DataContext, that the user has
        /// ticked. It is not cleared when the list is rebuilt, so both Add_System methods re-tick
        /// matching tiles, and CredentialPage counts and lists it.
        /// </summary>
        public static ArrayList selectedList = new ArrayList();

        /// <summary>
        /// Reset to 1 each time Create_System_List_Grid runs.
        /// </summary>
        public static int frame;

        /// <summary>
        /// Selected index handed to the view image combo box whenever the list grid is built.
        /// </summary>
        public static int imgintex = 1;

        public static TextBox usernametb;

        public static PasswordBox passwordpb;

        /// <summary>
        /// Text of the selected OS-type item; it is set from osTypecb before the server list is
        /// filtered and passed to Util.GetOSType for each server.
        /// </summary>
        public static string ostypecombo;

        /// <summary>
        /// Text of the selected OS entry including its count, e.g. "All(3)"; it is set from oscb
        /// before tiles are built and passed to Util.GetOSName.
        /// </summary>
        public static string oscombo;

        /// <summary>
        /// Chooses the layout in Create_System_WrapPanel: exactly "grid" gives tiles, any other
        /// value gives list rows; if it is still null, Equals throws there and an empty panel is
        /// returned.
        /// </summary>
        public static string imgname;

        public static Grid listGrid;

        public static Grid mainGrid;

        public static Grid comboGrid;

        /// <summary>
        /// Maps each shown server name to its CheckBox and is replaced by a fresh table on every
        /// render, so its Count is the number of servers now listed, which the New tab header
        /// shows.
        /// </summary>
        public static Hashtable checkboxlist;

        /// <summary>
        /// Domain name to a Hashtable of server name to OS text, as the list builders read it; it
        /// is rebuilt by Util.CreateHashTable in Create_System_Main_Grid.
        /// </summary>
        public static Hashtable SystemHash = null;

        /// <summary>
        /// Kept across rebuilds so the next rebuild can reuse its SelectedIndex.
        /// </summary>
        public static ComboBox oscb;

        public static ComboBox osTypecb;

        /// <summary>
        /// Set to false at the start of Create_System_List_Grid and true once the list grid has
        /// been added. isListGridFilled follows the same pattern for the inner overload.
        /// </summary>
        public static bool isListGridBuilt = false;

        /// <summary>
        /// Cleared at the start of the inner Create_System_List_Grid overload and set at its end,
        /// so it stays false if that overload throws part way.
        /// </summary>
        public static bool isListGridFilled = false; 

        public static Button refresh;

        /// <summary>
        /// Search text applied through Util.Search_Server to each server name; when non-empty it is
        /// written back into the new search box on every rebuild.
        /// </summary>
        public static string searchstr;

        public static TextBox searchtb;

        public static CheckBox downlaodCb;

        /// <summary>
        /// True means the agent MSI is to be downloaded. CredentialPage forces it on when no
        /// verified local MSI exists; otherwise the download checkbox handlers toggle it.
        /// </summary>
        public static bool isMSIDownload = false;

        public static CheckBox proxycb;

        private static CheckBox dircb;

        public static TextBox dirpath;

        private static CheckBox itcb;

        private static CheckBox plugincb;

        private static CheckBox macb;

        private static CheckBox servercb;

        private static CheckBox appscb;
        
        private static CheckBox apmcb;

        /// <summary>
        /// Set by the "change_dir" branch of CkeckBox_Click and reset to false each time
        /// CredentialPage builds its form.
        /// </summary>
        public static bool isdirChange = false;

        public static string installDir;

        /// <summary>
        /// isIT, isPlugin, isMA, isServer, isApps and isAPM are the feature flags that
        /// CkeckBox_Click sets from the checkboxes of the same purpose.
        /// </summary>
        public static bool isIT;

        public static bool isPlugin;

        public static bool isMA;

        public static bool isServer;

        public static bool isAPM = false;

        public static bool isApps;

        /// <summary>
        /// Shared media element that MediaEnded restarts.
        /// </summary>
        public static MediaElement me = new MediaElement();

        /// <summary>
        /// A new window is created each time the proxy box is ticked and closed when it is
        /// unticked.
        /// </summary>
        public static ProxyWindow proxywin;
        /// <summary>
        /// Create and return tab control
        /// </summary>
        /// <returns>TabControl</returns>
		public static TabControl Create_tabs()
        {
            // Create_System_Main_Grid must run before the New header is built, because it rebuilds
            // checkboxlist, whose Count goes into the label, e.g. "New (12)" for twelve listed
            // servers.
            TabControl tc = new TabControl();
            Grid listgrid=Create_System_Main_Grid();
            TabItem tabitemnew = new TabItem();
            tabitemnew.Header = TextBlockUtil.Create_TextBlock("New (" + checkboxlist.Count + ")", Constant.FONT);
            tabitemnew.Content = listgrid;
            tc.Items.Add(tabitemnew);
            TabItem tabitemInstalled = new TabItem();
            // Called before Util.sysInstalledList.Count is read for the Installed header.
            Util.GetInstalledSystemLsit();
            tabitemInstalled.Header = TextBlockUtil.Create_TextBlock("Installed (" + Util.sysInstalledList.Count + ")", Constant.FONT);
            // The Installed tab shows only the discovery message from Create_Wait_Grid, not a
            // server list.
            tabitemInstalled.Content = Create_Wait_Grid();
            tc.Items.Add(tabitemInstalled);
            return tc; 
        }

        /// <summary>
        /// create and return system grid
        /// </summary>
        /// <returns>System Grid</returns>
		public static Grid Create_System_Main_Grid()
        {
                // Replaces the shared mainGrid, which CkeckBox_Click disables while the proxy
                // window is open.
                mainGrid = new Grid();
                try
                {
                    // The table must be in place before the list grid is built, because every
                    // filter and tile reads SystemHash.
                    SystemHash = Util.CreateHashTable();
                    mainGrid.Children.Add(Create_System_List_Grid());
                    Button nextbutton=ButtonUtil.Button_Create_Right_Bottom("Next", new Thickness(0, 0, 122.333, 9.667));
                    mainGrid.Children.Add(nextbutton);
                    // Close sits to the right of Next (122.333).
                    Button closebuttton = ButtonUtil.Button_Create_Right_Bottom("Close", new Thickness(0, 0, 42.333, 9.667));
                    mainGrid.Children.Add(closebuttton);
                }
                catch (Exception err)
                {
                    // Any failure is logged, and the partly filled grid is still returned.
                    Util.LogPrint("Create_System_Main_Grid::" + err.ToString());
                }
            return mainGrid;
        }

        public static Grid Create_Wait_Grid()
        {
            // Also reassigns mainGrid. Create_tabs calls this after Create_System_Main_Grid, so
            // afterwards mainGrid refers to this waiting grid.
            mainGrid = new Grid();
            try
            {
                Util.UploadLogPrint("Discovering servers");
                TextBlock txtblock = new TextBlock();
                // One TextBlock holds three runs: two large title runs, the second ending in a
                // line break, then a smaller line naming the Active Directory domain.
                Run run1 = new Run("ApplicationsManager");
                run1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#72bb53"));
                run1.FontSize = 35;
                txtblock.Inlines.Add(run1);
                Run run2 = new Run("Bulk Install\n");
                run2.FontSize = 35;
                txtblock.Inlines.Add(run2);
                Run run3 = new Run("Discovering servers from " + Util.Get_ActiveDirctory_Doamin() + "....");
                run3.FontSize = 15;
                txtblock.Inlines.Add(run3);
                txtblock.FontFamily = new FontFamily("Helvetica");
                txtblock.VerticalAlignment = VerticalAlignment.Center;
                txtblock.HorizontalAlignment = HorizontalAlignment.Center;
                txtblock.FontWeight = FontWeights.Bold;
                mainGrid.Children.Add(txtblock);
            }
            catch (Exception err)
            {
                Util.LogPrint("Create_System_Main_Grid::" + err.ToString());
            }
            return mainGrid;
        }

        public static void MediaEnded(object sender, RoutedEventArgs e)
        {
            // Starting the element again from its own end event makes playback loop.
            me.Play();
        }

        /// <summary>
        /// create and return list grid
        /// </summary>
        /// <returns>Grid</returns>
         public static Grid Create_System_List_Grid()
        {
            try
            {
                frame = 1;
                // Defaults to the first type, "Windows", on the first build, when osTypecb is
                // still null.
                int oscbindex = 0;
                isListGridBuilt = false;
                comboGrid = new Grid();
                listGrid = new Grid();
                ArrayList oslist = new ArrayList();
                ArrayList listoflist = new ArrayList();
                listoflist.Add("Windows");
                listoflist.Add("Windows Server");
                // On a rebuild the previous box still exists, so its index carries over; e.g. if
                // "Windows Server" was chosen, index 1 is passed and the new box opens on it.
                if (osTypecb != null)
                {
                    oscbindex = osTypecb.SelectedIndex;
                }
                osTypecb = ComboBoxUtil.Create_ComboBox_Center_Top("OSTYPE", listoflist, oscbindex, true, new Thickness(-210, 20, 0, 0));
                searchtb = new TextBox();
                searchtb.Margin = new Thickness(210, 20, 0, 0);
                searchtb.Height = 22;
                searchtb.Width = 170;
                Button searchButton = ButtonUtil.Button_Create_Right_Top("Search", new Thickness(430, 20, 0, 0));
                searchButton.Width = 50;
                searchButton.HorizontalAlignment = HorizontalAlignment.Center;
                comboGrid.Children.Add(searchButton);
                searchtb.HorizontalAlignment = HorizontalAlignment.Center;
                searchtb.VerticalAlignment = VerticalAlignment.Top;
                // Puts the last search back into the new box, so the text shown matches the filter
                // applied.
                if (!string.IsNullOrEmpty(searchstr))
                {
                    searchtb.Text = searchstr;
                }
                comboGrid.Children.Add(searchtb);
                // Lets the Enter key run the search as well as the Search button.
                searchtb.KeyDown += new KeyEventHandler(searchtb_KeyDown);
                Hashtable viewlist = new Hashtable();
                viewlist.Add("grid", "grid.png");
                viewlist.Add("list", "list.png");
                // The combo box this returns is not kept here.
                ComboBoxUtil.Create_Image_ComboBox("View", viewlist,imgintex, true);
                TextBlock tb = TextBlockUtil.Create_TextBlock_Center_Top("Operating System", "Ahem!, sans-serif", new Thickness(-210, 0, 0, 0));
                comboGrid.Children.Add(tb);
                // Must be set before the inner overload runs, because that overload counts servers
                // by this type and the tiles filter on it.
                ostypecombo = osTypecb.SelectedItem.ToString();
                // isListGridBuilt was just set to false above, so this branch always runs here.
                if (!isListGridBuilt)
                {
                    // The inner overload adds the OS combo to comboGrid and fills listGrid with
                    // the scroll viewer, labels and buttons.
                    Create_System_List_Grid(listGrid);
                }
                // listGrid is added last, so it is drawn over the controls added before it where
                // they overlap.
                comboGrid.Children.Add(listGrid);
                isListGridBuilt = true;
            }
            catch (Exception err)
            {
                // On failure the comboGrid is returned with whatever was added before the
                // exception.
                Util.LogPrint("Create_System_List_Grid::" + err.ToString());
            }
            return comboGrid;
        }

         public static void Create_System_List_Grid(Grid listgrid)
         {
             try
             {
                 isListGridFilled = false;
                 int oscbindex = 0;
                 // Counts matching servers per OS text, plus a total under "All"; e.g. two
                 // "Windows 10" servers and one "Windows Server 2016" give All=3, Windows 10=2 and
                 // Windows Server 2016=1.
                 Hashtable oshash = new Hashtable();
                 ArrayList oslist = new ArrayList();
                 // Ends up holding the last domain key visited, which is the one shown in the
                 // domain label.
                 string domain = string.Empty;
                 foreach (string key in SystemHash.Keys)
                 {
                     domain = key;
                     Hashtable sysos = SystemHash[key] as Hashtable;
                     foreach (string servername in sysos.Keys)
                     {
                         string ostype = sysos[servername].ToString();
                         // A server is counted only if it matches the OS type, has a non-empty OS
                         // other than "unknown" in any letter case, and passes the search. The
                         // OS-name filter is not applied, so the counts cover every entry the OS
                         // combo can offer.
                         if (Util.GetOSType(ostypecombo, ostype) && !string.IsNullOrEmpty(ostype) && !(ostype.Equals("unknown", StringComparison.InvariantCultureIgnoreCase)) && Util.Search_Server(searchstr, servername))
                         {
                             // Hashtable returns null for a missing key, which is how the total
                             // starts at 1.
                             object countall = oshash["All"];
                             if (countall != null)
                             {
                                 int count = Convert.ToInt32(countall);
                                 oshash["All"] = ++count;
                             }
                             else
                             {
                                 oshash.Add("All", 1);
                             }
                             // The first server of an OS adds its key with 1, and each later one
                             // increments it.
                             if (oshash.ContainsKey(ostype))
                             {
                                 object countos = oshash[ostype];
                                 if (countos != null)
                                 {
                                     int count = Convert.ToInt32(countos);
                                     oshash[ostype] = ++count;
                                 }

                             }
                             else
                             {
                                 oshash.Add(ostype, 1);
                             }
                         }
                     }
                     // The flag is cleared after the first domain, so a single discovery line is
                     // logged, giving the running total after that domain.
                     if (RemoteInstall.isstart) {
                         Util.UploadLogPrint(oshash["All"] + " serves discovered from domain " + domain + " on " +  System.IO.File.GetLastWriteTime(RemoteInstall.SystemListFile));
                         RemoteInstall.isstart = false;
                     }
                 }
                 // The counts cover every domain. "All" is taken out of the table after use so that
                 // the loop below lists only the real OS names. If nothing matched, this entry
                 // reads "All()".
                 oslist.Add("All(" + oshash["All"] + ")");
                 oshash.Remove("All");
                 // Hashtable key order is not defined, so the OS entries after "All(...)" can
                 // appear in any order.
                 foreach (string Os in oshash.Keys)
                 {
                     oslist.Add(Os + "(" + oshash[Os] + ")");
                 }
                 // As with osTypecb, the selection carries over by index, so if the filtered list
                 // changes, the same position may now show a different OS.
                 if (oscb != null)
                 {
                     oscbindex = oscb.SelectedIndex;
                 }
                 oscb = ComboBoxUtil.Create_ComboBox_Center_Top("OSLIST", oslist, oscbindex, true, new Thickness(-210, 20, 0, 0));
                 // The OS combo goes into comboGrid, not into the listgrid argument.
                 comboGrid.Children.Add(oscb);
                 // Items are read as ComboBoxItem. oscombo must be set here, before the scroll
                 // viewer is created, because the tiles filter on it.
                 oscombo = (oscb.SelectedItem as ComboBoxItem).Content.ToString();
                 listgrid.Children.Add(Create_System_ScrollViewer());
                 // This label and the discovery log line both take their time from the system list
                 // file's last write time.
                 listgrid.Children.Add(TextBlockUtil.Create_TextBlock_Center_Bottom("Last Discovered " + Util.GetTimeSpan(System.IO.File.GetLastWriteTime(RemoteInstall.SystemListFile)), null, new Thickness(0, 0, 0, 15)));
                 listgrid.Children.Add(ButtonUtil.Button_Create_Left_Bottom("Select All", new Thickness(27.861,0,0, 10)));
                 listgrid.Children.Add(ButtonUtil.Button_Create_Left_Bottom("Clear All", new Thickness(107.861, 0, 0, 10)));
                 // The refresh button is narrowed to the 20-pixel reload icon and drawn borderless
                 // on white.
                 refresh = ButtonUtil.Button_Create_Right_Top("Refresh", new Thickness(0, 0, 0, 10));
                 refresh.Width = 22;
                 StackPanel bp = new StackPanel();
                 {
                     bp.Children.Add(Load_Refresh_logo());
                     refresh.Background = Brushes.White;
                     refresh.BorderThickness = new Thickness(0);
                     refresh.Content = bp;
                     listgrid.Children.Add(refresh);
                 }
                 TextBlock tb2 = TextBlockUtil.Create_TextBlock_Right_Top("", "", new Thickness());
                 listgrid.Children.Add(tb2);
                 TextBlockUtil.Create_TextBlock_Left_Top("Domain Name : " + domain, Constant.FONT, new Thickness(0, 3, 0, 0));
                 TextBlockUtil.Create_TextBlock_Right_Top("Last Updated On : "+System.IO.File.GetLastWriteTime(RemoteInstall.SystemListFile), Constant.FONT, new Thickness(0, 3, 25, 0));
                 // Reached only if every step above succeeded.
                 isListGridFilled = true;
             }
             catch (Exception err)
             {
                 Util.LogPrint("Create_System_List_Grid arg::" + err.ToString());
             }
         }

        /// <summary>
        /// create and return system scrollViewer
        /// </summary>
        /// <returns>ScrollViewer</returns>
         public static ScrollViewer Create_System_ScrollViewer()
         {
             ScrollViewer sv = new ScrollViewer();
             try
             {
                 // NaN width and height let the viewer size to its cell. With horizontal scrolling
                 // disabled, the WrapPanel is held to the viewport width and wraps tiles onto new
                 // rows, so the list scrolls only vertically.
                 sv.HorizontalAlignment = HorizontalAlignment.Stretch;
                 sv.Width = Double.NaN;
                 sv.Height = Double.NaN;
                 sv.VerticalAlignment = VerticalAlignment.Top;
                 sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                 sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                 sv.Padding = new Thickness(0);
                 // The 45-pixel top and bottom margins keep the list clear of the combo row above
                 // and the button row below.
                 sv.Margin = new Thickness(26, 45, -0.333, 45);
                 sv.Content = Create_System_WrapPanel();
                 sv.Background = Brushes.White;
             }
             catch (Exception err)
             {
                 Util.LogPrint("Create_System_ScrollViewer::" + err.ToString());
             }
             return sv;
         }

        /// <summary>
        /// create and return system wrappanel
        /// </summary>
        /// <returns>WrapPanel</returns>
         public static WrapPanel Create_System_WrapPanel()
         {
             WrapPanel wp = new WrapPanel();
             try
             {
                 wp.Margin = new Thickness(10);
                 wp.Orientation = Orientation.Horizontal;
                 // "grid" gives 150x40 tiles, several per row; any other value gives 600x20 rows.
                 if (imgname.Equals("grid"))
                 {
                     Add_System_to_Grid(wp);
                 }
                 else
                 {
                     Add_System_to_List_View(wp);
                 }
             }
             catch (Exception err)
             {
                 Util.LogPrint("Create_System_WrapPanel::" + err.ToString());
             }
             return wp;
         }

        /// <summary>
        /// add system value to grid
        /// </summary>
        /// <param name="wrappanel"></param>
        public static void Add_System_to_Grid(WrapPanel wrappanel)
        {
            try
            {
                // Replaced on each render so it holds only the servers shown now.
                checkboxlist = new Hashtable();
                foreach (var key in SystemHash.Keys)
                {
                    Hashtable sysos = SystemHash[key] as Hashtable;
                    // Within each domain in turn, tiles follow the order of Util.sysSortList
                    // rather than the unordered Hashtable.
                    foreach (string item in Util.sysSortList)
                    {
                        // Every name in sysSortList is looked up in each domain's table; a name
                        // that is missing from a domain is skipped there.
                        if (sysos[item] != null && Util.GetOSType(ostypecombo, sysos[item].ToString()) && Util.GetOSName(oscombo, sysos[item].ToString())  && Util.Search_Server(searchstr, item))
                        {
                            // The ContentControl makes the whole tile clickable: a press greys it
                            // and toggles the checkbox, release or leave turns it white, and hover
                            // tints it.
                            ContentControl cc = new ContentControl();
                            cc.MouseLeftButtonDown += Hit_Change;
                            cc.MouseLeftButtonUp += Hit_Change_LR;
                            cc.MouseEnter += Hit_Change_ON;
                            cc.MouseLeave += Hit_Change_OFF;
                            CheckBox cb = new CheckBox();
                            cb.DataContext = item;
                            // Hashtable.Add throws ArgumentException on a repeated key. If a name
                            // passes the filter in two domains, the loop ends there, the catch
                            // logs it, and no later tiles are added.
                            checkboxlist.Add(item, cb);
                            Border tileBorder = new Border();
                            tileBorder.BorderBrush = Brushes.Transparent;
                            tileBorder.Margin = new Thickness(0, 0, 0, 0);
                            Canvas tileCanvas = new Canvas();
                            tileCanvas.Height = 40;
                            tileCanvas.Width = 150;
                            // Re-ticks servers that were chosen before the rebuild.
                            if (selectedList != null && selectedList.Contains(item))
                            {
                                cb.IsChecked = true;
                            }
                            // The checkbox must stay the canvas's first child, because Hit_Change
                            // finds it as Children[0].
                            tileCanvas.Children.Add(cb);
                            Canvas.SetLeft(cb, 0);
                            TextBlock tbname = TextBlockUtil.Create_TextBlock(item, Constant.FONT);
                            // The name sits at x=20, right of the checkbox, with the OS text below
                            // it at y=20; both are 130 wide to fit the 150-wide tile.
                            Canvas.SetLeft(tbname, 20);
                            tbname.Width = 130;
                            tbname.FontSize = 10;
                            tileCanvas.Children.Add(tbname);
                            TextBlock tbos = TextBlockUtil.Create_TextBlock(sysos[item] + "", null);
                            tbos.Foreground = Brushes.Gray;
                            tbos.Width = 130;
                            tbos.FontSize = 8;
                            Canvas.SetLeft(tbos, 20);
                            Canvas.SetTop(tbos, 20);
                            tileCanvas.Children.Add(tbos);
                            tileBorder.Child = tileCanvas;
                            cc.Content = tileBorder;
                            wrappanel.Children.Add(cc);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Util.LogPrint("Add_System_to_Grid::" + err.ToString());
            }
        }

        /// <summary>
        /// add system value to list
        /// </summary>
        /// <param name="wrappanel"></param>
        public static void Add_System_to_List_View(WrapPanel wrappanel)
        {
            try
            {
                // Same filter, order, duplicate and selection rules as Add_System_to_Grid; only
                // the layout differs.
                checkboxlist = new Hashtable();
                foreach (var key in SystemHash.Keys)
                {
                    Hashtable sysos = SystemHash[key] as Hashtable;
                    foreach (string item in Util.sysSortList)
                    {
                        if (sysos[item] != null && Util.GetOSType(ostypecombo, sysos[item].ToString()) && Util.GetOSName(oscombo, sysos[item].ToString()) && Util.Search_Server(searchstr, item))
                        {
                            ContentControl cc = new ContentControl();
                            cc.MouseLeftButtonDown += Hit_Change;
                            cc.MouseLeftButtonUp += Hit_Change_LR;
                            cc.MouseEnter += Hit_Change_ON;
                            cc.MouseLeave += Hit_Change_OFF;
                            CheckBox cb = new CheckBox();
                            checkboxlist.Add(item, cb);
                            cb.DataContext = item;
                            Border tileBorder = new Border();
                            tileBorder.Margin = new Thickness(0, 0, 0, 0);
                            tileBorder.Background = Brushes.White;
                            tileBorder.BorderBrush = Brushes.Transparent;
                            Canvas tileCanvas = new Canvas();
                            // Each row is 600x20: checkbox at x=0, name at x=40 and OS at x=280,
                            // all 3 pixels down.
                            tileCanvas.Height = 20;
                            tileCanvas.Width = 600;
                            if (selectedList != null && selectedList.Contains(item))
                            {
                                cb.IsChecked = true;
                            }
                            Canvas.SetTop(cb, 3);
                            // The checkbox is the first child here too, as Hit_Change requires.
                            tileCanvas.Children.Add(cb);
                            TextBlock tbname = TextBlockUtil.Create_TextBlock(item, Constant.FONT);
                            Canvas.SetLeft(tbname, 40);
                            Canvas.SetTop(tbname, 3);
                            tbname.FontSize = 10;
                            tbname.Width = 200;
                            tileCanvas.Children.Add(tbname);
                            TextBlock tbos = TextBlockUtil.Create_TextBlock(sysos[item] + "", null);
                            tbos.Foreground = Brushes.Gray;
                            tbos.FontSize = 10;
                            tbos.Width = 200;
                            Canvas.SetLeft(tbos, 280);
                            Canvas.SetTop(tbos, 3);
                            tileCanvas.Children.Add(tbos);
                            tileBorder.Child = tileCanvas;
                            cc.Content = tileBorder;
                            wrappanel.Children.Add(cc);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Util.LogPrint("Add_System_to_Grid::" + err.ToString());
            }
        }

        /// <summary>
        /// change background of grid/list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Hit_Change(object sender, MouseButtonEventArgs e)
        {
            // Relies on the tile shape built by both Add_System methods: ContentControl, then
            // Border, then Canvas, with the CheckBox first.
            ContentControl cc = sender as ContentControl;
            Border tileBorder = cc.Content as Border;
            Canvas tileCanvas = tileBorder.Child as Canvas;
            // Light grey while the button is held; Hit_Change_LR resets it on release.
            tileBorder.Background = new SolidColorBrush(Color.FromArgb(255, 232, 231, 231));
            CheckBox cb = tileCanvas.Children[0] as CheckBox;

            // A null, indeterminate state falls to the else branch and becomes ticked.
            if (cb.IsChecked == true && cb.IsChecked != null)
            {
                cb.IsChecked = false;
                // selectedList and the checkbox flip together, keeping the list in step with the
                // tiles; ArrayList.Remove drops only the first matching name.
                selectedList.Remove(cb.DataContext);
                // Logs the whole selection as JSON after each change.
                Util.LogPrint("selectedList :: Remove ::" + JSONFormatter.Instance.ToJSON(selectedList));
            }
            else
            {
                cb.IsChecked = true;
                selectedList.Add(cb.DataContext);
                Util.LogPrint("selectedList :: add ::" + JSONFormatter.Instance.ToJSON(selectedList));
            }
        }

        public static void Hit_Change_LR(object sender, MouseButtonEventArgs e)
        {
            // Release restores the white background that replaces the grey set on press.
            ContentControl cc = sender as ContentControl;
            Border tileBorder = cc.Content as Border;
            tileBorder.Background = Brushes.White;
        }

        public static void Hit_Change_ON(object sender, MouseEventArgs e)
        {
            // Hover tint, replaced by white when the pointer leaves.
            ContentControl cc = sender as ContentControl;
            Border tileBorder = cc.Content as Border;
            tileBorder.Background = new SolidColorBrush(Color.FromArgb(255, 240, 240, 250));
        }

        public static void Hit_Change_OFF(object sender, MouseEventArgs e)
        {
            ContentControl cc = sender as ContentControl;
            Border tileBorder = cc.Content as Border;
            tileBorder.Background = Brushes.White;
        }

        /// <summary>
        /// loading window os logo
        /// </summary>
        /// <returns>Image</returns>
        public static System.Windows.Controls.Image Load_Win_logo()
        {
            // If loading the source throws, the catch logs it and an Image with no source or size
            // is returned.
            Image logo = new Image();
            try
            {
                logo.Source = Util.LoadWindowsLogo();
                logo.Width = 20;
                logo.Height = 20;
                logo.VerticalAlignment = VerticalAlignment.Top;
                logo.HorizontalAlignment = HorizontalAlignment.Left;
            }
            catch (Exception err)
            {
                Util.LogPrint("Load_Win_logo::" + err.ToString());
            }
            return logo;
        }

        /// <summary>
        /// Like Load_Win_logo, but it loads reload.png and aligns the image bottom-centre for the
        /// refresh button.
        /// </summary>
        private static System.Windows.Controls.Image Load_Refresh_logo()
        {
            Image logo = new Image();
            try
            {
                logo.Source = Util.LoadImage("reload.png");
                logo.Width = 20;
                logo.Height = 20;
                logo.VerticalAlignment = VerticalAlignment.Bottom;
                logo.HorizontalAlignment = HorizontalAlignment.Center;
            }
            catch (Exception err)
            {
                Util.LogPrint("Load_Win_logo::" + err.ToString());
            }
            return logo;
        }

        /// <summary>
        /// loading image
        /// </summary>
        /// <param name="path"></param>
        /// <returns>Image</returns>
       public static System.Windows.Controls.Image Load_Image(string path)
        {
            // The path goes as is to Util.LoadImage; the image is 20x20 and centred.
            Image logo = new Image();
            try
            {
                logo.Source = Util.LoadImage(path);
                logo.Width = 20;
                logo.Height = 20;
                logo.VerticalAlignment = VerticalAlignment.Center;
                logo.HorizontalAlignment = HorizontalAlignment.Center;
            }
            catch (Exception err)
            {
                Util.LogPrint("Load_Win_logo::" + err.ToString());
            }
            return logo;
        }


        /// <summary>
        /// credential page 
        /// </summary>
        /// <param name="gd"></param>
        public static void CredentialPage(Grid gd)
        {
            // Added to the top margin of the selected-server label and list when the download
            // checkbox is shown, moving them 25 pixels down, e.g. 170 to 195 and 205 to 230.
            int downloadOffset = 0;
            try
            {
                isdirChange = false;

                proxycb = new CheckBox();
                proxycb.Name = "Enable_Proxy";
                proxycb.Content = "Enable Agent Proxy For Selected Servers";
                proxycb.HorizontalAlignment = HorizontalAlignment.Left;
                proxycb.VerticalAlignment = VerticalAlignment.Top;
                proxycb.Margin = new Thickness(26, 65, -0.333, 45);
                // Every option box here sends both events to CkeckBox_Click, which dispatches on
                // Name, so these Name strings must match the ones it tests.
                proxycb.Checked += CkeckBox_Click;
                proxycb.Unchecked += CkeckBox_Click;
                gd.Children.Add(proxycb);

                WrapPanel checkboxPanel = new WrapPanel();
                checkboxPanel.Margin = new Thickness(26, 90, -0.333, 45);
                checkboxPanel.Orientation = Orientation.Horizontal;
                checkboxPanel.HorizontalAlignment = HorizontalAlignment.Left;
                checkboxPanel.VerticalAlignment = VerticalAlignment.Top;

                //CheckboxPanel
                itcb = new CheckBox();
                itcb.Name = "it";
                itcb.Content = "Enable IT Automation";
                // Handlers are attached before IsChecked is set to true, so the Checked event runs
                // CkeckBox_Click and sets isIT; in the reverse order the flag would keep its old
                // value.
                itcb.Checked += CkeckBox_Click;
                itcb.Unchecked += CkeckBox_Click;
                itcb.IsChecked = true;
                itcb.Margin = new Thickness(0, 0, 10, 10);
                checkboxPanel.Children.Add(itcb);
               
                macb = new CheckBox();
                macb.Name = "management_action";
                macb.Content = "Enable Management Action";
                macb.Checked += CkeckBox_Click;
                macb.Unchecked += CkeckBox_Click;
                // As with itcb, ticking after subscribing is what sets isMA, and likewise
                // isServer, isApps and isPlugin below.
                macb.IsChecked = true;
                macb.Margin = new Thickness(0, 0, 10, 10);
                checkboxPanel.Children.Add(macb);

                servercb = new CheckBox();
                servercb.Name = "server";
                servercb.Content = "Enable Server Monitor";
                servercb.Checked += CkeckBox_Click;
                servercb.Unchecked += CkeckBox_Click;
                servercb.IsChecked = true;
                servercb.Margin = new Thickness(0, 0, 10, 10);
                checkboxPanel.Children.Add(servercb);

                appscb = new CheckBox();
                appscb.Name = "apps";
                appscb.Content = "Enable Application Monitor";
                appscb.Checked += CkeckBox_Click;
                appscb.Unchecked += CkeckBox_Click;
                appscb.IsChecked = true;
                appscb.Margin = new Thickness(0, 0, 10, 10);
                checkboxPanel.Children.Add(appscb);
                
                 plugincb = new CheckBox();
                 plugincb.Name = "Plugins";
                 plugincb.Content = "Enable Plugin Monitoring";
                 plugincb.Checked += CkeckBox_Click;
                 plugincb.Unchecked += CkeckBox_Click;
                 plugincb.IsChecked = true;
                 plugincb.Margin = new Thickness(0, 0, 10, 10);
                 checkboxPanel.Children.Add(plugincb);

                 apmcb = new CheckBox();
                 apmcb.Name = "apm";
                 apmcb.Content = "Install APM Insight Monitor";
                 apmcb.Checked += CkeckBox_Click;
                 apmcb.Unchecked += CkeckBox_Click;
                 // APM is pre-ticked only when fsAgent is "3". Unchecked does not fire on the new,
                 // already unchecked box, so isAPM is cleared with it.
                 if (RemoteInstall.fsAgent == "3"){
                     // With the handler already attached, this tick sets isAPM through
                     // CkeckBox_Click.
                     apmcb.IsChecked = true;
                 }
                 else
                 {
                     apmcb.IsChecked = false;
                     isAPM = false;
                 }
                 apmcb.Margin = new Thickness(0, 0, 10, 10);
                 checkboxPanel.Children.Add(apmcb);

                // CheckboxPanel End

                gd.Children.Add(checkboxPanel);

                // Negative left margins pull centre-aligned labels left of centre, so the user
                // name and password pairs line up in one row near y=30.
                TextBlock userNameLabel = TextBlockUtil.Create_TextBlock_Center_Top("AD user name", Constant.FONT, new Thickness(-450, 30 , -0.333, 45));
                gd.Children.Add(userNameLabel);
                Run red1 = new Run("*");
                red1.FontSize = 10;
                red1.Foreground = Brushes.Red;
                userNameLabel.Inlines.Add(red1);
                Run r1 = new Run(" : ");
                userNameLabel.Inlines.Add(r1);

                usernametb = new TextBox();
                usernametb.Width = 150;
                usernametb.Height = 20;
                usernametb.HorizontalAlignment = HorizontalAlignment.Center;
                usernametb.VerticalAlignment = VerticalAlignment.Top;
                usernametb.Margin = new Thickness(-205, 28, -0.333, 45);
                gd.Children.Add(usernametb);
                TextBlock passwordLabel = TextBlockUtil.Create_TextBlock_Center_Top("Password : ", Constant.FONT, new Thickness(25, 30, -0.333, 45));
                gd.Children.Add(passwordLabel);

                passwordpb = new PasswordBox();
                passwordpb.Width = 150;
                passwordpb.Height = 20;
                passwordpb.HorizontalAlignment = HorizontalAlignment.Center;
                passwordpb.VerticalAlignment = VerticalAlignment.Top;
                passwordpb.Margin = new Thickness(240, 28, -0.333, 45);
                gd.Children.Add(passwordpb);

                TextBlock credentialsNote = TextBlockUtil.Create_TextBlock_Center_Top("* Use Active Directory Administrative Credentials", Constant.FONT, new Thickness(-320, 50, -0.333, 45));
                credentialsNote.Foreground = Brushes.Red;
                credentialsNote.FontSize = 10;
                gd.Children.Add(credentialsNote);

                // Local agent MSI path: install dir, then bulk-install dir, then the default MSI
                // name, or the old MSI name when fsAgent is "1".
                string msipath = RemoteInstall.agentInstallDir + RemoteInstall.BulkInstallDir + "\\" + RemoteInstall.DEFAULT_AGENT_MSI;
                if(RemoteInstall.fsAgent == "1")
                {
                    msipath = RemoteInstall.agentInstallDir + RemoteInstall.BulkInstallDir + "\\" + RemoteInstall.DEFAULT_AGENT_MSI_OLD;
                }
                // The choice is offered only when the local MSI exists and
                // Util.IsSignatureVerified accepts it; otherwise no checkbox is shown and the
                // download is forced on.
                if (File.Exists(msipath) && Util.IsSignatureVerified(msipath))
                {
                    downlaodCb = new CheckBox();
                    downlaodCb.Height = 20;
                    downlaodCb.HorizontalAlignment = HorizontalAlignment.Left;
                    downlaodCb.VerticalAlignment = VerticalAlignment.Top;
                    downlaodCb.Margin = new Thickness(26, 140, -0.333, 45);
                    downlaodCb.Content = "Download Latest  Windows Agent";
                    gd.Children.Add(downlaodCb);
                    // The new box is unticked, so a download forced on an earlier visit is cleared.
                    isMSIDownload = false;
                    downloadOffset = 25;
                    downlaodCb.Checked += downlaodCb_Checked;
                    downlaodCb.Unchecked += downlaodCb_Unchecked;
                }
                else
                {
                    isMSIDownload = true;
                }

                // The count covers all of selectedList, while the list below shows only names
                // found in some domain table.
                TextBlock selectedServersLabel = TextBlockUtil.Create_TextBlock_Left_Top("Selected Servers(" + selectedList.Count + ")", Constant.FONT, new Thickness(26,170 + downloadOffset, -0.333, 45));
                selectedServersLabel.FontWeight = FontWeights.Bold;
                gd.Children.Add(selectedServersLabel);
                ScrollViewer sv = new ScrollViewer();
                sv.Margin = new Thickness(26, 205 + downloadOffset, -0.333, 45);
                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                StackPanel stkpn = new StackPanel();
                // Each selected server is listed under the domain whose table holds it.
                foreach (var key in SystemHash.Keys)
                {
                    Hashtable sysos = SystemHash[key] as Hashtable;
                    // A name held by two domain tables is listed twice, and one held by none is
                    // left out.
                    foreach (string item in selectedList)
                    {
                        if (sysos[item] == null)
                            continue;
                        DockPanel stkpn1 = new DockPanel();
                        TextBlock tbName = TextBlockUtil.Create_TextBlock_Left_Top(item, null, new Thickness(0, 0, 0, 0));
                        TextBlock tbos = TextBlockUtil.Create_TextBlock_Right_Top(sysos[item].ToString(),null, new Thickness(0,0,30,0));
                        stkpn1.Children.Add(tbName);
                        stkpn1.Children.Add(tbos);
                        stkpn.Children.Add(stkpn1);
                    }
                }
                sv.Content = stkpn;
                gd.Children.Add(sv);

                // Back sits 80 pixels further left than the Next position used on the main grid.
                Button backButton = ButtonUtil.Button_Create_Right_Bottom("Back", new Thickness(0, 0, 202.333, 9.667));
                gd.Children.Add(backButton);
            }
            catch (Exception err)
            {
                // On failure the grid keeps whatever was added before the exception.
                Util.LogPrint("CredentialPage::" + err.ToString());
            }
        }

        public static void RemoveText(object sender, EventArgs e)
        {
            // sender must be a TextBox; the text of whichever box raised the event is cleared.
            TextBox txt = sender as TextBox;
            txt.Text = "";
        }

        /// <summary>
        /// checkbox 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rt"></param>
        public static void  CkeckBox_Click(object sender, RoutedEventArgs rt)
        {
            // Dispatches on the box's Name, compared case-sensitively against the names set in
            // CredentialPage.
            CheckBox cb = sender as CheckBox;
            // Any state other than true, including an indeterminate null, is handled as unchecked.
            if (cb.IsChecked == true && cb.IsChecked != null)
            {
                Util.LogPrint("CkeckBox_Click " + cb.Name);
                if (cb.Name == "Enable_Proxy")
                {
                    // The main grid stays disabled while the proxy window is open and is enabled
                    // again when the box is unticked.
                    mainGrid.IsEnabled = false;
                    proxywin = new ProxyWindow();
                    proxywin.Show();
                }
                else if (cb.Name == "change_dir")
                {
                    // Shows the directory path box and marks the directory as changed; the else
                    // branch hides it and clears the mark.
                    dirpath.Visibility = System.Windows.Visibility.Visible;
                    isdirChange = true;
                }
                else if(cb.Name == "it")
                { 
                    isIT = true;
                }
                else if (cb.Name == "Plugins")
                {
                    isPlugin = true;
                }
                else if (cb.Name == "management_action")
                {
                    isMA = true;
                }
                else if (cb.Name == "server")
                {
                    isServer = true;
                }
                else if (cb.Name == "apps")
                {
                    isApps = true;
                }
                else if (cb.Name == "apm")
                {
                    isAPM = true;
                }
                                
            }
            else
            {
                if (cb.Name == "Enable_Proxy")
                {
                    // proxywin is null until the proxy box has been ticked once.
                    if (proxywin != null)
                    {
                        proxywin.Close();
                    }
                    mainGrid.IsEnabled = true;
                }
                else if (cb.Name == "change_dir")
                {
                    dirpath.Visibility = System.Windows.Visibility.Hidden;
                    isdirChange = false;
                }
                else if(cb.Name == "it")
                { 
                    isIT = false;
                }
                else if (cb.Name == "Plugins")
                {
                    isPlugin = false;
                }
                else if (cb.Name == "management_action")
                {
                    isMA = false;
                }
                else if (cb.Name == "server")
                {
                    isServer = false;
                }
                else if (cb.Name == "apps")
                {
                    isApps = false;
                }
                else if (cb.Name == "apm")
                {
                    isAPM = false;
                }
            }
        }

        /// <summary>
        /// check key_down action of searchtb
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void searchtb_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter runs the search; other keys reach the box as normal typing.
            if (e.Key == Key.Return)
            {
                ButtonUtil.Search_Click();
            }
        }

        /// <summary>
        /// downloadcb_checked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void downlaodCb_Checked(object sender, RoutedEventArgs e)
        {
            // This box exists only when CredentialPage found a verified local MSI; ticking it asks
            // for a fresh download anyway.
            isMSIDownload = true;
        }

        /// <summary>
        /// downloadcb_unchecked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void downlaodCb_Unchecked(object sender, RoutedEventArgs e)
        {
            isMSIDownload = false;
        }
    }
}
