/*
 * Starts the application only when no other copy is running, and a second start hands control to
 * the existing process. The first copy sets rendering defaults, wires up crash handling and shows
 * a modal update dialog. It then runs the main application context until that context ends.
 */
using System;
using System.Windows.Forms;
using RalsaRen.Common;
using RalsaRen.WebUpdate;

namespace RalsaRen
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The guard lives until the using block ends when Main returns.
            using (SingleProgramInstance instance = new SingleProgramInstance(@"x5k6yz"))
            {
                if (instance.IsSingleInstance)
                {
                    Application.EnableVisualStyles();
                    // SetCompatibleTextRenderingDefault must run before any window is created, so
                    // it comes before every dialog below.
                    Application.SetCompatibleTextRenderingDefault(false);

                    UnhandledExceptionDlg dlg = new UnhandledExceptionDlg();
                    dlg.RestartApp = false;
                    dlg.OnShowErrorReport += delegate(object sender, RalsaRen.SendExceptionClickEventArgs ar)
                    {
                        MessageBox.Show("Crash report.\n" + ar.UnhandledException.Message + "\n" + ar.UnhandledException.StackTrace + "\n" + (ar.RestartApp ? "The application will be restarted." : "The application will be terminated!"));
                    };
                    dlg.OnSendExceptionClick +=
            delegate(object sender, RalsaRen.SendExceptionClickEventArgs ar)
            {
                if (ar.SendExceptionDetails)
                {
                    // Any failure while contacting the web service is swallowed, so a failed
                    // report never blocks the restart step below.
                    try
                    {

                        RalsaRen.RalsaRenWS.Service service = new RalsaRen.RalsaRenWS.Service();
                        service.LogError(string.Format("Error Message:\n{0}\nStack Trace:\n{1}", ar.UnhandledException.Message, ar.UnhandledException.StackTrace));
                        
                    }
                    catch (Exception) { }
                }
                if (ar.RestartApp)
                {
                    // The restart launches a new process from the same executable path, and that
                    // process goes through the same single-instance check.
                    System.Diagnostics.Process.Start(Application.ExecutablePath);
                }
            };

                    RalsaRen.WebUpdate.WebUpdateDlg upDlg = new RalsaRen.WebUpdate.WebUpdateDlg
                    (
                        "http://www.vehicle-search.example/"
                    );

                    // The update dialog is modal, so the main context is created only after it
                    // closes.
                    upDlg.ShowDialog();

                    MainApplicationContext context = new MainApplicationContext();
                    try
                    {
                        // The context may decide not to run, in which case Run is skipped and the
                        // context is only disposed.
                        if (context.ShouldRun)
                            Application.Run(context);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    finally
                    {
                        context.Dispose();
                    }
                }
                else
                {
                    instance.RaiseOtherProcess();
                }
            }

            
        }
    }
}
