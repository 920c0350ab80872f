/*
 * Runs an application update on a BackgroundWorker that starts when the form loads, keeping the
 * dialog responsive. The worker reads a manifest, update.txt, from the "Update/" folder under the
 * remote URL and compares the version on its first line with the running executable's file
 * version. When the manifest is newer, the worker downloads the listed setup files and returns an
 * .exe path for WorkerCompleted to launch. Otherwise each later manifest line adds, replaces or
 * deletes one file in the application folder, and a replaced file is moved aside under a
 * ".ToDelete" name. Status text and percentages reach the label and bar through ReportProgress,
 * and Cancel sets a flag that the download loops poll. On cancel or error, AutoUpdateRollback
 * records put the moved files back.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography;

#endregion

namespace RalsaRen.WebUpdate
{
  public partial class WebUpdateDlg : Form
  {

    /// <summary>
    /// Set by the constructor and passed to the worker as its argument. "Update/" is appended with
    /// no separator, so the URL must already end in one.
    /// </summary>
    private string _remoteUrl;
    /// <summary>
    /// Created in WebUpdateDlg_Load and shared by Update (progress, cancellation polling) and
    /// btnCancel_Click.
    /// </summary>
    private BackgroundWorker _backgroundWorker;

    /// <summary>
    /// Hashes the whole file and returns uppercase hex without dashes, 32 characters for MD5.
    /// Update compares this string ordinally, so manifest hashes must be uppercase too.
    /// </summary>
    public static string GetMD5Hash(string pathName)
    {
      string strHashData = "";

      byte[] arrbytHashValue;
      System.IO.FileStream oFileStream = null;

      System.Security.Cryptography.MD5CryptoServiceProvider oMD5Hasher = new MD5CryptoServiceProvider();
      oFileStream = GetFileStream(pathName);
      arrbytHashValue = oMD5Hasher.ComputeHash(oFileStream);
      oFileStream.Close();
      strHashData = System.BitConverter.ToString(arrbytHashValue);
      strHashData = strHashData.Replace("-", "");
      return strHashData;
    }

    /// <summary>
    /// FileShare.ReadWrite lets the file be read even while another handle has it open for writing.
    /// </summary>
    private static FileStream GetFileStream(string pathName)
    {
      return new FileStream(pathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
    }

    /// <summary>
    /// Resolves a manifest name against the startup folder and rejects anything that normalizes
    /// outside it. With base C:\App, "..\x.dll" becomes C:\x.dll and throws. The appended separator
    /// makes C:\App2\x fail the prefix test too. In Update the exception reaches the outer catch,
    /// which rolls back and returns false.
    /// </summary>
    private static string GetLocalPath(string relativeName)
    {
      string basePath = Path.GetFullPath(Application.StartupPath);
      string fullPath = Path.GetFullPath(string.Format("{0}\\{1}", basePath, relativeName));
      string basePrefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
      if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
      {
        throw new InvalidDataException(string.Format("File name {0} lies outside the application folder.", relativeName));
      }
      return fullPath;
    }
 
    /// <summary>
    /// BackGroundWorker DoWork event
    /// </summary>
    /// <param name="sender">object sender </param>
    /// <param name="e">DoWorkEventArgs e </param>
    private void Update(object sender, DoWorkEventArgs e)
    {
      string remoteUrl = (string)e.Argument;
      if (string.IsNullOrEmpty(remoteUrl))
      {
        // An empty URL does nothing; WorkerCompleted sees false and just closes.
        e.Result = false;
        return;
      }

      _backgroundWorker.ReportProgress(0, "Checking for application updates...");

      List<AutoUpdateRollback> rollbackList = new List<AutoUpdateRollback>();

      string baseUrl = string.Format("{0}Update/", remoteUrl);
      WebClient webClient = new WebClient();
      try
      {
        // Clears files that an earlier run moved aside, anywhere below the application folder.
        string[] filesToDelete = Directory.GetFiles(Application.StartupPath, "*.ToDelete", SearchOption.AllDirectories);

        foreach (string fileToDelete in filesToDelete)
        {
          File.Delete(fileToDelete);
        }

        string autoUpdateFile = webClient.DownloadString(string.Format("{0}update.txt", baseUrl));
        autoUpdateFile = autoUpdateFile.Replace("\r", string.Empty);
        string[] autoUpdateLines = autoUpdateFile.Split('\n');
        autoUpdateFile = string.Empty;
        foreach (string autoUpdateLine in autoUpdateLines)
        {
          string line = autoUpdateLine;
          if (line.IndexOf("'") >= 0)
          {
            line = line.Substring(0, line.IndexOf("'"));
          }

          if (!string.IsNullOrEmpty(line.Trim()))
          {
            if (!string.IsNullOrEmpty(autoUpdateFile))
            {
              autoUpdateFile += "\n";
            }
            autoUpdateFile += line.Trim();
          }
        }

        autoUpdateLines = autoUpdateFile.Split('\n');

        // The first line is "setupfiles;version;message", with the setup files separated by
        // commas. A missing field or a bad version throws and ends in the outer catch with false.
        string autoUpdateVersionAndSetupFilename = autoUpdateLines[0];
        string[] autoUpdateVersionAndSetupFilenameValues = autoUpdateVersionAndSetupFilename.Split(';');
        Version autoUpdateVersion = new Version(autoUpdateVersionAndSetupFilenameValues[1]);
        Version currentVersion = new Version(FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion);
        if (currentVersion < autoUpdateVersion)
        {
          // A literal backslash-n in the manifest message becomes a real line break.
          MessageBox.Show(autoUpdateVersionAndSetupFilenameValues[2].Replace("\\n", "\n"), "Mobile-Hunt Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

          string[] autoUpdateVersionAndSetupFiles = autoUpdateVersionAndSetupFilenameValues[0].Split(',');
          for (int index = 0; index < autoUpdateVersionAndSetupFiles.Length; index++)
          {
            string localSetupFile = GetLocalPath(autoUpdateVersionAndSetupFiles[index]);

            _backgroundWorker.ReportProgress(0, string.Format("Downloading setup file {0}", autoUpdateVersionAndSetupFiles[index]));

            HttpWebRequest webRequest = null;
            HttpWebResponse webresponse = null;
            Stream webStream = null;
            FileStream fileStream = null;
            try
            {
              webRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}{1}", baseUrl, autoUpdateVersionAndSetupFiles[index]));
              webRequest.ContentType = "Application";
              webRequest.Credentials = CredentialCache.DefaultCredentials;
              webresponse = (HttpWebResponse)webRequest.GetResponse();
              Int64 fileSize = webresponse.ContentLength;
              webStream = webresponse.GetResponseStream();
              fileStream = new FileStream(localSetupFile, FileMode.Create, FileAccess.Write, FileShare.None);
              int bytesSize = 0;
              byte[] downBuffer = new byte[2048];
              // Copies in 2048-byte chunks. With ContentLength 4096, the first chunk reports
              // 2048*100/4096 = 50. Min caps the value at 100 when the body is longer than
              // announced. With an unknown length (-1) no percentage is sent.
              while ((bytesSize = webStream.Read(downBuffer, 0, downBuffer.Length)) > 0)
              {
                fileStream.Write(downBuffer, 0, bytesSize);
                if (fileSize > 0)
                  _backgroundWorker.ReportProgress(Convert.ToInt32(Math.Min((fileStream.Length * 100) / fileSize, 100)));
                if (_backgroundWorker.CancellationPending)
                {
                  e.Cancel = true;
                  break;
                }
              }
            }
            catch
            {
              throw;
            }
            finally
            {
              if (webRequest != null)
                webRequest = null;
              if (webresponse != null)
                webresponse.Close();
              if (webStream != null)
                webStream.Close();
              if (fileStream != null)
              {
                fileStream.Close();
                // A partial file is deleted only after its stream is closed, and only when
                // cancelled.
                if (e.Cancel)
                {
                    File.Delete(localSetupFile);
                }
              }
            }
            if (e.Cancel)
              break;

              // e.Result ends up holding the last .exe in the list. If none is listed it stays
              // null, and WorkerCompleted just closes.
              if (Path.GetExtension(localSetupFile).ToLower() == ".exe")
              {
                  e.Result = localSetupFile;
              }
          }

          // The setup path never touches individual files. On cancel, Result is false, but the
          // completion handler goes by Cancelled.
          if (!e.Cancel)
          {
            return;
          }
          e.Result = false;
          return;
        }

        bool isAutoUpdated = false;

        // Each later line is one of: "name" (always download, replacing any copy), "name;delete"
        // (remove if present), "name;?" (add only if missing), or "name;X". In the last form, X is
        // compared as a version for .exe and .dll files and as an MD5 hash for other files.
        for (int index = 1; index < autoUpdateLines.Length; index++)
        {
          string[] parameters = autoUpdateLines[index].Split(';');

          bool delete = false;
          bool upgrade = false;

          string origFilename = GetLocalPath(parameters[0].Trim());
          // The download goes to a random name in the startup folder, so the original is untouched
          // until the new copy is complete. The aside name is that random name plus ".ToDelete".
          string localAutoUpdateFilename = string.Format("{0}\\{1}", Application.StartupPath, Guid.NewGuid().ToString().Replace("-", string.Empty));
          string renamedFilename = string.Format("{0}.ToDelete", localAutoUpdateFilename);

          bool fileExists = File.Exists(origFilename);
          if (parameters.Length == 1)
          {
            upgrade = true;
            delete = fileExists;
          }
          else
          {
            if (parameters[1].Trim() == "delete")
            {
              delete = fileExists;
            }
            else
            {
              if (parameters[1].Trim() == "?")
              {
                upgrade = !fileExists;
              }
              else
              {
                if (fileExists)
                {
                  if (Path.GetExtension(parameters[0]).ToLower() == ".exe" | Path.GetExtension(parameters[0]).ToLower() == ".dll")
                  {
                    // A newer manifest version upgrades the file. An equal or older one leaves it
                    // alone.
                    upgrade =
                      (new Version(parameters[1].Trim()) >
                       new Version(FileVersionInfo.GetVersionInfo(origFilename).FileVersion));
                  }
                  else
                  {
                    upgrade = (GetMD5Hash(origFilename) != parameters[1].Trim());
                  }
                  delete = upgrade;
                }
                else
                {
                  upgrade = true;
                }
              }
            }
          }

          // Entries are recorded before any file moves, so a later failure can still undo them. A
          // replacement adds both "Delete" and "Upgrade" with the same paths. Rollback restores
          // the file at the first entry and finds nothing left to move at the second.
          if (delete)
          {
            rollbackList.Add(new AutoUpdateRollback(origFilename, renamedFilename, "Delete"));
          }

          if (upgrade)
          {
            rollbackList.Add(new AutoUpdateRollback(origFilename, renamedFilename, fileExists ? "Upgrade" : "Add"));
          }

          if (upgrade)
          {
            _backgroundWorker.ReportProgress(0, string.Format("Updating file {0}", parameters[0]));

            HttpWebRequest webRequest = null;
            HttpWebResponse webresponse = null;
            Stream webStream = null;
            FileStream fileStream = null;
            try
            {
              webRequest = (HttpWebRequest)WebRequest.Create(string.Format("{0}{1}", baseUrl, parameters[0]));
              webRequest.ContentType = "Application";
              webRequest.Credentials = CredentialCache.DefaultCredentials;
              webresponse = (HttpWebResponse)webRequest.GetResponse();
              Int64 fileSize = webresponse.ContentLength;
              webStream = webresponse.GetResponseStream();
              fileStream = new FileStream(localAutoUpdateFilename, FileMode.Create, FileAccess.Write, FileShare.None);
              int bytesSize = 0;
              byte[] downBuffer = new byte[2048];
              while ((bytesSize = webStream.Read(downBuffer, 0, downBuffer.Length)) > 0)
              {
                fileStream.Write(downBuffer, 0, bytesSize);
                if (fileSize > 0)
                  _backgroundWorker.ReportProgress(Convert.ToInt32(Math.Min((fileStream.Length * 100) / fileSize, 100)));
                if (_backgroundWorker.CancellationPending)
                {
                  e.Cancel = true;
                  break;
                }
              }
            }
            catch
            {
              throw;
            }
            finally
            {
              if (webRequest != null)
                webRequest = null;
              if (webresponse != null)
                webresponse.Close();
              if (webStream != null)
                webStream.Close();
              if (fileStream != null)
              {
                fileStream.Close();
                if (e.Cancel)
                {
                  File.Delete(localAutoUpdateFilename);
                }
              }
            }
          }

          // The original must be moved aside before the new file takes its name, because File.Move
          // fails when the target already exists.
          if (delete && !e.Cancel)
          {
            File.Move(origFilename, renamedFilename);
          }

          if (upgrade && !e.Cancel)
          {
            isAutoUpdated = true;
            File.Move(localAutoUpdateFilename, origFilename);
          }

          // Undoes every recorded change in list order, then stops processing further lines.
          // e.Result is still set to isAutoUpdated below.
          if (e.Cancel)
          {
            foreach (AutoUpdateRollback autoUpdateRollback in rollbackList)
            {
              if (autoUpdateRollback.Operation == "Delete" || autoUpdateRollback.Operation == "Upgrade")
              {
                if (File.Exists(autoUpdateRollback.Renamed))
                {
                  if (File.Exists(autoUpdateRollback.Original))
                    File.Delete(autoUpdateRollback.Original);
                  File.Move(autoUpdateRollback.Renamed, autoUpdateRollback.Original);
                }
              }
              // A file that had no original is removed again.
              else if (autoUpdateRollback.Operation == "Add" && File.Exists(autoUpdateRollback.Original))
                File.Delete(autoUpdateRollback.Original);
            }
            break;
          }
        }

        e.Result = isAutoUpdated;
      }
      catch (Exception)
      {
        // Any failure while parsing, downloading or moving files lands here. The rollback is the
        // same as the cancel path, and the result is false.
        foreach (AutoUpdateRollback autoUpdateRollback in rollbackList)
        {
          if (autoUpdateRollback.Operation == "Delete" || autoUpdateRollback.Operation == "Upgrade")
          {
            if (File.Exists(autoUpdateRollback.Renamed))
            {
              if (File.Exists(autoUpdateRollback.Original))
                File.Delete(autoUpdateRollback.Original);
              File.Move(autoUpdateRollback.Renamed, autoUpdateRollback.Original);
            }
          }
          else if (autoUpdateRollback.Operation == "Add" && File.Exists(autoUpdateRollback.Original))
            File.Delete(autoUpdateRollback.Original);
        }
        e.Result = false;
      }
      finally
      {
        if (webClient != null)
          webClient.Dispose();
        if (rollbackList != null)
          rollbackList.Clear();
        rollbackList = null;
      }
    }

    /// <summary>
    /// constructor
    /// </summary>
    public WebUpdateDlg(string remoteUrl)
		{
      // Only stores the URL; the worker starts in WebUpdateDlg_Load.
      _remoteUrl = remoteUrl;
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary>
    /// Messages sent with ReportProgress(0, text) also reset the bar to 0 for each new file.
    /// Percentage-only reports leave the label unchanged.
    /// </summary>
    private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      if (e.UserState is string)
        SetProgress((string)e.UserState);
      pb1.Value = e.ProgressPercentage;
    }

    /// <summary>
    /// A cancelled run shows a message and closes. A string result that exists as a file is started
    /// and the application exits. true restarts the application. Anything else just closes.
    /// </summary>
    private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Cancelled)
      {
        MessageBox.Show("Mobile-Hunt update has been cancelled. Rolling back to the previous version",
                        "Mobile-Hunt Update Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        Close();
      }
      else
      {
        if (e.Result is string)
        {
          if (File.Exists((string)e.Result))
          {
            Process.Start((string)e.Result);
            Application.Exit();
          }
          else
          {
            Close();
          }
        }
        else
        {
          if (e.Result is bool)
          {
            if ((bool)e.Result)
            {
              MessageBox.Show("Mobile-Hunt has been successfully updated! Click ok to restart the application.", "Mobile-Hunt Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              Close();
              Application.Restart();
            }
            else
            {
              Close();
            }
          }
          else
          {
            Close();
          }
        }
      }
    }
  
 
    private void WebUpdateDlg_Load(object sender, EventArgs e)
    {
      // A new worker and new handlers are created on each load, then the worker is started with
      // the stored URL.
      _backgroundWorker = new BackgroundWorker();
      _backgroundWorker.WorkerReportsProgress = true;
      _backgroundWorker.WorkerSupportsCancellation = true;

      _backgroundWorker.DoWork += new DoWorkEventHandler(Update);
      _backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(WorkerProgressChanged);
      _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);

      _backgroundWorker.RunWorkerAsync((object)_remoteUrl);
    }

    public void SetProgress(string text)
    {
        lblProgress.Text = text;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Only sets CancellationPending. It takes effect at the next chunk of a download loop and is
      // not checked between files.
      _backgroundWorker.CancelAsync();
    }
  }
}

/// <summary>
/// Records one planned change for undo: Original is the target path, Renamed is where the old copy
/// was moved, and Operation is "Delete", "Upgrade" or "Add", compared as exact strings.
/// </summary>
public class AutoUpdateRollback
{
  private string _renamed;
  private string _original;
  private string _operation;

  public string Operation
  {
      get { return _operation; }
      set { _operation = value; }
  }

  public string Original
  {
      get { return _original; }
      set { _original = value; }
  }

  public string Renamed
  {
      get { return _renamed; }
      set { _renamed = value; }
  }

  public AutoUpdateRollback(string original, string renamed, string operation)
  { 
    _original = original;
    _renamed = renamed;
    _operation = operation;
  }
}
