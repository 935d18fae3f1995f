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

        private readonly string startDirectory = Environment.CurrentDirectory;

        /// <summary>
        /// The program's own folder is its working folder, where Installed.txt is kept.
        /// </summary>
        public AgentFolder()
        {
            Directory.CreateDirectory(Path + "monitoring/logs");
            Environment.CurrentDirectory = Directory.CreateDirectory(Path + "monitoring/bin/BulkInstallForm").FullName;
            RemoteInstall.agentInstallDir = Path;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = startDirectory;
            Directory.Delete(Path, true);
        }
    }

    [CollectionDefinition("Agent")]
    public class AgentCollection : ICollectionFixture<AgentFolder>
    {
    }
}
