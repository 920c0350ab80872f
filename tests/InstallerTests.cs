/*
 * Runs the installer's custom action end to end against the real registry and a temp folder. The
 * test fakes a previous install: InstallPath under HKLM points to an old folder holding .bak
 * copies of the database and settings. It then runs Install and Commit with targetDir set to a new
 * folder. Commit is expected to throw when it tries to start the program, after it has moved the
 * backups into the target under their live names and rewritten InstallPath. The finally block
 * removes the key and the whole temp tree even when an assertion fails.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using InstallerClass;
using Microsoft.Win32;
using Xunit;

namespace RalsaRen.Tests
{
    public class InstallerTests
    {
        private const string KeyPath = @"Software\Jaltaria Development\Mobile-Hunt";

        [Fact]
        public void CommitRestoresBackupsFromPreviousFolderAndRecordsTarget()
        {
            // A GUID-named root keeps repeated or parallel runs apart.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The trailing separator matters because InstallPath is compared with target as a
            // string.
            string old = Path.Combine(root, "old") + Path.DirectorySeparatorChar;
            string target = Path.Combine(root, "new") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(old, "Data"));
            Directory.CreateDirectory(Path.Combine(target, "Data"));
            File.WriteAllText(Path.Combine(old, "Data/Data.mdb.bak"), "db");
            File.WriteAllText(Path.Combine(old, "Settings.xml.bak"), "settings");
            RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyPath);
            key.SetValue("InstallPath", old);
            key.Close();
            try
            {
                SetupCustomAction action = new SetupCustomAction();
                action.Context = new InstallContext(null, new string[] { "targetDir=" + target });
                Hashtable state = new Hashtable();
                action.Install(state);
                // The target holds no program here, so only its start fails.
                Assert.ThrowsAny<Exception>(delegate { action.Commit(state); });

                Assert.Equal("db", File.ReadAllText(Path.Combine(target, "Data/Data.mdb")));
                // The name the program reads, as the folder lists it (MONO_IOMAP ignores case).
                Assert.Equal("settings.xml", Path.GetFileName(Assert.Single(Directory.GetFiles(target))));
                Assert.Equal("settings", File.ReadAllText(Path.Combine(target, "settings.xml")));
                Assert.False(File.Exists(Path.Combine(old, "Data/Data.mdb.bak")));
                Assert.False(File.Exists(Path.Combine(old, "Settings.xml.bak")));
                Assert.Equal(target, Registry.LocalMachine.OpenSubKey(KeyPath).GetValue("InstallPath"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(KeyPath);
                Directory.Delete(root, true);
            }
        }
    }
}
