using System;
using System.Configuration;
using System.IO;

namespace GarmeRo
{
    /// <summary>
    /// The bulk install run's static state: where the agent sits, its package, and the settings
    /// of App.config.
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
    }
}
