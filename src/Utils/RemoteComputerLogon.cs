/*
 * Opens a connection to a server's ADMIN$ share with WNetAddConnection2 in the constructor and
 * keeps it until Dispose cancels it. A non-zero error code from the constructor is thrown as
 * Win32Exception, so no object exists without a connection.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace GarmeRo.Utils
{
    /// <summary>
    /// Connects to \\server\ADMIN$ with the given credentials for as long as it lives.
    /// </summary>
    class RemoteComputerLogon : IDisposable
    {
        private const int RESOURCETYPE_DISK = 1;

        /// <summary>
        /// Sequential Unicode layout follows the native NETRESOURCE that mpr.dll reads. Only dwType
        /// and lpRemoteName are set; the other fields stay zero or null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        private readonly string remoteName;

        public RemoteComputerLogon(string serverName, string domainName, string username, string password)
        {
            remoteName = string.Format(@"\\{0}\ADMIN$", serverName);
            // Qualifies a bare user name with the domain, so admin in corp.example becomes
            // corp.example\admin. A name that already has a backslash is used as given, and so is
            // any name when the domain is empty.
            if (!username.Contains(@"\") && !string.IsNullOrEmpty(domainName))
            {
                username = string.Format(@"{0}\{1}", domainName, username);
            }
            NETRESOURCE resource = new NETRESOURCE();
            resource.dwType = RESOURCETYPE_DISK;
            resource.lpRemoteName = remoteName;
            // Flags 0 means the connection is not remembered for later logons.
            int result = WNetAddConnection2(resource, password, username, 0);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
        }

        public void Dispose()
        {
            // Forcing true drops the connection even while files are open. The return code is
            // ignored, so Dispose does not throw on failure.
            WNetCancelConnection2(remoteName, 0, true);
        }
    }
}
