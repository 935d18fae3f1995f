/*
 * Drives RemoteInstall in the shared temporary agent folder. The tests check that a downloaded but
 * unsigned package stops Run before any server is tried, and that each unreachable server logs its
 * message and stays out of Installed.txt. They also check that the install options carry the
 * features and the proxy as set. What was tried is read back from bulkinstall.txt in the program
 * folder.
 */
using GarmeRo.Utils;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace GarmeRo.Tests
{
    [Collection("Agent")]
    public class InstallRunTests
    {
        private readonly AgentFolder agent;

        public InstallRunTests(AgentFolder agent)
        {
            this.agent = agent;
        }

        private static string BulkInstallLog()
        {
            string path = RemoteInstall.agentInstallDir + "monitoring\\bin\\BulkInstallForm\\bulkinstall.txt";
            // A missing log reads as empty, so a run that logged nothing passes DoesNotContain.
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        [Fact]
        public void DownloadedPackageThatIsNotSignedIsRefusedAndNoServerIsTried()
        {
            string served = agent.Path + "served.zip";
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(served)))
            {
                zip.PutNextEntry(new ZipEntry(RemoteInstall.DEFAULT_AGENT_MSI));
                zip.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            // A file URI lets WebClient download the zip from disk, with no server needed.
            RemoteInstall.AgentDownloadUrl = new Uri(served).AbsoluteUri;
            // The zip's entry is named DEFAULT_AGENT_MSI, the package Run checks unless fsAgent is
            // 1.
            RemoteInstall run = new RemoteInstall { servers = new ArrayList { "refused-server" }, username = "admin", password = "secret", isMSIDownload = true };

            Assert.Null(run.Run());

            // The package was extracted with content, so the null must come from the signature
            // check, not from the download.
            Assert.True(Util.FileHasContent(RemoteInstall.agentInstallDir + RemoteInstall.BulkInstallDir + "\\" + RemoteInstall.DEFAULT_AGENT_MSI));
            Assert.DoesNotContain("refused-server", BulkInstallLog());
        }

        [Fact]
        public void EachServerThatCannotBeReachedHasItsMessageLoggedAndIsNotListedInstalled()
        {
            // Installed.txt sits in the working folder that AgentFolder set, and the earlier
            // server must remain its only entry.
            File.WriteAllText("Installed.txt", "[\"earlier-server\"]");
            string msi = agent.Path + "agent.msi";
            File.WriteAllText(msi, "package");
            // Names under .invalid cannot resolve, so every copy fails and no server is added.
            RemoteInstall run = new RemoteInstall { servers = new ArrayList { "unreachable-1.invalid", "unreachable-2.invalid" }, username = "admin", password = "secret" };

            Hashtable results = run.InstallOnServers(msi);

            string log = BulkInstallLog();
            foreach (string server in run.servers)
            {
                Assert.NotEqual("Installed", results[server]);
                Assert.Contains(server + " : " + results[server], log);
            }
            // Reading the file again shows that nothing was written for the unreachable servers.
            Util.GetInstalledSystemLsit();
            Assert.Equal(new ArrayList { "earlier-server" }, Util.sysInstalledList);
        }

        [Fact]
        public void InstallOptionsCarryEachFeatureAndTheProxyOnlyWhenSet()
        {
            ProxyUtil.proxyServer = "proxy.example";
            ProxyUtil.proxyPort = "3128";
            RemoteInstall run = new RemoteInstall { isIT = true, isAPM = false, isProxy = true };

            string options = run.GetInstallOptions();

            // The booleans format as True and False inside the options string.
            Assert.Contains("ENABLE_IT=True", options);
            Assert.Contains("INSTALL_APM=False", options);
            Assert.Contains("PROXY_SERVER=\"proxy.example\" PROXY_PORT=\"3128\"", options);
            run.isProxy = false;
            // With isProxy off, not one proxy property may appear.
            Assert.DoesNotContain("PROXY_", run.GetInstallOptions());
        }
    }
}
