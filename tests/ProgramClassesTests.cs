using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalsaRen.Tests
{
    public class ProgramClassesTests
    {
        /// <summary>
        /// Pumps this thread's messages until the condition holds or ten seconds pass.
        /// </summary>
        private static bool PumpUntil(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }

        [Fact]
        public void SecondLaunchOfTheProgramRaisesTheFirstAndEnds()
        {
            // Windows that earlier tests left open would be raised in place of this one.
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                Application.OpenForms[i].Dispose();
            // This process is the first instance, under the identifier Program.cs uses; its main
            // window is hidden, as in the tray.
            using (SingleProgramInstance first = new SingleProgramInstance("x5k6yz"))
            using (Form mainWindow = new Form())
            {
                Assert.True(first.IsSingleInstance);
                mainWindow.Show();
                mainWindow.Hide();

                // A second launch of the program (from the output folder: xunit runs a shadow copy)
                // sees the first, signals it and ends without a window.
                string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RalsaRen.exe");
                Process second = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\"") { UseShellExecute = false });
                bool ended = second.WaitForExit(60000);
                if (!ended)
                    second.Kill();
                Assert.True(ended);

                Assert.True(PumpUntil(delegate { return mainWindow.Visible; }));
            }
        }

        [Fact]
        public void CrashDialogReportsTheExceptionAndTheChoices()
        {
            UnhandledExceptionDlg dlg = new UnhandledExceptionDlg();
            dlg.RestartApp = true;
            SendExceptionClickEventArgs shown = null, sent = null;
            bool sentBeforeClose = true;
            dlg.OnShowErrorReport += delegate(object sender, SendExceptionClickEventArgs e) { shown = e; };
            dlg.OnSendExceptionClick += delegate(object sender, SendExceptionClickEventArgs e) { sent = e; };

            // The user turns the report off, asks to see it, then closes the dialog.
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
            user.Interval = 200;
            user.Tick += delegate
            {
                user.Stop();
                ((CheckBox)dlg.Controls["chkSendReport"]).Checked = false;
                ((Button)dlg.Controls["btnShowReport"]).PerformClick();
                sentBeforeClose = sent != null;
                dlg.Close();
            };
            user.Start();

            // The step of the crash handlers that comes before the program ends.
            InvalidOperationException crash = new InvalidOperationException("crash");
            typeof(UnhandledExceptionDlg).GetMethod("ShowUnhandledExceptionDlg", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { crash });

            Assert.False(sentBeforeClose);
            Assert.Same(crash, shown.UnhandledException);
            Assert.Same(crash, sent.UnhandledException);
            Assert.False(sent.SendExceptionDetails);
            Assert.True(sent.RestartApp);
        }
    }
}
