/*
 * Shows a borderless logon form that collects a user name and password, can remember them
 * encrypted in settings.xml beside the executable, and lets the user pick one of four interface
 * languages. The constructor reads the first processor's ProcessorId through WMI and uses it as
 * the encryption password, then restores any saved credentials. Load reads the saved language and
 * process_details from the same file into the shared dom field. Choosing a language switches the
 * thread cultures, relabels the controls and writes the choice back. OK validates the fields,
 * rewrites or removes the stored credentials, disables the inputs and raises OkClicked; the
 * listener reports through SetProgress and calls Reset to re-enable the form.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Xml;
using System.Management;
using System.IO;
using System.Globalization;
using System.Threading;


using RalsaRen.RalsaRenWS;
using RalsaRen.Common;

namespace RalsaRen
{
    public class LogonDialog  : System.Windows.Forms.Form
    {
        public RalsaRenWS.UserData UserProfile;
        /// <summary>
        /// Holds the ProcessorId of the first processor WMI returns, or stays empty if none is
        /// returned; it is the password for EncryptString and DecryptString, so saved credentials
        /// only decrypt where the same id is reported.
        /// </summary>
        string _uid;
        #region "Windows designer"
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Panel panelCenter;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.LinkLabel lnkRegister;
		private System.Windows.Forms.CheckBox chkRemember;
		private System.Windows.Forms.PictureBox pbGerman;
		private System.Windows.Forms.PictureBox pbEnglish;
		private System.Windows.Forms.PictureBox pbFrench;
		private System.Windows.Forms.PictureBox pbRomanian;
		private System.Windows.Forms.RadioButton rdbGerman;
		private System.Windows.Forms.RadioButton rdbEnglish;
		private System.Windows.Forms.RadioButton rdbFrench;
		private System.Windows.Forms.RadioButton rdbRomanian;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblLoginInfo;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox lblProgress;
        private System.Windows.Forms.PictureBox pbOK;
        private System.Windows.Forms.PictureBox pbCancel;
		private System.Windows.Forms.LinkLabel lnkForgotPassword;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        #endregion

		/// <summary>
		/// Raised by OkPressed only after both fields are filled and settings.xml has been updated;
		/// the subscriber performs the actual logon.
		/// </summary>
		public event EventHandler OkClicked;
        /// <summary>
        /// Shared by LogonDialog_Load and SaveLanguage; it stays without a root element until Load
        /// finds an existing settings file, and SaveLanguage does nothing until then. The
        /// constructor and OkPressed use their own local documents instead.
        /// </summary>
        private XmlDocument dom = new XmlDocument();
		
		/// <summary>
		/// The processor id is read before the credentials are restored, because DecryptString
		/// needs it as its password; InitializeComponent must run before the restore because the
		/// restore writes into the text boxes.
		/// </summary>
		public LogonDialog()
		{
            _uid = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                // Keeps the first id found, so on a machine with several processors the later
                // instances are ignored.
                if (_uid == string.Empty)
                {
                    _uid = mo.Properties["ProcessorId"].Value.ToString();
                }
            }



			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            //
			// Restore the remembered credentials; clear them in case of failure.
			//
            string filePath = String.Format("{0}\\settings.xml", System.IO.Path.GetDirectoryName(Application.ExecutablePath));

            // Without a settings file the text boxes stay empty and Remember stays unchecked.
            if (File.Exists(filePath))
            {
                XmlDocument dom = new XmlDocument();
                dom.Load(filePath);

                // Any failure while reading or decrypting, such as bad Base64 or data protected
                // under another Windows user, empties both boxes; Remember may still be ticked if
                // the user name was read before the password failed.
                try
                {
                    XmlNode userName = dom.DocumentElement.SelectSingleNode("setting[@Key='user_name']");

                    if (userName != null)
                    {
                        // A stored user name is what ticks Remember, so the next OK keeps saving
                        // until the user unticks it.
                        this.txtUser.Text = DecryptString(userName.Attributes["Value"].Value, _uid);
                        this.chkRemember.Checked = true;
                    }

                    XmlNode password = dom.DocumentElement.SelectSingleNode("setting[@Key='password']");

                    if (password != null)
                    {
                        this.txtPassword.Text = DecryptString(password.Attributes["Value"].Value, _uid);
                    }
                }
                catch
                {
                    this.txtUser.Text = string.Empty;
                    this.txtPassword.Text = string.Empty;
                }
            }
		}

        /// <summary>
        /// Exposes the processor id used as the encryption password.
        /// </summary>
        public string UID
        {
            get { return _uid; }
        }

        /// <summary>
        /// The setter lets a caller prefill the user name box.
        /// </summary>
        public string User
        {
            get { return this.txtUser.Text; }
            set { this.txtUser.Text = value; }
        }

        public string Password
        {
            get { return this.txtPassword.Text; }
        }

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			OkPressed();
		}
		
		/// <summary>
		/// Checks the user name before the password and stops at the first empty one without
		/// raising OkClicked. Credentials are only written when settings.xml already exists; this
		/// method never creates the file.
		/// </summary>
		private void OkPressed()
		{
			if(this.txtUser.Text.Length == 0)
			{
				ShowUserRequired();
				return;
			}
			if(txtPassword.Text == string.Empty)
			{
				ShowPasswordRequired();
				return;
			}

            string filePath = String.Format("{0}\\settings.xml", System.IO.Path.GetDirectoryName(Application.ExecutablePath));

            if (File.Exists(filePath))
            {
                XmlDocument dom = new XmlDocument();
                dom.Load(filePath);

                // When Remember is ticked, both setting elements are created if absent and their
                // Value attributes are then overwritten with the encrypted text.
                if (this.chkRemember.Checked)
                {
                    XmlNode userName = dom.DocumentElement.SelectSingleNode("setting[@Key='user_name']");

                    if (userName == null)
                    {
                        // The new node has the shape setting with Key="user_name" and an empty
                        // Value, appended under the root, which is the form the later XPath
                        // lookups and the constructor expect.
                        userName = dom.CreateElement("setting");
                        XmlAttribute attribute = dom.CreateAttribute("Key");
                        attribute.Value = "user_name";
                        userName.Attributes.Append(attribute);
                        XmlAttribute valueAttribute = dom.CreateAttribute("Value");
                        valueAttribute.Value = string.Empty;
                        userName.Attributes.Append(valueAttribute);
                        dom.DocumentElement.AppendChild(userName);
                    }

                    XmlNode password = dom.DocumentElement.SelectSingleNode("setting[@Key='password']");

                    if (password == null)
                    {
                        password = dom.CreateElement("setting");
                        XmlAttribute attribute = dom.CreateAttribute("Key");
                        attribute.Value = "password";
                        password.Attributes.Append(attribute);
                        XmlAttribute valueAttribute = dom.CreateAttribute("Value");
                        valueAttribute.Value = string.Empty;
                        password.Attributes.Append(valueAttribute);
                        dom.DocumentElement.AppendChild(password);
                    }

                    userName.Attributes["Value"].Value = EncryptString(this.txtUser.Text, _uid);
                    password.Attributes["Value"].Value = EncryptString(this.txtPassword.Text, _uid);
                }
                else
                {
                    // With Remember unticked, both settings are removed, so the next start shows
                    // empty fields and an unticked box.
                    if (dom.DocumentElement.SelectSingleNode("setting[@Key='user_name']") != null)
                    {
                        dom.DocumentElement.RemoveChild(dom.DocumentElement.SelectSingleNode("setting[@Key='user_name']"));
                    }

                    if (dom.DocumentElement.SelectSingleNode("setting[@Key='password']") != null)
                    {
                        dom.DocumentElement.RemoveChild(dom.DocumentElement.SelectSingleNode("setting[@Key='password']"));
                    }
                }

                dom.Save(filePath);
            }

            // The controls are disabled so another click or Enter cannot start a second logon
            // while listeners run; DoEvents lets the disabled state paint before the synchronous
            // event call.
            this.txtUser.Enabled = false;
            this.txtPassword.Enabled = false;
            this.pbOK.Enabled = false;
            this.pbCancel.Enabled = false;
            Application.DoEvents();

			OnOkClicked(this, new EventArgs());
		}

        /// <summary>
        /// The pipeline runs from UTF-16 bytes through Rijndael, then DPAPI for the current user,
        /// then Base64. The key and the IV each take 16 bytes from the same PasswordDeriveBytes
        /// stream, in that order, so DecryptString must draw them the same way.
        /// </summary>
        public string EncryptString(string InputText, string Password)
        {
            // Create Rijndael class to create keys
            // from the password and to encrypt

            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            // Get the bytes of the string
            byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);

            // The salt is the ASCII digits of the password length; for example, a 16-character id
            // gives the salt "16", the two bytes 0x31 and 0x36.
            byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

            // Password constructor allows the specification
            // of a binary salt value.
            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

            // Create an encryptor from the Rijndael key
            // and IV objects
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(
                SecretKey.GetBytes(16), SecretKey.GetBytes(16));


            // Open a memory stream to receive the passed
            // ciphertext bytes
            MemoryStream memoryStream = new MemoryStream();

            // Create a special encrypting stream based
            // on the memory stream and the rijndael encryptor
            CryptoStream cryptoStream = new CryptoStream(
                memoryStream, Encryptor, CryptoStreamMode.Write);

            // Encrypt the plaintext data
            cryptoStream.Write(PlainText, 0, PlainText.Length);

            // Although we're working with memory, we can call FlushFinalBlock
            // rather than just Flush to ensure all the content has been
            // moved into the output buffer
            cryptoStream.FlushFinalBlock();

            // Move the content of the memory stream into a byte array
            byte[] CipherBytes = memoryStream.ToArray();

            // Close the memory stream
            memoryStream.Close();

            // Close the encrypting stream
            cryptoStream.Close();

            // The key above comes from the processor id, which anyone can read, so the cipher text
            // is protected once more with the user's own key (DPAPI) before it is stored.
            return Convert.ToBase64String(ProtectedData.Protect(CipherBytes, null, DataProtectionScope.CurrentUser));
        }
        /// <summary>
        /// Reverses EncryptString step by step: Base64 decode, DPAPI unprotect, then Rijndael with
        /// a key and IV derived from the same password and salt in the same order.
        /// </summary>
        public string DecryptString(string InputText, string Password)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();

            // Unprotect succeeds only for the Windows user who protected the data; otherwise it
            // throws, which the constructor catches and answers by clearing the fields.
            byte[] EncryptedData = ProtectedData.Unprotect(Convert.FromBase64String(InputText), null, DataProtectionScope.CurrentUser);

            byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

            // The first 16 derived bytes are the key and the next 16 are the IV, matching the
            // order used when encrypting.
            ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(
                SecretKey.GetBytes(16), SecretKey.GetBytes(16));

            MemoryStream memoryStream = new MemoryStream(EncryptedData);

            CryptoStream cryptoStream = new CryptoStream(
                memoryStream, Decryptor, CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold EncryptedData;
            // DecryptedData is never longer than EncryptedData.
            byte[] PlainText = new byte[EncryptedData.Length];

            // DecryptedCount is the number of plaintext bytes returned after padding is removed,
            // and only that prefix of the buffer is turned back into text.
            int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);

            memoryStream.Close();
            cryptoStream.Close();

            // Convert the decrypted bytes into a plaintext string
            return System.Text.Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
        }
		/// <summary>
		/// Closes the form without raising OkClicked.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		
		private void OnOkClicked(object sender, EventArgs e)
		{
			if (OkClicked != null)
			{
				OkClicked(sender, e);
			}
		}

		/// <summary>
		/// Re-enables the inputs and buttons that OkPressed disabled, so a listener can call it
		/// after a failed logon; it is skipped while the form is being disposed.
		/// </summary>
		public void Reset()
		{
            if (!Disposing)
            {
                Application.DoEvents();
                this.txtUser.Enabled = true;
                this.txtPassword.Enabled = true;
                this.pbOK.Enabled = true;
                this.pbCancel.Enabled = true;
            }
		}

		/// <summary>
		/// Focuses the empty field and shows the localized alert from CultureUtil in lblProgress.
		/// </summary>
		private void ShowUserRequired()
		{
            if (!Disposing)
            {
                txtUser.Focus();
                SetProgress(CultureUtil.GetResourceString("UserAlert"));
            }
		}

		private void ShowPasswordRequired()
		{
            if (!Disposing)
            {
                txtPassword.Focus();
                SetProgress(CultureUtil.GetResourceString("PasswordAlert"));
            }
		}
		/// <summary>
		/// True only when both the user name and the password are non-empty.
		/// </summary>
		private bool IsEntryComplete()
		{
			bool isDataAvailable = false;

			if((txtUser.Text != string.Empty) && (txtPassword.Text != string.Empty))
			{
				isDataAvailable = true;
			}
			return isDataAvailable;
		}

		/// <summary>
		/// On Enter, a complete entry submits, an empty user name shows the alert, and otherwise
		/// focus moves on to the password. The key is marked handled and suppressed so the text box
		/// does not process it further.
		/// </summary>
		private void txtUser_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (IsEntryComplete())
                {
                    OkPressed();
                }
                else if (txtUser.Text == string.Empty)
                {
                    ShowUserRequired();
                    Application.DoEvents();
                }
                else
                {
                    txtPassword.Focus();
                }
                e.Handled = true;
                e.SuppressKeyPress = true;						
            }
        }

        /// <summary>
        /// On Enter, if the password is filled but the user name is empty, neither branch runs;
        /// only the key is suppressed and nothing is shown.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (IsEntryComplete())
                {
                    OkPressed();
                }
                else if (txtPassword.Text == string.Empty)
                {
                    ShowPasswordRequired();
                    Application.DoEvents();
                }
                e.Handled = true;
                e.SuppressKeyPress = true;						
            }
        }

		/// <summary>
		/// Focuses the first empty field; when both were restored from settings, the default focus
		/// is kept.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
            this.ShowIcon = false;
			if (this.txtUser.Text == string.Empty)
            {
                this.txtUser.Focus();
            }
            else if (this.txtPassword.Text == string.Empty)
            {
                this.txtPassword.Focus();
            }
			base.OnShown (e);
		}

		/// <summary>
		/// Public so the OkClicked listener can report progress or errors in the read-only box.
		/// </summary>
		public void SetProgress(string text)
		{
            this.lblProgress.Text = text;
		}

		/// <summary>
		/// Opens the registration page in the default browser, passing the current UI culture name
		/// as the lang parameter.
		/// </summary>
		private void lnkRegister_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            System.Diagnostics.Process.Start(String.Format("http://www.product-site.example/Register.aspx?lang={0}", Thread.CurrentThread.CurrentUICulture));
		}

		/// <summary>
		/// Reloads settings.xml before editing it, so credentials saved by OkPressed after Load are
		/// not overwritten by the older copy in dom. The file must already contain a language
		/// setting.
		/// </summary>
		private void SaveLanguage(string language)
		{
			if (dom.DocumentElement == null)
			{
				return;
			}
			string filePath = String.Format("{0}\\settings.xml", System.IO.Path.GetDirectoryName(Application.ExecutablePath));
			// Read again, so that what OK saved since the dialog loaded is kept.
			dom.Load(filePath);
			dom.DocumentElement.SelectSingleNode("setting[@Key='language']").Attributes["Value"].Value = language;
            dom.Save(filePath);
		}

		/// <summary>
		/// Points the flag images at their files. If settings.xml exists, the saved language is
		/// matched case-insensitively and its radio is checked, which fires its handler and so
		/// calls SetCulture and SaveLanguage; an unknown value leaves every radio unchecked and the
		/// culture unchanged. It also parses process_details into AppSettings.ProcessDetails.
		/// </summary>
		private void LogonDialog_Load(object sender, System.EventArgs e)
		{
            pbEnglish.ImageLocation = PathUtil.GetRealPath(@"Images\design\flags\en-GB.gif");
			pbFrench.ImageLocation = PathUtil.GetRealPath(@"Images\design\flags\fr-FR.gif");
			pbGerman.ImageLocation = PathUtil.GetRealPath(@"Images\design\flags\de-DE.gif");
			pbRomanian.ImageLocation = PathUtil.GetRealPath(@"Images\design\flags\ro-RO.gif");



            if (File.Exists(PathUtil.GetRealPath("settings.xml")))
            {
                this.dom.Load(PathUtil.GetRealPath("settings.xml"));
                XmlNode tmpNode = this.dom.DocumentElement.SelectSingleNode("setting[@Key='language']");
                switch (tmpNode.Attributes["Value"].Value.ToLower())
                {
                    case "en-gb":
                        rdbEnglish.Checked = true;
                        break;
                    case "de-de":
                        rdbGerman.Checked = true;
                        break;
                    case "fr-fr":
                        rdbFrench.Checked = true;
                        break;
                    case "ro-ro":
                        rdbRomanian.Checked = true;
                        break;
                    default:
                        break;
                }

                tmpNode = this.dom.DocumentElement.SelectSingleNode("setting[@Key='process_details']");
                AppSettings.ProcessDetails = bool.Parse(tmpNode.Attributes["Value"].Value);
            }
			else
			{
				// Without a settings file, German is selected and its handler is called again
				// explicitly; SaveLanguage then returns at once, because dom was never loaded.
				this.rdbGerman.Checked = true;
				this.rdbGerman_CheckedChanged(null, null);
			}
		}
        /// <summary>
        /// Reads the label texts from the RalsaRen resources for the current UI culture. The OK and
        /// Cancel images are loaded from a folder named by the culture's IETF tag, for example
        /// Images\design\de-DE\ok_gold.gif for de-DE. These images are set only here, so the
        /// buttons stay blank until a culture is chosen.
        /// </summary>
        private void BindTextControls()
        {
            ResourceManager resourceManager = new ResourceManager("RalsaRen.Resources.RalsaRen", typeof(LogonDialog).Assembly);

            // Label text
            this.lblLoginInfo.Text = resourceManager.GetString("LoginInfo", Thread.CurrentThread.CurrentUICulture);

            this.lblUserName.Text = resourceManager.GetString("UserName", Thread.CurrentThread.CurrentUICulture);

            this.lblPassword.Text = resourceManager.GetString("Password", Thread.CurrentThread.CurrentUICulture);

            //CheckBox Text
            this.chkRemember.Text = resourceManager.GetString("RememberMe", Thread.CurrentThread.CurrentUICulture);

            //LinkLabel Text
            this.lnkRegister.Text = resourceManager.GetString("Register", Thread.CurrentThread.CurrentUICulture);

            this.lnkForgotPassword.Text = resourceManager.GetString("ForgotPassword", Thread.CurrentThread.CurrentUICulture);

			this.pbOK.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\ok_gold.gif", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
			this.pbCancel.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\exit_gold.gif", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
 
        }
        /// <summary>
        /// Sets both cultures so that formatting and resource lookup agree, then rebinds the texts.
        /// </summary>
        private void SetCulture(string cultureName)
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture(cultureName);
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CreateSpecificCulture(cultureName);
            BindTextControls();
        }

		/// <summary>
		/// CheckedChanged fires both for the radio being unchecked and for the one being checked,
		/// and each handler saves its own language either way, so one switch writes the file more
		/// than once.
		/// </summary>
		private void rdbEnglish_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbEnglish.Checked)
			{
                SetCulture("en-GB");
			}
			this.SaveLanguage("en-GB");
		}

		private void rdbFrench_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbFrench.Checked)
			{
                SetCulture("fr-FR");
			}
			this.SaveLanguage("fr-FR");
		}

		private void rdbRomanian_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbRomanian.Checked)
			{
                SetCulture("ro-RO");
			}
			this.SaveLanguage("ro-RO");
		}

		private void rdbGerman_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbGerman.Checked)
			{
                SetCulture("de-DE");
			}
			this.SaveLanguage("de-DE");
		}

		/// <summary>
		/// The flag click checks the radio, which already fires its handler, and then calls the
		/// handler directly, so the culture is applied and saved twice.
		/// </summary>
		private void pbGerman_Click(object sender, System.EventArgs e)
		{
			this.rdbGerman.Checked = true;
			this.rdbGerman_CheckedChanged(null, null);
		}

		private void pbEnglish_Click(object sender, System.EventArgs e)
		{
			this.rdbEnglish.Checked = true;
			this.rdbEnglish_CheckedChanged(null, null);
		}

		private void pbFrench_Click(object sender, System.EventArgs e)
		{
			this.rdbFrench.Checked = true;
			this.rdbFrench_CheckedChanged(null, null);
		}

		private void pbRomanian_Click(object sender, System.EventArgs e)
		{
			this.rdbRomanian.Checked = true;
			this.rdbRomanian_CheckedChanged(null, null);
		}
		/// <summary>
		/// Opens the password-reset page, passing the UI culture's IETF tag as the lang parameter.
		/// </summary>
		private void lnkForgotPassword_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            Process.Start(String.Format("http://product-site.example/ForgotPassword.aspx?lang={0}", Thread.CurrentThread.CurrentUICulture.IetfLanguageTag));
		}

		#region "Windows designer"
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are disposed when disposing is true; the base class finishes
			// the cleanup.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region "Windows designer"
		/// <summary>
		/// Builds and wires the controls: the Enter handlers on both text boxes, the language
		/// radios and flag pictures, pbOK to btnOK_Click, pbCancel to btnCancel_Click, and Load.
		/// The form has no border and no control box.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonDialog));
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lnkRegister = new System.Windows.Forms.LinkLabel();
            this.panelCenter = new System.Windows.Forms.Panel();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblLoginInfo = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkRemember = new System.Windows.Forms.CheckBox();
            this.rdbGerman = new System.Windows.Forms.RadioButton();
            this.rdbEnglish = new System.Windows.Forms.RadioButton();
            this.rdbFrench = new System.Windows.Forms.RadioButton();
            this.rdbRomanian = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbRomanian = new System.Windows.Forms.PictureBox();
            this.pbGerman = new System.Windows.Forms.PictureBox();
            this.pbFrench = new System.Windows.Forms.PictureBox();
            this.pbEnglish = new System.Windows.Forms.PictureBox();
            this.lblProgress = new System.Windows.Forms.TextBox();
            this.pbOK = new System.Windows.Forms.PictureBox();
            this.pbCancel = new System.Windows.Forms.PictureBox();
            this.lnkForgotPassword = new System.Windows.Forms.LinkLabel();
            this.panelCenter.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRomanian)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGerman)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFrench)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEnglish)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCancel)).BeginInit();
            this.SuspendLayout();
            this.txtUser.AcceptsReturn = true;
            this.txtUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUser.Location = new System.Drawing.Point(104, 53);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(160, 20);
            this.txtUser.TabIndex = 0;
            this.txtUser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUser_KeyDown);
            this.lnkRegister.AutoSize = true;
            this.lnkRegister.BackColor = System.Drawing.Color.Transparent;
            this.lnkRegister.Location = new System.Drawing.Point(262, 308);
            this.lnkRegister.Name = "lnkRegister";
            this.lnkRegister.Size = new System.Drawing.Size(46, 13);
            this.lnkRegister.TabIndex = 3;
            this.lnkRegister.TabStop = true;
            this.lnkRegister.Text = "Register";
            this.lnkRegister.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRegister_LinkClicked);
            this.panelCenter.BackColor = System.Drawing.Color.Transparent;
            this.panelCenter.Controls.Add(this.lblPassword);
            this.panelCenter.Controls.Add(this.lblUserName);
            this.panelCenter.Controls.Add(this.lblLoginInfo);
            this.panelCenter.Controls.Add(this.txtPassword);
            this.panelCenter.Controls.Add(this.txtUser);
            this.panelCenter.Location = new System.Drawing.Point(0, 97);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(318, 109);
            this.panelCenter.TabIndex = 3;
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPassword.Location = new System.Drawing.Point(16, 81);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(65, 13);
            this.lblPassword.TabIndex = 20;
            this.lblPassword.Text = "Password:";
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserName.Location = new System.Drawing.Point(16, 56);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(41, 13);
            this.lblUserName.TabIndex = 18;
            this.lblUserName.Text = "Email:";
            this.lblLoginInfo.Location = new System.Drawing.Point(12, 13);
            this.lblLoginInfo.Name = "lblLoginInfo";
            this.lblLoginInfo.Size = new System.Drawing.Size(296, 31);
            this.lblLoginInfo.TabIndex = 19;
            this.lblLoginInfo.Text = "Please enter you username and password to login into your account. If you don\'t h" +
                "ave one click on ";
            this.txtPassword.AcceptsReturn = true;
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPassword.Location = new System.Drawing.Point(104, 78);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(160, 20);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            this.chkRemember.AutoSize = true;
            this.chkRemember.BackColor = System.Drawing.Color.Transparent;
            this.chkRemember.Location = new System.Drawing.Point(101, 199);
            this.chkRemember.Name = "chkRemember";
            this.chkRemember.Size = new System.Drawing.Size(89, 17);
            this.chkRemember.TabIndex = 8;
            this.chkRemember.Text = "remember me";
            this.chkRemember.UseVisualStyleBackColor = false;
            this.rdbGerman.AutoSize = true;
            this.rdbGerman.Location = new System.Drawing.Point(10, 12);
            this.rdbGerman.Name = "rdbGerman";
            this.rdbGerman.Size = new System.Drawing.Size(14, 13);
            this.rdbGerman.TabIndex = 13;
            this.rdbGerman.TabStop = true;
            this.rdbGerman.UseVisualStyleBackColor = true;
            this.rdbGerman.CheckedChanged += new System.EventHandler(this.rdbGerman_CheckedChanged);
            this.rdbEnglish.AutoSize = true;
            this.rdbEnglish.Location = new System.Drawing.Point(93, 12);
            this.rdbEnglish.Name = "rdbEnglish";
            this.rdbEnglish.Size = new System.Drawing.Size(14, 13);
            this.rdbEnglish.TabIndex = 14;
            this.rdbEnglish.TabStop = true;
            this.rdbEnglish.UseVisualStyleBackColor = true;
            this.rdbEnglish.CheckedChanged += new System.EventHandler(this.rdbEnglish_CheckedChanged);
            this.rdbFrench.AutoSize = true;
            this.rdbFrench.Location = new System.Drawing.Point(172, 12);
            this.rdbFrench.Name = "rdbFrench";
            this.rdbFrench.Size = new System.Drawing.Size(14, 13);
            this.rdbFrench.TabIndex = 15;
            this.rdbFrench.TabStop = true;
            this.rdbFrench.UseVisualStyleBackColor = true;
            this.rdbFrench.CheckedChanged += new System.EventHandler(this.rdbFrench_CheckedChanged);
            this.rdbRomanian.AutoSize = true;
            this.rdbRomanian.Location = new System.Drawing.Point(254, 12);
            this.rdbRomanian.Name = "rdbRomanian";
            this.rdbRomanian.Size = new System.Drawing.Size(14, 13);
            this.rdbRomanian.TabIndex = 16;
            this.rdbRomanian.TabStop = true;
            this.rdbRomanian.UseVisualStyleBackColor = true;
            this.rdbRomanian.CheckedChanged += new System.EventHandler(this.rdbRomanian_CheckedChanged);
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.rdbGerman);
            this.panel1.Controls.Add(this.pbRomanian);
            this.panel1.Controls.Add(this.rdbRomanian);
            this.panel1.Controls.Add(this.pbGerman);
            this.panel1.Controls.Add(this.rdbFrench);
            this.panel1.Controls.Add(this.pbFrench);
            this.panel1.Controls.Add(this.rdbEnglish);
            this.panel1.Controls.Add(this.pbEnglish);
            this.panel1.Location = new System.Drawing.Point(2, 269);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(316, 33);
            this.panel1.TabIndex = 17;
            this.pbRomanian.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbRomanian.Location = new System.Drawing.Point(271, 12);
            this.pbRomanian.Name = "pbRomanian";
            this.pbRomanian.Size = new System.Drawing.Size(16, 11);
            this.pbRomanian.TabIndex = 12;
            this.pbRomanian.TabStop = false;
            this.pbRomanian.WaitOnLoad = true;
            this.pbRomanian.Click += new System.EventHandler(this.pbRomanian_Click);
            this.pbGerman.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbGerman.Location = new System.Drawing.Point(27, 12);
            this.pbGerman.Name = "pbGerman";
            this.pbGerman.Size = new System.Drawing.Size(16, 11);
            this.pbGerman.TabIndex = 9;
            this.pbGerman.TabStop = false;
            this.pbGerman.WaitOnLoad = true;
            this.pbGerman.Click += new System.EventHandler(this.pbGerman_Click);
            this.pbFrench.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbFrench.Location = new System.Drawing.Point(189, 12);
            this.pbFrench.Name = "pbFrench";
            this.pbFrench.Size = new System.Drawing.Size(16, 11);
            this.pbFrench.TabIndex = 11;
            this.pbFrench.TabStop = false;
            this.pbFrench.WaitOnLoad = true;
            this.pbFrench.Click += new System.EventHandler(this.pbFrench_Click);
            this.pbEnglish.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbEnglish.Location = new System.Drawing.Point(110, 12);
            this.pbEnglish.Name = "pbEnglish";
            this.pbEnglish.Size = new System.Drawing.Size(16, 11);
            this.pbEnglish.TabIndex = 10;
            this.pbEnglish.TabStop = false;
            this.pbEnglish.WaitOnLoad = true;
            this.pbEnglish.Click += new System.EventHandler(this.pbEnglish_Click);
            this.lblProgress.BackColor = System.Drawing.Color.White;
            this.lblProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblProgress.Location = new System.Drawing.Point(15, 220);
            this.lblProgress.Multiline = true;
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.ReadOnly = true;
            this.lblProgress.ShortcutsEnabled = false;
            this.lblProgress.Size = new System.Drawing.Size(293, 45);
            this.lblProgress.TabIndex = 18;
            this.pbOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbOK.Location = new System.Drawing.Point(84, 305);
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size(75, 20);
            this.pbOK.TabIndex = 19;
            this.pbOK.TabStop = false;
            this.pbOK.WaitOnLoad = true;
            this.pbOK.Click += new System.EventHandler(this.btnOK_Click);
            this.pbCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCancel.Location = new System.Drawing.Point(164, 305);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(75, 20);
            this.pbCancel.TabIndex = 20;
            this.pbCancel.TabStop = false;
            this.pbCancel.WaitOnLoad = true;
            this.pbCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.lnkForgotPassword.AutoSize = true;
            this.lnkForgotPassword.BackColor = System.Drawing.Color.Transparent;
            this.lnkForgotPassword.Location = new System.Drawing.Point(217, 200);
            this.lnkForgotPassword.Name = "lnkForgotPassword";
            this.lnkForgotPassword.Size = new System.Drawing.Size(91, 13);
            this.lnkForgotPassword.TabIndex = 21;
            this.lnkForgotPassword.TabStop = true;
            this.lnkForgotPassword.Text = "forgot password ?";
            this.lnkForgotPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkForgotPassword_LinkClicked);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(323, 335);
            this.ControlBox = false;
            this.Controls.Add(this.lnkForgotPassword);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOK);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lnkRegister);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkRemember);
            this.Controls.Add(this.panelCenter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogonDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LogonDialog";
            this.Load += new System.EventHandler(this.LogonDialog_Load);
            this.panelCenter.ResumeLayout(false);
            this.panelCenter.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRomanian)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGerman)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFrench)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbEnglish)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
