/*
 * Tests the sign-in dialog. It covers a refused sign-in through the application context, a
 * remembered user and password stored encrypted in settings.xml and read back, and the language
 * shown when started from another working folder. The constructor moves to the program folder and
 * saves settings.xml. Dispose writes the file back and restores the cultures, so each test starts
 * from the same file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// The sign-in: MainApplicationContext with the licence service stand-in, which refuses, and
    /// the remembered user name and password in settings.xml.
    /// </summary>
    public class SignInTests : IDisposable
    {
        private string _settings;
        private string _saved;
        /// <summary>
        /// Captured when the instance is built. xUnit builds one instance per test, so each test
        /// restores what it found.
        /// </summary>
        private CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

        public SignInTests()
        {
            ResourcesTests.RunFromProgramFolder();
            _settings = PathUtil.GetRealPath("settings.xml");
            _saved = File.ReadAllText(_settings);
        }

        public void Dispose()
        {
            File.WriteAllText(_settings, _saved);
            Thread.CurrentThread.CurrentCulture = _culture;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Fills in the dialog and presses OK, as the OK picture's click does.
        /// </summary>
        private static void SignIn(LogonDialog dlg, bool remember)
        {
            dlg.User = "driver@example.org";
            Find<TextBox>(dlg, "txtPassword").Text = "secret";
            Find<CheckBox>(dlg, "chkRemember").Checked = remember;
            // Invokes the private OK handler directly, with a null sender.
            typeof(LogonDialog).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void RefusedSignInShowsTheAnswerAndOpensNoMainWindow()
        {
            string shown = null;
            int ticks = 0;
            // A Forms timer ticks on the UI thread inside the modal loop the context's constructor
            // runs. That lets it drive the dialog while CreateInstance below is still blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                LogonDialog dlg = (LogonDialog)Application.OpenForms["LogonDialog"];
                if (dlg == null)
                    return;
                // The first tick signs in. Later ticks read the progress text until the refusal
                // appears or about 100 ticks (around 10 s) pass, then close the dialog, which ends
                // the modal loop.
                if (ticks++ == 0)
                {
                    SignIn(dlg, false);
                    return;
                }
                shown = Find<TextBox>(dlg, "lblProgress").Text;
                if (shown == CultureUtil.GetResourceString("BadUserNameOrPassword") || ticks > 100)
                {
                    timer.Stop();
                    dlg.Close();
                }
            };
            timer.Start();

            // The constructor shows the sign-in modally and opens the main window after it.
            Type contextType = typeof(LogonDialog).Assembly.GetType("RalsaRen.MainApplicationContext");
            // nonPublic is true, so the constructor may be non-public.
            object context = Activator.CreateInstance(contextType, true);

            Assert.Equal(CultureUtil.GetResourceString("BadUserNameOrPassword"), shown);
            // ShouldRun is false, so no application loop should follow the refused sign-in.
            Assert.False((bool)contextType.GetProperty("ShouldRun").GetValue(context, null));
            Assert.Null(Application.OpenForms["MainFrm"]);
        }

        [Fact]
        public void RememberedUserAndPasswordAreSavedEncryptedAndRestored()
        {
            using (LogonDialog dlg = new LogonDialog())
            {
                SignIn(dlg, true);
            }

            XmlDocument dom = new XmlDocument();
            dom.Load(_settings);
            string user = dom.DocumentElement.SelectSingleNode("setting[@Key='user_name']").Attributes["Value"].Value;
            string password = dom.DocumentElement.SelectSingleNode("setting[@Key='password']").Attributes["Value"].Value;
            // Neither value may be stored as the plain text that was typed.
            Assert.DoesNotContain("driver", user);
            Assert.NotEqual("secret", password);

            using (LogonDialog dlg = new LogonDialog())
            {
                // A new dialog reads the stored values back, decrypted, and ticks the remember box
                // again.
                Assert.Equal("driver@example.org", dlg.User);
                Assert.Equal("secret", dlg.Password);
                Assert.True(Find<CheckBox>(dlg, "chkRemember").Checked);
                SignIn(dlg, true);
            }
            // Not a fixed cipher of the processor id: the same password is stored differently.
            dom.Load(_settings);
            Assert.NotEqual(password, dom.DocumentElement.SelectSingleNode("setting[@Key='password']").Attributes["Value"].Value);
        }

        [Fact]
        public void DialogStartedFromAnotherFolderShowsTheProgramsLanguage()
        {
            // Stores French as the language before the dialog opens.
            File.WriteAllText(_settings, _saved.Replace("de-DE", "fr-FR"));
            // Moves the working folder away so the dialog has to find settings.xml through the
            // program's own folder.
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                using (LogonDialog dlg = new LogonDialog())
                {
                    dlg.Show();
                    Assert.True(Find<RadioButton>(dlg, "rdbFrench").Checked);
                }
            }
            finally
            {
                // Returns to the program folder for the tests that follow.
                ResourcesTests.RunFromProgramFolder();
            }
        }
    }
}
