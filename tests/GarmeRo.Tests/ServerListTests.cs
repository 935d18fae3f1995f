/*
 * Checks how Util loads the discovered list file and filters it as the server list screen does. It
 * also checks that discovery writes nothing without a domain, and how the last-discovered age is
 * worded.
 */
using GarmeRo.Utils;
using System;
using System.Collections;
using System.IO;
using Xunit;

namespace GarmeRo.Tests
{
    [Collection("Agent")]
    public class ServerListTests
    {
        // What UIUtil reads from the OS type combo: the ComboBoxItem's ToString.
        private const string WindowsServerType = "System.Windows.Controls.ComboBoxItem: Windows Server";

        [Fact]
        public void ServerListIsSortedWithoutThisMachineAndFilteredAsTheScreenDoes()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(RemoteInstall.SystemListFile));
            // The list mixes letter case, an unknown operating system and this machine's own name.
            File.WriteAllText(RemoteInstall.SystemListFile, "{\"corp.example\":{\"srv-b\":\"Windows Server 2016 Standard\",\"SRV-A\":\"Windows Server 2019 Datacenter\",\""
                + Environment.MachineName + "\":\"Windows Server 2016 Standard\",\"pc-1\":\"Windows 10 Pro\",\"nas\":\"unknown\"}}");

            Hashtable systems = Util.CreateHashTable();

            Assert.Equal("corp.example", Util.domainName);
            // Sorting ignores case, giving nas, pc-1, SRV-A, srv-b, and this machine's name is
            // left out.
            Assert.Equal(new ArrayList { "nas", "pc-1", "SRV-A", "srv-b" }, Util.sysSortList);
            Hashtable servers = systems["corp.example"] as Hashtable;
            // The Windows Server type matches a server operating system but not Windows 10, while
            // the plain Windows type matches the desktop too.
            Assert.True(Util.GetOSType(WindowsServerType, (string)servers["srv-b"]));
            Assert.False(Util.GetOSType(WindowsServerType, (string)servers["pc-1"]));
            Assert.True(Util.GetOSType("System.Windows.Controls.ComboBoxItem: Windows", (string)servers["pc-1"]));
            // GetOSName compares against the combo text without its count suffix, and All matches
            // any system.
            Assert.True(Util.GetOSName("Windows Server 2016 Standard(1)", (string)servers["srv-b"]));
            Assert.False(Util.GetOSName("Windows Server 2016 Standard(1)", (string)servers["SRV-A"]));
            Assert.True(Util.GetOSName("All(3)", (string)servers["SRV-A"]));
            Assert.True(Util.Search_Server("SRV", "srv-b"));
            Assert.False(Util.Search_Server("pc", "srv-b"));
            // A null search matches every server.
            Assert.True(Util.Search_Server(null, "srv-b"));

            File.WriteAllText(RemoteInstall.SystemListFile, "{\"a.example\":{\"srv-b\":\"Windows 10 Pro\"},\"b.example\":{\"srv-a\":\"Windows 10 Pro\"}}");
            Util.CreateHashTable();
            // With two domains, sysSortList holds both domains' servers, merged and sorted.
            Assert.Equal(new ArrayList { "srv-a", "srv-b" }, Util.sysSortList);
        }

        [Fact]
        public void DiscoveryWithoutADomainWritesNoList()
        {
            File.Delete(RemoteInstall.SystemListFile);

            // With no domain for this machine, GetADSystemList returns before writing.
            Assert.False(ProxyUtil.Check_ActiveDirctory());
            new SystemListUtil().GetADSystemList();

            Assert.False(File.Exists(RemoteInstall.SystemListFile));
        }

        [Fact]
        public void LastDiscoveredCountsMinutesThenHoursThenDays()
        {
            // Each age is a half unit past a whole count, and the expected text shows the whole
            // count: 5.5 minutes reads as 5 minutes.
            Assert.Equal("5 minutes ago", Util.GetTimeSpan(DateTime.Now.AddMinutes(-5.5)));
            Assert.Equal("3 hours ago", Util.GetTimeSpan(DateTime.Now.AddHours(-3.5)));
            Assert.Equal("2 Days ago", Util.GetTimeSpan(DateTime.Now.AddDays(-2.5)));
        }
    }
}
