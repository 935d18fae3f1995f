using System;
using System.IO;
using Xunit;

namespace GarmeRo.Tests
{
    /// <summary>
    /// A temporary agent folder, with the log folders that Util writes to, set as
    /// RemoteInstall.agentInstallDir before any test logs.
    /// </summary>
    public class AgentFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "GarmeRo" + Guid.NewGuid().ToString("N")) + System.IO.Path.DirectorySeparatorChar;

        public AgentFolder()
        {
            Directory.CreateDirectory(Path + "monitoring/logs");
            Directory.CreateDirectory(Path + "monitoring/bin/BulkInstallForm");
            RemoteInstall.agentInstallDir = Path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }

    [CollectionDefinition("Agent")]
    public class AgentCollection : ICollectionFixture<AgentFolder>
    {
    }
}
