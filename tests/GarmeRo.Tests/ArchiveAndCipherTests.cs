/*
 * Checks ZipUtil.ExtractZipFile on a password-protected archive, and checks the AES ECB helpers
 * for round trips, the default key and errors on empty input. Both tests use the shared Agent
 * folder fixture.
 */
using GarmeRo.Utils;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text;
using Xunit;

namespace GarmeRo.Tests
{
    [Collection("Agent")]
    public class ArchiveAndCipherTests
    {
        private readonly AgentFolder agent;

        public ArchiveAndCipherTests(AgentFolder agent)
        {
            this.agent = agent;
        }

        [Fact]
        public void PasswordArchiveExtractsEveryEntryOnlyWithItsPassword()
        {
            string archive = agent.Path + "agent.zip";
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(archive)))
            {
                zip.Password = "secret";
                byte[] data = Encoding.UTF8.GetBytes("agent package");
                zip.PutNextEntry(new ZipEntry("setup/agent.msi"));
                zip.Write(data, 0, data.Length);
            }
            string outFolder = agent.Path + "extracted";

            // Without the password the entry cannot be decrypted, so the two-argument call must
            // throw before the call with the password succeeds.
            Assert.ThrowsAny<Exception>(() => ZipUtil.ExtractZipFile(archive, outFolder));
            ZipUtil.ExtractZipFile(archive, outFolder, "secret");

            // The entry's setup folder must be recreated under the output folder.
            Assert.Equal("agent package", File.ReadAllText(Path.Combine(outFolder, "setup", "agent.msi")));
        }

        [Fact]
        public void CipherRoundTripsWithTheDefaultKeyAndRefusesEmptyText()
        {
            string cipher = AES.EncryptECB("password 1", null);

            Assert.NotEqual("password 1", cipher);
            // A null key when encrypting and an empty key when decrypting must both mean the
            // default key, so the text comes back.
            Assert.Equal("password 1", AES.DecryptECB(cipher, ""));
            Assert.Equal("password 1", AES.DecryptECB(AES.EncryptECB("password 1", "other"), "other"));
            // Empty plain text and null cipher text must both raise ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => AES.EncryptECB("", "key"));
            Assert.Throws<ArgumentNullException>(() => AES.DecryptECB(null, "key"));
        }
    }
}
