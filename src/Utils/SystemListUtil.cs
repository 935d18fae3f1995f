/*
 * Asks this machine's domain over LDAP for every computer object, with its name and operating
 * system. It saves them as JSON, keyed by domain, in the file named by
 * RemoteInstall.SystemListFile. Any exception is logged and not passed on.
 */
using JSONAdaptor;
using System;
using System.Collections;
using System.DirectoryServices;
using System.IO;

namespace GarmeRo.Utils
{
    /// <summary>
    /// Discovers the computers of this machine's Active Directory domain.
    /// </summary>
    class SystemListUtil
    {
        /// <summary>
        /// Writes { domain : { server name : operating system } } to RemoteInstall.SystemListFile.
        /// Nothing is written when no server is found.
        /// </summary>
        public void GetADSystemList()
        {
            try
            {
                string domain = Util.Get_ActiveDirctory_Doamin();
                if (domain == null)
                {
                    return;
                }
                Hashtable servers = new Hashtable();
                using (DirectoryEntry entry = new DirectoryEntry("LDAP://" + domain))
                using (DirectorySearcher searcher = new DirectorySearcher(entry, "(objectCategory=computer)", new string[] { Constant.NAME_PNAME, Constant.OS_PNAME }))
                {
                    // A non-zero PageSize turns on paged results, so a domain larger than the
                    // server's size limit is still read in full.
                    searcher.PageSize = 1000;
                    using (SearchResultCollection results = searcher.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                            ResultPropertyValueCollection os = result.Properties[Constant.OS_PNAME];
                            // A computer with no operating system value is listed as unknown. A
                            // repeated name keeps the last value found.
                            servers[result.Properties[Constant.NAME_PNAME][0].ToString()] = os.Count > 0 ? os[0].ToString() : "unknown";
                        }
                    }
                }
                Util.LogPrint("GetADSystemList :: " + servers.Count + " servers in " + domain);
                if (servers.Count == 0)
                {
                    return;
                }
                Hashtable systemList = new Hashtable();
                systemList.Add(domain, servers);
                // The SystemList folder may not exist before the first discovery.
                Directory.CreateDirectory(Path.GetDirectoryName(RemoteInstall.SystemListFile));
                File.WriteAllText(RemoteInstall.SystemListFile, JSONFormatter.Instance.ToJSON(systemList));
            }
            catch (Exception e)
            {
                Util.LogPrint("GetADSystemList::" + e.ToString());
            }
        }
    }
}
