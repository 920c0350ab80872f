/*
 * Opens the sign-in dialog, the main window and the options window from the program's folder. It
 * checks their texts, pictures, stored settings and per-language resources, and also fills the
 * embedded detail template from a CarDetail. Window tests run through WithSettings, which moves to
 * the program folder, restores settings.xml and the cultures afterwards, and collects UI-thread
 * errors. FindMissingPictures adds to the same error list, which is asserted empty at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using RalsaRen.Common;
using RalsaRen.CustomObjects;
using RalsaRen.RalsaRenWS;
using Xunit;

namespace RalsaRen.Tests
{
    /// <summary>
    /// What the program reads from its folder and its resources: the string resources, the
    /// designer pictures, Images, settings.xml and the detail page template.
    /// </summary>
    public class ResourcesTests
    {
        /// <summary>
        /// The sign-in's flags, in the order pbEnglish, pbGerman, pbFrench, pbRomanian.
        /// </summary>
        private static readonly string[] Languages = { "en-GB", "de-DE", "fr-FR", "ro-RO" };

        /// <summary>
        /// Pictures that do not load, and errors the windows raise while they load.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        /// <summary>
        /// "__Internal" resolves the symbol in the running process itself, so this call only works
        /// under Mono.
        /// </summary>
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        /// <summary>
        /// Under the test host, Application.ExecutablePath (Mono: the command line's first
        /// argument) names the host: this makes it name the program in the test's folder, and
        /// makes that folder the working one, as when the program is started from its folder.
        /// </summary>
        internal static void RunFromProgramFolder()
        {
            // Sets argc to 1, with the program's executable in the test folder as argv[0].
            mono_runtime_set_main_args(1, new string[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RalsaRen.exe") });
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants. If no control has that name, indexing the empty result
            // throws and the test fails.
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Lists the pictures that do not load: of every picture box, and of every ASPictureBox
        /// also the hover picture it swaps to.
        /// </summary>
        private void FindMissingPictures(Control parent)
        {
            // Each child is checked and then recursed into, so pictures at any depth are covered.
            foreach (Control c in parent.Controls)
            {
                PictureBox pb = c as PictureBox;
                ASPictureBox asp = c as ASPictureBox;
                try
                {
                    if (pb != null && pb.ImageLocation != null)
                    {
                        // Image.FromFile throws FileNotFoundException for a missing file. The
                        // image is disposed at once.
                        using (Image.FromFile(pb.ImageLocation)) { }
                    }
                    if (asp != null && asp.ImageLocation != null)
                    {
                        // Setting Selected makes the box switch to its hover picture. The old
                        // value is put back afterwards so the window is left as it was.
                        bool selected = asp.Selected;
                        asp.Selected = true;
                        // Only FileNotFoundException is caught, so a wrong hover path fails the
                        // test here instead of being recorded.
                        Assert.Contains("_hover_gold", asp.ImageLocation);
                        using (Image.FromFile(asp.ImageLocation)) { }
                        asp.Selected = selected;
                    }
                }
                catch (FileNotFoundException e)
                {
                    _errors.Add(e.Message);
                }
                FindMissingPictures(c);
            }
        }

        /// <summary>
        /// Runs a job on the program's settings.xml and cultures and puts both back afterwards. An
        /// error in a window's Load (Mono would close every window) is recorded instead.
        /// </summary>
        private void WithSettings(Action<string> job)
        {
            RunFromProgramFolder();
            string settings = PathUtil.GetRealPath("settings.xml");
            // Written back in the finally block even when the job throws.
            string saved = File.ReadAllText(settings);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            // Collects exceptions raised on the UI thread instead of letting them reach the
            // default handler.
            ThreadExceptionEventHandler onError = delegate(object sender, ThreadExceptionEventArgs e) { _errors.Add(e.Exception.Message); };
            Application.ThreadException += onError;
            try
            {
                job(settings);
            }
            finally
            {
                Application.ThreadException -= onError;
                File.WriteAllText(settings, saved);
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
            // Checked after the restore, so a failure still leaves settings.xml and the cultures
            // as they were.
            Assert.Empty(_errors);
        }

        private static string Setting(string settings, string key)
        {
            XmlDocument dom = new XmlDocument();
            dom.Load(settings);
            // Picks the root's setting child whose Key matches. A missing key throws
            // NullReferenceException.
            return dom.DocumentElement.SelectSingleNode(string.Format("setting[@Key='{0}']", key)).Attributes["Value"].Value;
        }

        [Fact]
        public void SignInFlagsChangeTextsAndPicturesInEachLanguage()
        {
            string[] flags = { "pbEnglish", "pbGerman", "pbFrench", "pbRomanian" };
            string[] userName = { "User name", "Benutzername", "Nom d'utilisateur", "Nume utilizator" };
            ResourceManager rm = new ResourceManager("RalsaRen.Resources.RalsaRen", typeof(MainFrm).Assembly);
            // With tryParents false this is the invariant set alone, used as the full list of
            // keys.
            ResourceSet neutral = rm.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            WithSettings(delegate(string settings)
            {
                using (LogonDialog dlg = new LogonDialog())
                {
                    dlg.Show();
                    Assert.NotNull(dlg.BackgroundImage);
                    for (int i = 0; i < flags.Length; i++)
                    {
                        // Control.OnClick is protected, so it is invoked through reflection to
                        // raise Click as a mouse click would.
                        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(Find<PictureBox>(dlg, flags[i]), new object[] { EventArgs.Empty });
                        // Lets queued messages run so the click handler's updates are in place
                        // before the checks.
                        Application.DoEvents();

                        Assert.Equal(userName[i], Find<Label>(dlg, "lblUserName").Text);
                        // The OK button's picture comes from a folder named after the culture.
                        Assert.Contains(Path.DirectorySeparatorChar + Languages[i] + Path.DirectorySeparatorChar, Find<PictureBox>(dlg, "pbOK").ImageLocation);
                        FindMissingPictures(dlg);
                        // A flag click writes the language to settings.xml straight away.
                        Assert.Equal(Languages[i], Setting(settings, "language"));
                        // Each language holds every key itself (English is the neutral set).
                        ResourceSet own = rm.GetResourceSet(new CultureInfo(Languages[i]), true, false) ?? neutral;
                        foreach (DictionaryEntry entry in neutral)
                        {
                            // Every neutral key must be non-empty in the culture's own set. The
                            // message names the culture and the key.
                            Assert.False(string.IsNullOrEmpty(own.GetString((string)entry.Key)), Languages[i] + " " + entry.Key);
                        }
                    }
                }
            });
        }

        [Fact]
        public void MainWindowOpensInEachLanguage()
        {
            string[] advancedSearch = { "Advanced search", "Erweiterte Suche", "Recherche avancée", "Căutare avansată" };
            LicenseData license = new LicenseData();
            license.User = new UserData();
            license.User.Name = "tester";
            license.User.AccountTypeName = "Pro";
            // An expiry ahead of today, so the licence counts as current.
            license.User.AccountExpirationDate = DateTime.Today.AddDays(30);
            WithSettings(delegate(string settings)
            {
                // A fresh database, whatever an earlier test left in it.
                File.Delete(PathUtil.GetRealPath(@"Data\Data.mdb"));
                for (int i = 0; i < Languages.Length; i++)
                {
                    // Both cultures are set before the window is constructed, because it takes its
                    // texts at creation.
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Languages[i]);
                    using (MainFrm frm = new MainFrm(license))
                    {
                        frm.Show();
                        Application.DoEvents();

                        Assert.Equal(advancedSearch[i], Find<LinkLabel>(frm, "lnkAdvSearch").Text);
                        Assert.NotNull(Find<PictureBox>(frm, "pbHeaderCenter").BackgroundImage);
                        FindMissingPictures(frm);
                        // The settings the main window takes over from settings.xml.
                        Assert.Equal(int.Parse(Setting(settings, "low_priority")), AppSettings.QueryLowPriority);
                    }
                }
            });
        }

        [Fact]
        public void OptionsShowSettingsAndSaveAChange()
        {
            AppSettings.AccountTypeName = "Trial";
            WithSettings(delegate(string settings)
            {
                using (OptionsFrm frm = new OptionsFrm())
                {
                    frm.Show();
                    Assert.NotNull(Find<PictureBox>(frm, "pictureBox1").Image);
                    NumericUpDown high = Find<NumericUpDown>(frm, "nudHigh");
                    Assert.Equal(decimal.Parse(Setting(settings, "high_priority")), high.Value);
                    Assert.Equal(decimal.Parse(Setting(settings, "low_priority")), Find<NumericUpDown>(frm, "nudLow").Value);
                    Assert.Equal(bool.Parse(Setting(settings, "show_hints")), Find<CheckBox>(frm, "chkShowHints").Checked);

                    high.Value = 450;
                    // PerformClick raises Click. Apply has to update AppSettings and settings.xml,
                    // as the next two checks show.
                    Find<Button>(frm, "btnApply").PerformClick();

                    Assert.Equal(450, AppSettings.QueryHighPriority);
                    Assert.Equal("450", Setting(settings, "high_priority"));
                }
            });
        }

        [Fact]
        public void TemplateTurnsADetailIntoThePage()
        {
            // The template is an embedded resource, read whole.
            string template = new StreamReader(typeof(MainFrm).Assembly.GetManifestResourceStream("RalsaRen.Template.template.html")).ReadToEnd();
            CarDetail cd = new CarDetail();
            DetailSection engine = new DetailSection();
            engine.DetailSectionName = "Motor";
            engine.Details.Add(new Detail("Leistung", "90 kW"));
            // A detail with an empty name becomes one cell spanning both columns.
            engine.Details.Add(new Detail(string.Empty, "Scheckheftgepflegt"));
            DetailSection unnamed = new DetailSection();
            // A section without a name gets its table but no h2 heading.
            unnamed.Details.Add(new Detail("Farbe", "Blau"));
            cd.Sections.Add(engine);
            cd.Sections.Add(unnamed);
            cd.PictureLinks.Add("http://www.autolist.example/pic/1.jpg");
            cd.PictureLinks.Add("http://www.autolist.example/pic/2.jpg");

            // Normalises line endings so the expected text can use \n alone.
            string page = TemplateUtil.ProcessTemplate(template, cd).Replace("\r\n", "\n");

            Assert.Contains("<h2>Motor</h2>\n"
                + "<table><tr><td class=\"name\">Leistung</td><td>90 kW</td></tr><tr><td colspan=\"2\">Scheckheftgepflegt</td></tr></table>\n\n"
                + "<table><tr><td class=\"name\">Farbe</td><td>Blau</td></tr></table>\n\n"
                + "<p><img src=\"http://www.autolist.example/pic/1.jpg\" width=\"320\"> <img src=\"http://www.autolist.example/pic/2.jpg\" width=\"320\"> </p>", page);
            // ProcessTemplate fills every "{@" token, while plain brace tokens are left in the
            // page.
            Assert.DoesNotContain("{@", page);
            // Left for the main window: the captions, and the language list its handlers call.
            foreach (string part in new string[] { "{make}", "{price}", "{text_make}", "{text_price}", "{translate}", "<select id=\"ddlLanguage\">",
                "<option value=\"en\">", "function GetSelectedLanguage()", "function SetSelectedLanguage(lang)" })
            {
                Assert.Contains(part, page);
            }
        }
    }
}
