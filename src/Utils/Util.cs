/*
 * Static helpers shared by the bulk installer. They read the JSON system list into sorted host
 * names, filter hosts by OS and search text, write log files, and turn remote exit codes into
 * messages. The remote install path expects an MSI named by RemoteInstall on the target's ADMIN$
 * share, where CopyFileToRemoteMachine can place a local file. InstallAgentinRemoteMachine then
 * calls Win32_Product.Install over WMI. Lines appended by UploadLogPrint are later posted by
 * SendBulkInstallResult, which deletes the file after a successful upload. IsSignatureVerified
 * checks a file's signer name, certificate chain and Authenticode hash.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media.Imaging;

namespace GarmeRo.Utils
{
    class Util
    {
        /// <summary>
        /// Set by LogPrint when a write fails. From then on, both LogPrint and UploadLogPrint write
        /// nothing for the rest of the process, so the access popup appears once.
        /// </summary>
        public static bool exception = false;
        /// <summary>
        /// Shared by both log methods so appends from different threads do not interleave within
        /// one file.
        /// </summary>
        static object logLock = new object();
        /// <summary>
        /// Host names from every domain in the system list except this machine, sorted;
        /// CreateHashTable replaces it with a fresh list on each successful parse.
        /// </summary>
        public static ArrayList sysSortList;
        /// <summary>
        /// Filled by GetInstalledSystemLsit; an empty list when Installed.txt is absent.
        /// </summary>
        public static ArrayList sysInstalledList;
        /// <summary>
        /// Overwritten for each domain key visited, so after CreateHashTable it holds the last key
        /// the enumeration reached.
        /// </summary>
        public static string domainName = string.Empty;

        /// <summary>
        /// Returns the parsed system list: top-level keys map to inner tables keyed by host name.
        /// This machine is removed from each inner table. If reading or parsing throws, it returns
        /// null and leaves sysSortList unchanged.
        /// </summary>
        public static Hashtable CreateHashTable()
        {
            LogPrint("CreateHashTable");
            Hashtable hashTable = null;
            string machineName = Environment.MachineName;
            
            try
            {
                hashTable = JSONAdaptor.JSONFormatter.Instance.ToObject(File.ReadAllText(RemoteInstall.SystemListFile)) as Hashtable;
                sysSortList = new ArrayList();
               // Each key is treated as a domain; its value must be a Hashtable, or the next steps
               // throw and the partial result is returned.
               foreach (String key in hashTable.Keys)
                {
                    LogPrint(key);
                    domainName = key;
                    Hashtable servertable = hashTable[key] as Hashtable;
                    // Removing the entry mutates the returned table, so callers also never see the
                    // local machine.
                    if (servertable.ContainsKey(machineName))
                    {
                        servertable.Remove(machineName);
                    }
                    sysSortList.AddRange(servertable.Keys);
                    // Sorting the whole list after each domain leaves it sorted across all
                    // domains: hosts "b" from one domain and "a" from the next end as a, b.
                    sysSortList.Sort();
                }
            }
            catch (Exception e)
            {
                LogPrint("CreateHashTable::" + e.ToString());
            }
            return hashTable;

        }

        /// <summary>
        /// Loads win.png from the assembly's Image resource folder through a pack URI. On failure
        /// the error is logged and the image object is still returned.
        /// </summary>
        public static BitmapImage LoadWindowsLogo()
        {
            BitmapImage windowsImage = new BitmapImage();
            try
            {
                windowsImage.BeginInit();
                windowsImage.UriSource = new Uri("pack://application:,,,/GarmeRo;component/Image/win.png");
                windowsImage.EndInit();
            }
            catch (Exception e)
            {
                LogPrint("LoadWindowsLogo::"+e.ToString());
            }
            return windowsImage;
        }

        /// <summary>
        /// Same as LoadWindowsLogo, but image is a file name or relative path under the Image
        /// resource folder, such as "win.png".
        /// </summary>
        public static BitmapImage LoadImage(string image)
        {
            BitmapImage windowsImage = new BitmapImage();
            try
            {
                windowsImage.BeginInit();
                windowsImage.UriSource = new Uri("pack://application:,,,/GarmeRo;component/Image/"+image);
                windowsImage.EndInit();
            }
            catch (Exception e)
            {
                LogPrint("LoadWindowsLogo::" + e.ToString());
            }
            return windowsImage;
        }

        /// <summary>
        /// Checks whether an OS description checkos belongs to the family selected by ostype. A
        /// null argument throws inside the try and yields false, as does an unrecognised ostype.
        /// </summary>
        public static bool GetOSType(string ostype, string checkos)
        {
            bool ret = false;
            try
            {
                // "All" anywhere in ostype accepts any non-empty checkos.
                if(ostype.Contains("All"))
                {
                    ret = !string.IsNullOrEmpty(checkos);
                }
                else if (ostype.EndsWith("Windows"))
                {
                   
                    // Servers match this branch too: "Windows Server 2019" contains "Windows".
                    // "Windows Server" does not end with "Windows", so it reaches the next branch
                    // instead of this one.
                    ret = checkos.Contains("windows") || checkos.Contains("Windows");
                }
                else if (ostype.EndsWith("Windows Server"))
                {
                    ret =  checkos.Contains("windows server") || checkos.Contains("Windows Server");
                }
                else if (ostype.EndsWith("Linux"))
                {
                    ret = checkos.Contains("ubuntu") || checkos.Contains("Ubuntu") || checkos.Contains("CentOS");
                }
                else if (ostype.EndsWith("OS X"))
                {
                    ret = checkos.Contains("mac") || checkos.Contains("Mac"); 
                }
            }
            catch(Exception e)
            {
                LogPrint("GetOSType::"+e.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Compares an OS name with checkos ignoring case, after trimming trailing version digits.
        /// "All" in osname accepts any non-empty checkos.
        /// </summary>
        public static bool GetOSName(string osname, string checkos)
        {
            bool ret = false;
            try
            {
                if (osname.Contains("All"))
                    ret = !string.IsNullOrEmpty(checkos);
                else
                {
                    // Removes a trailing run of digits and parentheses. "CentOS(7)" becomes
                    // "CentOS", but "Windows 10" becomes "Windows " with the space kept, which
                    // then fails to equal "Windows".
                    osname = Regex.Replace(osname, @"[\(0-9\)]+$", string.Empty);
                    ret = osname.Equals(checkos, StringComparison.InvariantCultureIgnoreCase);
                }
            }
            catch (Exception e)
            {
                LogPrint("GetOSName::" + e.ToString());
            }
            return ret;
        }

        /// <summary>
        /// An empty or null searchstr matches every entry. Otherwise the result is a
        /// case-insensitive substring test: "web" matches "WEB-01", and a null or empty user never
        /// matches.
        /// </summary>
        public static bool Search_Server(string searchstr, string user)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(searchstr))
            {
                try
                {
                    if (!string.IsNullOrEmpty(user) && user.IndexOf(searchstr, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogPrint("GetOSName::" + e.ToString());
                }
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Appends the timestamp, three spaces, the message and a blank line to the BulkInstall
        /// log. Nothing is written while agentInstallDir is null. agentInstallDir is joined without
        /// a separator, so it must end with a backslash.
        /// </summary>
        public static void LogPrint(object msg)
        {
            if (!exception)
                try
                {
                    // The null check and the append both run under the lock.
                    lock (logLock)
                        if (RemoteInstall.agentInstallDir != null)
                        File.AppendAllText(RemoteInstall.agentInstallDir + "monitoring\\logs\\BulkInstall.log", DateTime.Now + "   " + msg + "\n\n");
                }
                catch
                {
                    exception = true;
                    ButtonUtil.Create_Popup("Does not have sufficient access privilege",Constant.FONT);
                }
        }

        /// <summary>
        /// Writes to the results file later uploaded by SendBulkInstallResult. Unlike LogPrint, it
        /// catches nothing, so IO errors reach the caller. A null agentInstallDir concatenates as
        /// empty and yields a path relative to the working directory.
        /// </summary>
        public static void UploadLogPrint(object msg)
        {
            if (!exception)
                lock (logLock)
                    File.AppendAllText(RemoteInstall.agentInstallDir + "monitoring\\bin\\BulkInstallForm\\bulkinstall.txt", DateTime.Now + "   " + msg + "\n");
        }

        /// <summary>
        /// Joins the messages of the exception chain from outermost to innermost, each preceded by
        /// a newline: outer "A" with inner "B" gives "\nA\nB". A null exception gives "".
        /// </summary>
        public static string GetAllErrorMsg(Exception ex)
        {
            string message="";
            while (ex != null)
            {
                message = message + "\n" + ex.Message;
                ex = ex.InnerException;
            }
            return message;
        }

        /// <summary>
        /// Invalid Base64 throws FormatException; the decoded bytes are read as UTF-8.
        /// </summary>
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        /// <summary>
        /// Inverse of Base64Decode for any string; the round trip returns the original text.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Loads previously installed hosts from a JSON array file. If the content is not an array,
        /// sysInstalledList becomes null.
        /// </summary>
        public static void GetInstalledSystemLsit()
        {
            // A relative name, so the file is resolved against the process working directory.
            string curPath = "Installed.txt";
            if (!File.Exists(curPath))
            {
                sysInstalledList=new ArrayList();
                return;
            }

            string content = File.ReadAllText(curPath);
            sysInstalledList = JSONAdaptor.JSONFormatter.Instance.ToObject(content) as ArrayList;
        }

        /// <summary>
        /// Describes how long ago time was, truncating toward zero. 45 seconds gives "0 minutes
        /// ago", 90 minutes "1 hours ago", and 30 hours "1 Days ago". A time in the future gives
        /// negative minutes.
        /// </summary>
        public static string GetTimeSpan(DateTime time)
        {
            string logUploadTime = string.Empty;
            TimeSpan uploadedTime = DateTime.Now.Subtract(time);
            if (uploadedTime.TotalHours < 1)
            {
                logUploadTime =(int)uploadedTime.TotalMinutes + " minutes ago";
            }
            else if (uploadedTime.TotalDays < 1)
            {
                logUploadTime = (int)uploadedTime.TotalHours + " hours ago";
            }
            else if (uploadedTime.TotalDays >= 1)
            {
                logUploadTime = (int)uploadedTime.TotalDays + " Days ago";
                
            }
            return logUploadTime;
        }

        /// <summary>
        /// Queries WMI for the command line of one process. The result starts with a space and has
        /// a space after each value, so a process not found returns " ".
        /// </summary>
        private static string GetCommandLine(int processid)
        {
            StringBuilder commandline = new StringBuilder();
            commandline.Append(" ");
            using (var searcher = new ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + processid))
            using (var results = searcher.Get())
            {
                foreach (ManagementObject process in results)
                {
                    commandline.Append(process["CommandLine"]);
                    commandline.Append(" ");
                }
            }
            return commandline.ToString();
        }

        /// <summary>
        /// Kills msiexec processes whose command line contains RemoteInstall.ServiceName. The try
        /// encloses the whole loop, so the first failure, such as access denied, skips the
        /// remaining processes.
        /// </summary>
        public static void CloseInstaller()
        {
            try
            {
                Process[] proList = Process.GetProcessesByName("msiexec");
                foreach(Process p in proList)
                {
                    if(GetCommandLine(p.Id).Contains(RemoteInstall.ServiceName))
                    {
                        p.Kill();
                    }
                }
            }
            catch(Exception e)
            {
                LogPrint("CloseInstaller::" + e.ToString());
            }
        }

        /// <summary>
        /// Returns the domain this computer is joined to, or two spaces if its name is empty. It
        /// returns null when the lookup throws, as Domain.GetComputerDomain does on a machine not
        /// joined to a domain.
        /// </summary>
        public static string Get_ActiveDirctory_Doamin()
        {
            string ret = null;
            try
            {
                ret = Domain.GetComputerDomain().ToString();
                if (string.IsNullOrEmpty(ret))
                {
                    ret = "  ";
                }
            }
            catch (Exception e)
            {
                LogPrint("Check_ActiveDirctory::" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Extracts the decimal exit code from remote command output, or -1 when there is none or
        /// parsing fails.
        /// </summary>
        public static int Get_ErrorCode(string output)
        {
            int result = -1;
            try
            {
                if (!string.IsNullOrEmpty(output))
                {
                    // Example: "Remote command returned 1603(0x643)" matches, since 0x643 is 1603
                    // in hex.
                    Match match = Regex.Match(output, @"Remote command returned [0-9]+\(0x[0-9A-Fa-f]+\)");
                    if (match.Success && match!=null)
                    {
                       // The first digit run in the matched text is the decimal code, "1603" in
                       // the example; an overflowing number throws and is caught, leaving -1.
                       Match match1 = Regex.Match(match.Value, @"[0-9]+");
                        result = int.Parse(match1.Value);
                    }
                }
            }
            catch (Exception e)
            {
                LogPrint("Get_ErrorCode::" + e.Message);
            }
            LogPrint("Get_ErrorCode : " + result);
            return result;
        }

        /// <summary>
        /// Turns a Win32 error code into system message text; -1 gives an empty string.
        /// </summary>
        public static string Get_ErrorMessage(int errorCode)
        {
            string result = "";
            try
            {
                if (errorCode != -1)
                {
                    // Formats as message text followed by "( Error Code : 1603)" for code 1603.
                    result = new System.ComponentModel.Win32Exception(errorCode).Message;
                    result = result+"( Error Code : "+errorCode+")";
                }
            }
            catch (Exception e)
            {
                LogPrint("Get_ErrorMessage::" + e.Message);
            }
            LogPrint("Get_ErrorMessage : " + result);
            return result;
        }

        /// <summary>
        /// Combines the two steps, so output without the "Remote command returned" pattern yields
        /// "".
        /// </summary>
        public static string Get_ErrorMessage(string output)
        {
            string ret = "";
            
            try
            {
                ret = Get_ErrorMessage(Get_ErrorCode(output));
            }
            catch (Exception e)
            {
                LogPrint("Get_ErrorMessage::" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Chooses the data center from the API key prefix: "eu_abc" gives "eu", and any other key
        /// gives "com". A null apikey throws.
        /// </summary>
        public static string GetDataCenter()
        {
            if (RemoteInstall.apikey.StartsWith("eu_"))
                return "eu";
            return "com";
        }

        /// <summary>
        /// Posts the accumulated results file to the server and deletes it afterwards. Any failure
        /// is logged and the file is kept.
        /// </summary>
        public static void SendBulkInstallResult()
        {
            try
            {
                if (RemoteInstall.ServerProtocal.Equals("https",StringComparison.InvariantCultureIgnoreCase))
                {
                    // Assigning ServicePointManager.SecurityProtocol sets TLS 1.2 for the whole
                    // process, not only for this request.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
                string url = RemoteInstall.ServerProtocal + "://" + RemoteInstall.ServerName + ":" + RemoteInstall.ServerPort 
                    + "/plus/RemoteInstallerUsingSSH?custID=" + RemoteInstall.apikey + "&os=Windows " + Environment.OSVersion.Version;
                using (WebClient wc = new WebClient())
                {
                    // UploadData sends the raw file bytes as the body of a POST.
                    wc.UploadData(new Uri(url), File.ReadAllBytes(RemoteInstall.agentInstallDir + "monitoring\\bin\\BulkInstallForm\\bulkinstall.txt"));
                }
                // Reached only when the upload did not throw, so results that failed to send
                // remain for the next attempt.
                File.Delete(RemoteInstall.agentInstallDir + "monitoring\\bin\\BulkInstallForm\\bulkinstall.txt");
            }
            catch (Exception e)
            {
                LogPrint("SendBulkInstallResult:: "+e.Message);
            }

        }

        /// <summary>
        /// Returns the Caption of the first Win32_OperatingSystem instance, or an empty string when
        /// WMI returns none.
        /// </summary>
        public static string GetOSFriendlyName()
        {
            string result = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
            using (ManagementObjectCollection results = searcher.Get())
            {
                foreach (ManagementObject os in results)
                {
                   result = os["Caption"].ToString();
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies a local file to the target's ADMIN$ share, keeping its file name and overwriting
        /// an existing copy. Returns null on success or the exception message on failure.
        /// </summary>
        public static string CopyFileToRemoteMachine(string serverName, string domainName, string username, string password, string localfilepath)
        {
            string result = null;
            try
            {
                // Example: server "host1" and "C:\a\agent.msi" give "\\host1\ADMIN$\agent.msi".
                string remotePath = string.Format("\\\\{0}\\ADMIN$\\{1}", serverName, Path.GetFileName(localfilepath));
                using (new RemoteComputerLogon(serverName, domainName, username, password))
                {
                    File.Copy(localfilepath, remotePath, true);
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Builds the ADMIN$ path of the agent MSI for this server, then delegates to the overload
        /// below.
        /// </summary>
        public static string InstallAgentinRemoteMachine(string serverName, string domainname, string username, string password, string arguments)
        {
            // RemoteInstall.fsAgent equal to "1" selects DEFAULT_AGENT_MSI_OLD instead.
            string remoteMSIpath = string.Format(@"\\{0}\ADMIN$\" + RemoteInstall.DEFAULT_AGENT_MSI, serverName);
            if (RemoteInstall.fsAgent == "1")
                remoteMSIpath = string.Format(@"\\{0}\ADMIN$\" + RemoteInstall.DEFAULT_AGENT_MSI_OLD, serverName);

            return InstallAgentinRemoteMachine(serverName, domainname, username, password, arguments, remoteMSIpath);
        }

        /// <summary>
        /// Installs the MSI at remoteMSIpath on serverName through WMI Win32_Product. Returns an
        /// empty string when Install reports 0, a message when the product is already present or
        /// the code is nonzero, and the exception message when any step throws.
        /// </summary>
        public static string InstallAgentinRemoteMachine(string serverName, string domainname, string username, string password, string arguments, string remoteMSIpath)
        {
            string result = string.Empty;
            ManagementClass productClass = null;
            try
            {
                    ConnectionOptions connectionOptions = new ConnectionOptions();
                    // A name that already contains a backslash is used as is. Otherwise "admin"
                    // with domain "corp" becomes "corp\admin", and a null domain leaves "admin".
                    if (username.Contains(@"\"))
                    {
                        connectionOptions.Username = username;
                    }
                    else if (domainname != null)
                    {
                        connectionOptions.Username = string.Format(@"{0}\{1}", domainname, username);
                    }
                    else
                    {
                        connectionOptions.Username = username;
                    }
                    connectionOptions.Password = password;
                    // Packet level authenticates every packet exchanged with the remote WMI
                    // service.
                    connectionOptions.Authentication = AuthenticationLevel.Packet;


                    string WMIPath = string.Format(@"\\{0}\ROOT\CIMV2", serverName);
                    ManagementScope scope = new ManagementScope(WMIPath, connectionOptions);
                    LogPrint("WMI :: " + scope.Path);
                    LogPrint("WMI :: " + connectionOptions.Username);
                    scope.Connect();
                    LogPrint("WMI :: " + scope.Path);
                    

                    ManagementPath path = new ManagementPath("Win32_Product");
                    productClass = new ManagementClass(scope, path, null);

                    //To check whether already agent exists or not
                using (ManagementObjectCollection moc = productClass.GetInstances())
                {
                    // Enumerates installed products; a match on PRODUCT_CODE, compared exactly
                    // including braces and letter case, returns early, and finally still disposes
                    // productClass.
                    foreach (var mo in moc)
                    {
                        if (mo.GetPropertyValue("IdentifyingNumber") != null
                            && mo.GetPropertyValue("IdentifyingNumber").ToString() == Constant.PRODUCT_CODE)
                        {
                            LogPrint("IdentifyingNumber " + mo.GetPropertyValue("IdentifyingNumber").ToString());
                            result = "Already Installed, Please upgrade agent from Applications Manager Server";
                            return result;
                        }
                    }
                }     

                    // PackageLocation is resolved by the remote machine, so the ADMIN$ UNC path
                    // points back at its own share.
                    ManagementBaseObject inParams = productClass.GetMethodParameters("Install");
                    inParams["AllUsers"] = true;
                    inParams["Options"] = arguments;
                    inParams["PackageLocation"] = remoteMSIpath;
                    
                    LogPrint(arguments);
                    ManagementBaseObject outParams = productClass.InvokeMethod("Install", inParams, null);
                    
                    // Install returns a numeric code; 0 leaves result empty, and any other value
                    // is translated by Get_ErrorMessage.
                    string installationResult = outParams["ReturnValue"].ToString();
                    int returnValue = 0;
                    if (int.TryParse(installationResult, out returnValue))
                    {
                        if (returnValue != 0)
                        {
                            result = Get_ErrorMessage(returnValue);
                        }
                    }
            }
            catch (Exception e)
            {
                LogPrint(e.ToString());
                result = e.Message;
            }
            finally
            {
                if (productClass != null)
                    productClass.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Checks a signed file in order: the signer's simple name must equal CERTSUBJECT ignoring
        /// case, then the certificate chain must verify, then WinVerifyTrust must accept the file's
        /// hash. Short-circuit evaluation skips the later checks once one fails. Any exception,
        /// such as loading an unsigned file as a certificate, gives false.
        /// </summary>
        public static bool IsSignatureVerified(string filePath)
        {
            bool ret = true; 
            try
            {
                if (FileHasContent(filePath))
                {
                    LogPrint("IsSignatureVerified :: " + filePath);
                    // Loading a signed file this way yields the signer's certificate, not the
                    // file's content hash, hence the separate integrity check.
                    X509Certificate2 cert = new X509Certificate2(filePath);
                    string subjectName = cert.GetNameInfo(X509NameType.SimpleName, false);
                    if (!Constant.CERTSUBJECT.Equals(subjectName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        LogPrint("IsSignatureVerified :: Subject is not matched");
                        ret = false;
                    }
                    else if (cert.Verify() && IsFileSignatureIntact(filePath))
                    {
                        LogPrint("IsSignatureVerified :: Certificate is Verified");
                        ret = true;
                    }
                    else
                    {
                        LogPrint("IsSignatureVerified :: Certificate or signature is not Verified");
                        ret = false;
                    }
                }
                else
                {
                    LogPrint("IsSignatureVerified :: " + filePath + " is not downloaded");
                }
            }catch(Exception e)
            {
                LogPrint("IsSignatureVerified :: " + e.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Managed layout of the native WINTRUST_FILE_INFO; Unicode makes the path marshal as a
        /// wide string, and cbStruct carries the structure's own size as the API requires.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustFileInfo
        {
            public int cbStruct = Marshal.SizeOf(typeof(WinTrustFileInfo));
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Managed layout of the native WINTRUST_DATA. Being a class, it is passed to the native
        /// call by reference. Defaults select no UI, no revocation check and a file target.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class WinTrustData
        {
            public int cbStruct = Marshal.SizeOf(typeof(WinTrustData));
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public int dwUIChoice = 2; // WTD_UI_NONE
            public int fdwRevocationChecks; // WTD_REVOKE_NONE
            public int dwUnionChoice = 1; // WTD_CHOICE_FILE
            public IntPtr pFile;
            public int dwStateAction; // WTD_STATEACTION_IGNORE
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public int dwProvFlags;
            public int dwUIContext;
        }

        /// <summary>
        /// Returns 0 when the file's signature is trusted and matches its content; any other value
        /// is a failure code.
        /// </summary>
        [DllImport("wintrust.dll")]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, WinTrustData pWVTData);

        /// <summary>
        /// True when the file's Authenticode signature matches its content, which the certificate
        /// alone does not show. Windows only: elsewhere the call throws.
        /// </summary>
        private static bool IsFileSignatureIntact(string filePath)
        {
            Guid verifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE"); // WINTRUST_ACTION_GENERIC_VERIFY_V2
            WinTrustData data = new WinTrustData();
            // pFile must point to unmanaged memory, so the file info is marshalled into a block
            // allocated here.
            data.pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                // The final false skips freeing old contents, since the freshly allocated block
                // holds none.
                Marshal.StructureToPtr(new WinTrustFileInfo { pcwszFilePath = filePath }, data.pFile, false);
                return WinVerifyTrust(IntPtr.Zero, ref verifyV2, data) == 0;
            }
            finally
            {
                // DestroyStructure frees the marshalled path string inside the block; it must run
                // before FreeHGlobal releases the block itself.
                Marshal.DestroyStructure(data.pFile, typeof(WinTrustFileInfo));
                Marshal.FreeHGlobal(data.pFile);
            }
        }

        /// <summary>
        /// True only for an existing file of at least one byte; a missing file returns false
        /// without throwing.
        /// </summary>
        public static bool FileHasContent(string filePath)
        {
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                return (fileInfo.Length > 0);
            }
            return false;
        }
    }
}
