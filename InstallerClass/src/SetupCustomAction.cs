/*
 * On commit, restores database and settings backups left in the previously recorded install folder
 * into the new target folder, then records the new folder in the registry and starts the installed
 * executable. The path written here is what the next commit reads to find backups. Paths are
 * joined without a separator, so both the stored path and the "targetDir" parameter must end with
 * one.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using Microsoft.Win32;
using System.IO;


namespace InstallerClass
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling find and run this class as a custom action.
    /// </summary>
    [RunInstaller(true)]
    public class SetupCustomAction : Installer
    {
        private const string RegistryKeyPath = @"Software\Jaltaria Development\Mobile-Hunt";
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public SetupCustomAction()
        {
            InitializeComponent();
        }

        #region Install

        public override void Install(IDictionary stateSaver)
        {
            // Install only defers to the base class; all work happens in Commit, after
            // installation has succeeded.
            base.Install(stateSaver);
        }

        public void DoDatabaseMigration(string newFile, string oldFile)
        {
           
        }

        public void DoSettingsMigration(string newFile, string oldFile)
        {

        }

        #endregion

        public override void Commit(IDictionary savedState)
        {

            base.Commit(savedState);

            #region Update with the previous install

            var key = Registry.LocalMachine.OpenSubKey(RegistryKeyPath, true);

            if (key != null)
            {
                // A missing value gives null, and Directory.Exists(null) returns false, so the
                // restore is skipped.
                var installPath = (string) key.GetValue("InstallPath");

                var backupFilename = string.Empty;

                if (Directory.Exists(installPath))
                {
                    #region DB

                    // For example, an installPath of "C:\Old\" gives "C:\Old\Data\Data.mdb.bak".
                    backupFilename = string.Format(@"{0}Data\Data.mdb.bak", installPath);

                    var targetFilename = string.Format(@"{0}Data\Data.mdb", Context.Parameters["targetDir"]);

                    if (File.Exists(backupFilename))
                    {
                        // Overwriting replaces the freshly installed file, and deleting the backup
                        // stops a later commit from restoring it again.
                        File.Copy(backupFilename, targetFilename, true);

                        File.Delete(backupFilename);
                    }

                    #endregion

                    #region Settings

                    backupFilename = string.Format(@"{0}Settings.xml.bak", installPath);

                    targetFilename = string.Format(@"{0}settings.xml", Context.Parameters["targetDir"]);

                    if (File.Exists(backupFilename))
                    {
                        File.Copy(backupFilename, targetFilename, true);

                        File.Delete(backupFilename);
                    }

                    #endregion
                }

                key.Close();
            }

            #endregion

            #region Save custom action data

            // Opened again, or created on a first install, when no earlier path was recorded.
            key = Registry.LocalMachine.OpenSubKey(RegistryKeyPath, true);

            if (key == null)
            {
                key = Registry.LocalMachine.CreateSubKey(RegistryKeyPath);
            }

            // The next upgrade reads this value as its installPath.
            key.SetValue("InstallPath", Context.Parameters["targetDir"]);

            key.Close();

            #endregion

            #region Run Mobile Hunt

            var startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = String.Format(@"{0}RalsaRen.exe", Context.Parameters["targetDir"]);
            startInfo.WorkingDirectory = Context.Parameters["targetDir"];
            // Started without waiting, with the install folder as working directory so relative
            // paths resolve there.
            System.Diagnostics.Process.Start(startInfo);
            #endregion
        }

    }

}
