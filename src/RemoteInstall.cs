using GarmeRo.Utils;
using JSONAdaptor;
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;

namespace GarmeRo
{
    /// <summary>
    /// The bulk install run. Its static state is where the agent sits, its package, and the
    /// settings of App.config; an instance holds what the credential page hands to one run. It
    /// names no WPF type, so that it runs off the UI thread.
    /// </summary>
    class RemoteInstall
    {
        /// <summary>
        /// The agent's folder, ending in a backslash. The program sits in its
        /// monitoring\bin\BulkInstallForm folder, three levels below.
        /// </summary>
        public static string agentInstallDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + @"..\..\..\");

        public const string BulkInstallDir = @"monitoring\bin\BulkInstallForm";

        public static string SystemListFile
        {
            get { return agentInstallDir + @"monitoring\conf\SystemList\ADSystemList.txt"; }
        }

        /// <summary>
        /// True until the first discovery count has been logged.
        /// </summary>
        public static bool isstart = true;

        public const string ServiceName = "MonitoringAgent";

        public const string DEFAULT_AGENT_MSI = ServiceName + ".msi";

        /// <summary>
        /// The package that fsAgent "1" takes.
        /// </summary>
        public const string DEFAULT_AGENT_MSI_OLD = ServiceName + "Old.msi";

        public static string apikey = ConfigurationManager.AppSettings["apikey"];

        public static string ServerName = ConfigurationManager.AppSettings["ServerName"];

        public static string ServerPort = ConfigurationManager.AppSettings["ServerPort"];

        public static string ServerProtocal = ConfigurationManager.AppSettings["ServerProtocal"];

        public static string fsAgent = ConfigurationManager.AppSettings["fsAgent"];

        public static string AgentDownloadUrl = ConfigurationManager.AppSettings["AgentDownloadUrl"];

        public ArrayList servers;

        public string username;

        public string password;

        public bool isIT, isMA, isServer, isApps, isPlugin, isAPM, isMSIDownload, isProxy;

        /// <summary>
        /// Downloads the agent when asked, checks its package, installs it on each server and
        /// sends the results. Answers each server's result, or null when the package could not
        /// be downloaded or verified, and then no server is tried.
        /// </summary>
        public Hashtable Run()
        {
            string folder = agentInstallDir + BulkInstallDir;
            string msi = folder + "\\" + (fsAgent == "1" ? DEFAULT_AGENT_MSI_OLD : DEFAULT_AGENT_MSI);
            try
            {
                if (isMSIDownload)
                {
                    string zip = folder + "\\" + ServiceName + ".zip";
                    using (WebClient wc = new WebClient())
                    {
                        wc.DownloadFile(AgentDownloadUrl, zip);
                    }
                    ZipUtil.ExtractZipFile(zip, folder);
                }
            }
            catch (Exception e)
            {
                Util.LogPrint("Run :: download :: " + e.ToString());
                return null;
            }
            if (!Util.IsSignatureVerified(msi) || !Util.FileHasContent(msi))
            {
                Util.UploadLogPrint("Agent package " + msi + " could not be verified");
                return null;
            }
            Hashtable results = InstallOnServers(msi);
            Util.SendBulkInstallResult();
            return results;
        }

        /// <summary>
        /// Copies the package to each server and installs it there. A server installed is added
        /// to Installed.txt, the list that Util.GetInstalledSystemLsit reads.
        /// </summary>
        public Hashtable InstallOnServers(string msi)
        {
            Hashtable results = new Hashtable();
            string options = GetInstallOptions();
            Util.GetInstalledSystemLsit();
            foreach (string server in servers)
            {
                string result = Util.CopyFileToRemoteMachine(server, Util.domainName, username, password, msi);
                if (result == null)
                {
                    result = Util.InstallAgentinRemoteMachine(server, Util.domainName, username, password, options);
                }
                if (string.IsNullOrEmpty(result))
                {
                    result = "Installed";
                    Util.sysInstalledList.Add(server);
                    File.WriteAllText("Installed.txt", JSONFormatter.Instance.ToJSON(Util.sysInstalledList));
                }
                results[server] = result;
                Util.UploadLogPrint(server + " : " + result);
                Util.LogPrint("InstallOnServers :: " + server + " : " + result);
            }
            return results;
        }

        /// <summary>
        /// The Options of Win32_Product.Install: the settings, each feature, and the proxy when
        /// one is set.
        /// </summary>
        public string GetInstallOptions()
        {
            string options = string.Format("APIKEY=\"{0}\" SERVERNAME=\"{1}\" SERVERPORT=\"{2}\" SERVERPROTOCOL=\"{3}\" ENABLE_IT={4} ENABLE_MA={5} ENABLE_SERVER={6} ENABLE_APPS={7} ENABLE_PLUGIN={8} INSTALL_APM={9}",
                apikey, ServerName, ServerPort, ServerProtocal, isIT, isMA, isServer, isApps, isPlugin, isAPM);
            if (isProxy)
            {
                options += string.Format(" PROXY_SERVER=\"{0}\" PROXY_PORT=\"{1}\" PROXY_USER=\"{2}\" PROXY_PASSWORD=\"{3}\"",
                    ProxyUtil.proxyServer, ProxyUtil.proxyPort, ProxyUtil.proxyUser, ProxyUtil.proxyPassword);
            }
            return options;
        }
    }
}
