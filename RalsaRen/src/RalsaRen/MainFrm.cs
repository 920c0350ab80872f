/*
 * Runs the main window's results grid and the HTML detail pane beside it. CellFormatting draws
 * each row's thumbnail, a combined description, a color swatch and new-row highlighting. A row
 * click either shows the row's cached HTML or starts one background fetch (ProcessDetail), whose
 * result SetVehicleDetail marshals back to the UI thread, caches in the "Cars" table and stores
 * when new. A language drop-down in the page starts a translation thread that returns through
 * SetVehicleDetailFromThread and _selectedLanguage, which DocumentCompleted reapplies. The
 * remaining methods build the search panel from the XML configuration, set which site check boxes
 * are on for each country, load theme images, settings and localized texts, and paint borders.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using System.Xml;

using GrayIris.Utilities;

using RalsaRen.Common;
using RalsaRen.Common.Forms;
using RalsaRen.CustomObjects;
using RalsaRen.SearchBuilder;

#endregion

namespace RalsaRen
{
    public partial class MainFrm : Form, IForm
    {
        #region Private Methods

        /// <summary>
        /// The bold and regular cell fonts, made once from the grid's font.
        /// </summary>
        private Font _boldFont;
        /// <summary>
        /// Both fonts are built on first use from the style font of the first cell that needs them,
        /// so a later change to the grid's font does not reach them.
        /// </summary>
        private Font _regularFont;

        /// <summary>
        /// Photo and Description are handled in an if/else-if, and Color then gets a separate test.
        /// A Photo or Description cell therefore still receives the IsNew styling from the final
        /// else branch.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A thumbnail is drawn only for a local path: the link must not start with "HTTP" in
            // any letter case, and the file must exist.
            if (dataGridView1.Columns[e.ColumnIndex].Name == "Photo")
            {
                object oValue = dataGridView1["PhotoLink", e.RowIndex].Value;

                if (oValue != null &&
                   !String.IsNullOrEmpty(oValue.ToString()) &&
                   !oValue.ToString().ToUpper().StartsWith("HTTP") && File.Exists(oValue.ToString()))
                {
                    // Zero-length files are skipped before Image.FromFile. Any load failure in the
                    // try leaves the cell value as it was.
                    if (new FileInfo(oValue.ToString()).Length > 0)
                    {
                        try
                        {
                            Image image = Image.FromFile(oValue.ToString());

                            // The picture is stretched into a fixed 65x53 bitmap, whatever its own
                            // aspect ratio.
                            Bitmap bm = new Bitmap(65, 53);

                            using (Graphics graph = Graphics.FromImage(bm))
                                graph.DrawImage(image, 0, 0, 65, 53);

                            // The source image is disposed once it has been drawn. The new bitmap
                            // stays alive as the cell's value.
                            image.Dispose();

                            e.Value = bm;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            else if (e.ColumnIndex == dataGridView1.Columns["Description"].Index)
            {
                DataGridViewRow dr = dataGridView1.Rows[e.RowIndex];

                // Placeholder {3} (_currency) is written before the price ({1}). With Make "Audi",
                // _currency "EUR", Price "5000" and Description "Diesel", the cell shows "Audi - EUR
                // 5000" with "Diesel" on the next line.
                e.Value = String.Format("{0} - {3} {1}\n{2}", 
                                        dr.Cells["Make"].Value,
                                        dr.Cells["Price"].Value,
                                        dr.Cells["Description"].Value, _currency);

                // FormattingApplied tells the grid that e.Value is final, so the grid applies no
                // conversion of its own to the composed string.
                e.FormattingApplied = true;
            }

            // The Color cell works as a swatch. Background and text get the same HTML color, and
            // the value is blanked, so only the colored block shows.
            if (e.ColumnIndex == dataGridView1.Columns["Color"].Index)
            {
                if (dataGridView1["Color", e.RowIndex].Value.ToString().Equals(String.Empty))
                    e.CellStyle.BackColor = Color.White;
                else
                {
                    e.CellStyle.BackColor = ColorTranslator.FromHtml(dataGridView1["Color", e.RowIndex].Value.ToString());
                    e.CellStyle.ForeColor = ColorTranslator.FromHtml(dataGridView1["Color", e.RowIndex].Value.ToString());

                    // The tooltip text is the class name from DetailLink with underscores removed
                    // and the first letter upper-cased. For example, "car_site" becomes "carsite"
                    // and then "Carsite". It is written into the row's ToolTip cell each time the
                    // cell is formatted.
                    string className = Util.GetClassName(dataGridView1["DetailLink", e.RowIndex].Value.ToString()).Replace("_", String.Empty);
                    dataGridView1["ToolTip", e.RowIndex].Value =
                            String.Format("{0}{1}", className[0].ToString().ToUpper(),
                                                    className.Substring(1));
                }

                e.Value = String.Empty;
                e.FormattingApplied = true; 
            }
            else
            {
                // The IsNew cell must hold a bool, because it is cast directly. New rows get a
                // light steel blue background with bold black text, and all other rows get the
                // regular font.
                if ((bool)dataGridView1["IsNew", e.RowIndex].Value)
                {
                    e.CellStyle.BackColor = Color.LightSteelBlue;
                    e.CellStyle.ForeColor = Color.Black;
                    // The cached font avoids creating a new Font every time a cell is painted.
                    if (_boldFont == null) _boldFont = new Font(e.CellStyle.Font, FontStyle.Bold);
                    e.CellStyle.Font = _boldFont;
                    e.FormattingApplied = true;
                }
                else
                {
                    if (_regularFont == null) _regularFont = new Font(e.CellStyle.Font, FontStyle.Regular);
                    e.CellStyle.Font = _regularFont;
                    e.FormattingApplied = true;
                }
            }
        }

        /// <summary>
        /// A click on a data row shows that row's detail. A header click (RowIndex -1) on the Price
        /// column toggles sorting instead.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                // Rows flagged as Hidden ignore clicks entirely.
                if ((bool)dataGridView1["Hidden", e.RowIndex].Value)
                    return;
              
                int vehicleID = int.Parse(dataGridView1["CarID", e.RowIndex].Value.ToString());

                // Every stored detail of the vehicle is passed to AddDetail, keyed by the vehicle
                // id as a string, before the pane is updated.
                foreach (CarDetail detail in DataUtil.GetVehicleDetailsByVehicleID(vehicleID))
                    AddDetail(vehicleID.ToString(), detail);

                string description = dataGridView1["FullDescription", e.RowIndex].Value.ToString();

                // A new row's cached description is thrown away so that the detail is fetched
                // fresh.
                if ((bool)dataGridView1["IsNew", e.RowIndex].Value && !description.Equals(String.Empty))
                    description = String.Empty;

                if (description.Equals(String.Empty))
                {
                    wbDescription.DocumentText = String.Format("<html><head></head><body><p align=\"center\" style=\"font-weight: bold;font-family:Arial;font-size: 20px; color: red;\">{0}...</p></body></html>",
                                                           CultureUtil.GetResourceString("PleaseWait"));

                    // Only one fetch runs at a time. The previous thread is aborted, and
                    // ProcessDetail swallows the ThreadAbortException.
                    if (detailThread != null)
                        detailThread.Abort();

                    detailThread = null;

                    detailThread = new Thread(new ParameterizedThreadStart(ProcessDetail));
                    // The array order must match what ProcessDetail unpacks: row index, showFax
                    // (false here), detail link and the mark-as-read flag.
                    detailThread.Start(new object[] { e.RowIndex, false, dataGridView1["DetailLink", e.RowIndex].Value.ToString(), _setVehicleAsRead });
                }
                else
                {
                    // For a cached page, the tokens are filled at display time with the
                    // HTML-encoded make and price and the localized labels. The row is marked as
                    // read here without calling DecreaseNewVehicleNumber.
                    wbDescription.DocumentText = description.Replace("{make}", HttpUtility.HtmlEncode(dataGridView1["Make", e.RowIndex].Value.ToString()))
                                                            .Replace("{price}", HttpUtility.HtmlEncode(dataGridView1["Price", e.RowIndex].Value.ToString()))
                                                            .Replace("{text_make}", CultureUtil.GetResourceString("Make"))
                                                            .Replace("{text_price}", CultureUtil.GetResourceString("Price"))
                                                            .Replace("{translate}", CultureUtil.GetResourceString("TranslateTo"));

                    dataGridView1["IsNew", e.RowIndex].Value = false;
                }
            }
            else
            {
                if (dataGridView1.Columns[e.ColumnIndex].Name == "Price")
                {
                    // The sort uses the current mode and only then flips it. If _sortMode is
                    // "ASC", this click sorts "Pr" ascending and the next click sorts it
                    // descending.
                    bs.Sort = String.Format("Pr {0}", _sortMode);
                    _sortMode = _sortMode == "ASC" ? "DESC" : "ASC";
                }
            }
        }

        /// <summary>
        /// Handles the onchange event of the page's language drop-down, which is attached in
        /// wbDescription_DocumentCompleted. The chosen language is read back through the page's
        /// GetSelectedLanguage script.
        /// </summary>
        private void TranslateDetails(object sender, EventArgs e)
        {
            string selectedLanguage = wbDescription.Document.InvokeScript("GetSelectedLanguage").ToString();

            wbDescription.DocumentText = String.Format("<html><head></head><body><p align=\"center\" style=\"font-weight: bold;font-family:Arial;font-size: 20px; color: red;\">{0}...</p></body></html>",
                                                           CultureUtil.GetResourceString("TranslatingPleaseWait"));

            // DoEvents lets the waiting page render before the translation thread is set up.
            Application.DoEvents();

            int vehicleID;

            // Translation only starts when exactly a valid selected row is present and its CarID
            // parses. If not, the waiting page stays on screen.
            if (dataGridView1.SelectedRows.Count > 0 && dataGridView1.SelectedRows[0].Index >= 0 && dataGridView1.SelectedRows[0].Index < dataGridView1.Rows.Count &&
                int.TryParse(dataGridView1["CarID", dataGridView1.SelectedRows[0].Index].Value.ToString(), out vehicleID))
            {
                foreach (CarDetail cd in DataUtil.GetVehicleDetailsByVehicleID(vehicleID))
                {
                    Thread translate = new Thread(new ParameterizedThreadStart(TranslateVehicleDetail));

                    translate.Start(new object[] { cd, vehicleID, selectedLanguage });
                    // Only the first stored detail is translated. The break stops after one thread
                    // has started.
                    break;
                }
            }
        }

        private delegate void SetVehicleDetailFromThreadDelegate(CarDetail cd, int vehicleID, string selectedLanguage);

        /// <summary>
        /// Called from the translation thread, it re-enters itself on the UI thread through Invoke.
        /// The Cars row is updated only when exactly one row matches the CarID.
        /// </summary>
        private void SetVehicleDetailFromThread(CarDetail cd, int vehicleID, string selectedLanguage)
        {
            if (InvokeRequired)
                Invoke(new SetVehicleDetailFromThreadDelegate(SetVehicleDetailFromThread), cd, vehicleID, selectedLanguage);
            else
            {
                DataRow[] rows = ds.Tables["Cars"].Select(String.Format("CarID = '{0}'", vehicleID));
                if (rows.Length == 1)
                {
                    // The language is set before DocumentText is assigned. The load that follows
                    // fires DocumentCompleted, which then restores the drop-down to this choice.
                    _selectedLanguage = selectedLanguage;

                    // Unlike SetVehicleDetail, the tokens are replaced before the page is cached
                    // in FullDescription. A later click on this row therefore finds no tokens left
                    // to fill.
                    rows[0]["FullDescription"] = wbDescription.DocumentText =
                        TemplateUtil.ProcessTemplate(documentTemplate, cd)
                                    .Replace("{make}", HttpUtility.HtmlEncode(rows[0]["Make"].ToString()))
                                    .Replace("{price}", HttpUtility.HtmlEncode(rows[0]["Price"].ToString()))
                                    .Replace("{text_make}", CultureUtil.GetResourceString("Make"))
                                    .Replace("{text_price}", CultureUtil.GetResourceString("Price"))
                                    .Replace("{translate}", CultureUtil.GetResourceString("TranslateTo"));

                    dataGridView1.Refresh();
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. It translates the contact, every section name, and every detail
        /// name and value in place on the CarDetail, one call each, and then hands the object to
        /// the UI thread.
        /// </summary>
        private void TranslateVehicleDetail(object param)
        {
            CarDetail cd = (CarDetail)((object[])param)[0];
            int vehicleID = int.Parse(((object[])param)[1].ToString());
            string selectedLanguage = ((object[])param)[2].ToString();
            // The language pair is "de_" followed by the selected code, so "en" gives "de_en".
            string lang = String.Format("de_{0}", selectedLanguage);

            cd.Contact = Util.TranslateBabelFish(lang, cd.Contact);

            foreach (DetailSection section in cd.Sections)
            {
                section.DetailSectionName = Util.TranslateBabelFish(lang, section.DetailSectionName);

                foreach (Detail d in section.Details)
                {
                    d.Name = Util.TranslateBabelFish(lang, d.Name);
                    d.Value = Util.TranslateBabelFish(lang, d.Value);
                }
            }

            SetVehicleDetailFromThread(cd, vehicleID, selectedLanguage);
        }

        /// <summary>
        /// Fires after every DocumentText load. Each new page needs the onchange handler attached
        /// again, and only pages that contain ddlLanguage get it.
        /// </summary>
        private void wbDescription_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HtmlElement languageDropDown = wbDescription.Document.GetElementById("ddlLanguage");
            if (languageDropDown != null)
            {
                languageDropDown.AttachEventHandler("onchange", new EventHandler(TranslateDetails));
            }

            // A pending language is applied once and then cleared, so later page loads keep their
            // default selection.
            if (!_selectedLanguage.Equals(String.Empty))
            {
                // set selected language
                wbDescription.Document.InvokeScript("SetSelectedLanguage", new string[] { _selectedLanguage });
                _selectedLanguage = String.Empty;
            }
        }

        /// <summary>
        /// Opens a fax window on the row's cached FullDescription, with make, price and their
        /// labels filled in. The {translate} token is not replaced here.
        /// </summary>
        private void ShowFax(int rowIndex)
        {
            FaxFrm fax = new FaxFrm();

            fax.SetFax(dataGridView1["FullDescription", rowIndex].Value.ToString()
                                    .Replace("{make}", HttpUtility.HtmlEncode(dataGridView1["Make", rowIndex].Value.ToString()))
                                    .Replace("{price}", HttpUtility.HtmlEncode(dataGridView1["Price", rowIndex].Value.ToString()))
                                    .Replace("{text_make}", CultureUtil.GetResourceString("Make"))
                                    .Replace("{text_price}", CultureUtil.GetResourceString("Price")));
            fax.Show();
        }

        private delegate void SetVehicleDetailDelegate(int rowIndex, CarDetail cd, string template, bool showFax, bool setVehicleAsRead);

        /// <summary>
        /// Finishes a detail fetch on the UI thread, using Invoke when it is called from
        /// ProcessDetail. The order of steps is: drop stale rows, update the read count, handle the
        /// failure statuses, cache and show the page, then store and show the fax if requested.
        /// </summary>
        private void SetVehicleDetail(int rowIndex, CarDetail cd, string template, bool showFax, bool setVehicleAsRead)
        {
            if (InvokeRequired)
                Invoke(new SetVehicleDetailDelegate(SetVehicleDetail), rowIndex, cd, template, showFax, setVehicleAsRead);
            else
            {
                // Locking the grid object makes this section exclusive with any other code that
                // locks the same grid.
                lock (dataGridView1)
                {
                    try
                    {
                        // The grid may have fewer rows than when the fetch began, so a row index
                        // that is now past the end is dropped.
                        if (rowIndex >= dataGridView1.Rows.Count)
                            return;

                        if (setVehicleAsRead)
                        {
                            DataRow[] carRow = ds.Tables["Cars"].Select(String.Format("CarID = '{0}'", dataGridView1["CarID", rowIndex].Value));

                            // The query's new-vehicle count drops by one only while the stored row
                            // is still new, so repeated fetches do not count the same vehicle
                            // twice.
                            if (carRow.Length > 0 && bool.Parse(carRow[0]["IsNew"].ToString()))
                                DecreaseNewVehicleNumber(int.Parse(carRow[0]["QueryID"].ToString()), 1);
                        }

                        string vehicleID = dataGridView1["CarID", rowIndex].Value.ToString();

                        // NotAvailable clears the pane and marks the row as read. Error shows a
                        // message but leaves IsNew as it was. Neither status caches or stores
                        // anything.
                        if (cd.Status == ProcessorDetailStatus.NotAvailable)
                        {
                            wbDescription.DocumentText = String.Empty;
                            dataGridView1["IsNew", rowIndex].Value = false;

                            return;
                        }
                        else if (cd.Status == ProcessorDetailStatus.Error)
                        {
                            MessageBox.Show(CultureUtil.GetResourceString("VehicleDetailError"));
                            wbDescription.DocumentText = String.Empty;

                            return;
                        }

                        DataRow[] row = ds.Tables["Cars"].Select(String.Format("CarID = '{0}'", vehicleID));

                        if (row.Length > 0)
                        {
                            // The raw template, tokens included, is cached, so the labels are
                            // filled in again each time the page is shown.
                            row[0]["FullDescription"] = template;
                            row[0]["Contact"] = cd.Contact;
                        }

                        wbDescription.DocumentText = template.Replace("{make}", HttpUtility.HtmlEncode(dataGridView1["Make", rowIndex].Value.ToString()))
                                                             .Replace("{price}", HttpUtility.HtmlEncode(dataGridView1["Price", rowIndex].Value.ToString()))
                                                             .Replace("{text_make}", CultureUtil.GetResourceString("Make"))
                                                             .Replace("{text_price}", CultureUtil.GetResourceString("Price"))
                                                             .Replace("{translate}", CultureUtil.GetResourceString("TranslateTo"));

                        if (setVehicleAsRead)
                            dataGridView1["IsNew", rowIndex].Value = false;

                        // Only a detail flagged IsNew is written to storage, which keeps an
                        // already stored detail from being inserted again.
                        if (cd.IsNew)
                            StoreVehicleDetail(vehicleID, cd);

                        if (showFax)
                            ShowFax(rowIndex);
                    }
                    catch(Exception ex)
                    {
                        // Exceptions are logged and not rethrown. The pane keeps whatever it last
                        // showed.
                        Util.Log("Error in SetVehicleDetail: {0}\n\n{1}", ex.Message, ex.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Stores a vehicle detail with its sections, section details and pictures.
        /// </summary>
        private void StoreVehicleDetail(string vehicleID, CarDetail cd)
        {
            // syncObj serializes whole stores, so the inserts of two vehicles never interleave.
            lock (syncObj)
            {
                // The returned id links the sections and pictures to this detail. Each section's
                // own id is then used for its details.
                int vehicleDetailId = DataUtil.InsertVehicleDetail(int.Parse(vehicleID), cd.Contact);

                foreach (DetailSection section in cd.Sections)
                {
                    int vehicleDetailSectionId = DataUtil.InsertVehicleDetailSection(vehicleDetailId, section.DetailSectionName);

                    foreach (Detail d in section.Details)
                    {
                        DataUtil.InsertVehicleDetailSectionDetail(vehicleDetailSectionId, 1,
                                                                  d.Name, d.Value);
                    }
                }

                foreach (string pictureLink in cd.PictureLinks)
                {
                    DataUtil.InsertVehicleDetailPicture(vehicleDetailId, pictureLink);
                }
            }
        }

        /// <summary>
        /// The body of the fetch thread. Every element of the object array is cast by position, and
        /// the fourth element, the mark-as-read flag, defaults to true when it is missing.
        /// </summary>
        private void ProcessDetail(object param)
        {
            int rowIndex = (int)((object[])param)[0];
            bool showFax = (bool)((object[])param)[1];
            string detailLink = ((object[])param)[2].ToString();
            bool setVehicleAsRead = true;

            if (((object[])param).Length > 3)
                setVehicleAsRead = (bool)((object[])param)[3];

            try
            {
                // The processor is chosen from the detail link, and both the network fetch and the
                // template rendering run off the UI thread.
                IProcessor proc = GetProcessor(detailLink);

                CarDetail cd = proc.GetDetail(detailLink, String.Empty);

                // Only SetVehicleDetail touches controls, and it marshals itself onto the UI
                // thread.
                SetVehicleDetail(rowIndex, cd,
                                 TemplateUtil.ProcessTemplate(documentTemplate, cd),
                                 showFax, setVehicleAsRead);
            }
            catch (ThreadAbortException)
            { }
            finally
            {
                // A later click may already have put a new fetch in the field.
                if (detailThread == Thread.CurrentThread)
                    detailThread = null;
            }
        }

        private void AllSitesSearch(bool selectTab)
        {
            // Builds the search panel with no preset query and no site filter, which means every
            // available site.
            AllSitesSearch(selectTab, String.Empty, String.Empty);
        }

        /// <summary>
        /// Rebuilds the search panel for the selected category. It clears the table layout, sizes
        /// it from the category node, places the buttons below it, lets SearchFill create the
        /// controls, and then applies the country's site availability.
        /// </summary>
        private void AllSitesSearch(bool selectTab, string queryString, string sites)
        {
            cbCountry.Enabled = cbCategory.Enabled = true;

            tlpSearch.Controls.Clear();

            // The category's combo value selects nodes by their Name attribute. The first matching
            // node supplies the size.
            string category = (cbCategory.SelectedItem as ComboBoxItem).Value;

            XmlNodeList categoryNodeList = _configuration.DocumentElement.SelectNodes(String.Format("category[@Name='{0}']", category));
            XmlNode cultureNode = _configuration.DocumentElement.SelectSingleNode(String.Format("cultures/culture[@Identifier='{0}']", Thread.CurrentThread.CurrentUICulture));

            tlpSearch.Width = int.Parse(categoryNodeList[0].Attributes["Width"].Value) - 10;
            // With Width 600, Height 400 and a 30-pixel button panel, the table becomes 590 wide
            // and 400 - 30 + 40 = 410 high.
            tlpSearch.Height = int.Parse(categoryNodeList[0].Attributes["Height"].Value) - pnlButtons.Height + 40;

            // The button panel sits 5 pixels below the resized table.
            pnlButtons.Top = tlpSearch.Top + tlpSearch.Height + 5;

            SearchFill sf = new SearchFill(categoryNodeList, cultureNode, tlpSearch, this.Font, null, queryString);
            sf.Sites = _configuration.DocumentElement.SelectSingleNode("sites");
            sf.SelectedSites = sites;

            sf.FillControl();

            if (selectTab)
                tcMain.SelectedTab = tpSearch;

            // Site check boxes exist only after FillControl, so availability is applied last.
            SetAvailableSites(sites);
        }

        /// <summary>
        /// An empty selectedSites means all of the country's sites. Check box names carry the site
        /// id after the underscore, so "site_7" gives "7".
        /// </summary>
        private void SetAvailableSites(string selectedSites)
        {
            XmlNode countryNode = _configuration.DocumentElement.SelectSingleNode(String.Format("countries/country[@Identifier='{0}']",
                                                                                                ((KeyValuePair<string, string>)cbCountry.SelectedItem).Key));

            // An unknown country leaves the check boxes untouched.
            if (countryNode != null)
            {
                string[] availableSites = countryNode.Attributes["SiteIDList"].Value.Split(',');
                string[] selectedSiteIDs = selectedSites.Split(',');

                if (tlpSearch.Controls["sites"] != null)
                {
                    foreach (Control c in tlpSearch.Controls["sites"].Controls)
                    {
                        if (c is CheckBox)
                        {
                            string siteID = c.Name.Split('_')[1];
                            bool allIsChecked = selectedSites.Equals(String.Empty);
                            bool theseSitesAreChecked = !selectedSites.Equals(String.Empty) && (Array.BinarySearch(selectedSiteIDs, siteID) >= 0);

                            // Checked and Enabled receive the same value. With country list
                            // "1,2,3" and selection "2", box 2 is checked and enabled while box 3
                            // is unchecked and disabled. With no selection, boxes 1 to 3 are all
                            // on.
                            bool checkIt = Array.BinarySearch(availableSites, siteID) >= 0;
                            (c as CheckBox).Checked = c.Enabled = !allIsChecked && !theseSitesAreChecked ? false : checkIt;
                        }
                    }
                }
            }
        }

        private void cbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing country resets the boxes to every site of the new country.
            SetAvailableSites(String.Empty);
        }

        /// <summary>
        /// Returns the key of the selected country pair, which is also the Identifier that
        /// SetAvailableSites looks up.
        /// </summary>
        public String GetSelectedCountryCode()
        {
            return ((KeyValuePair<string, string>)cbCountry.SelectedItem).Key;
        }

        /// <summary>
        /// Only the Gold theme loads images, colors and settings.xml, all in one try block. A
        /// missing file or setting skips every later assignment in that block without notice. The
        /// localized texts after the block are always applied.
        /// </summary>
        private void LoadAppConfiguration()
        {
            AppSettings.Theme theme = AppSettings.AppTheme;

            if (theme == AppSettings.Theme.Gold)
            {
                try
                {
                    // Image paths are built from the current culture's IETF tag, so each language
                    // can have its own art.
                    pbHeaderLeft.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\header_left_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbHeaderRight.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\header_right_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbHeaderCenter.BackgroundImage = Image.FromFile(PathUtil.GetRealPath(String.Format(@"Images\design\{0}\header_center_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag)));

                    pbClose.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\close_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbMinimize.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\minimize_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbMinimizeTray.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\minimize_tray_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbResize.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\resize_max_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));

                    pbFooterRight.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\footer_right_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbFooterLeft.BackgroundImage = Image.FromFile(PathUtil.GetRealPath(String.Format(@"Images\design\{0}\footer_left_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag)));

                    pbSearch.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\search_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbAdvSearch.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\adv_search_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbResults.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\results_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbOptions.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\options_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));

                    pbSearchAll.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\search_btn_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbSearchAdv.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\search_btn_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));

                    pbArrowRight.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\arrow_right_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbStartQuery.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\start_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbStopQuery.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\stop_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbFilterQuery.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\filter_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbShowAllQuery.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\filter_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbDeleteQuery.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\delete_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                    pbCPLink.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\cp_link_gold.jpg", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));

                    pbLegend.ImageLocation = PathUtil.GetRealPath(String.Format(@"Images\design\{0}\legend_gold.gif", Thread.CurrentThread.CurrentCulture.IetfLanguageTag));

                    // The chained assignment gives all of these grid surfaces the same result
                    // color.
                    dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = 
                    dataGridView1.BackgroundColor =
                    dataGridView1.RowsDefaultCellStyle.BackColor = 
                    dataGridView1.GridColor =
                    tgvSearch.GridColor =
                    tgvSearch.BackgroundColor = UIUtil.GetResultsGridColor();

                    dataGridView1.ColumnHeadersDefaultCellStyle.BackColor =
                    tgvSearch.ColumnHeadersDefaultCellStyle.BackColor = UIUtil.GetResultsHeaderBackColor();

                    dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor =
                    tgvSearch.ColumnHeadersDefaultCellStyle.ForeColor = UIUtil.GetResultsHeaderForeColor();

                    tgvSearch.ColumnHeadersDefaultCellStyle.Font = new Font(tgvSearch.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);

                    Checked.HeaderCell.Style.BackColor = UIUtil.GetResultsGridColor();

                    dataGridView1.DefaultCellStyle.SelectionBackColor = UIUtil.GetResultsQuerySelectionColor();

                    lnkAdvSearch.ForeColor =
                        lnkAdvSearch.LinkColor =
                        lnkAdvSearch.ActiveLinkColor = ColorTranslator.FromHtml("#ED2E24");

                    // settings.xml is read inside the Gold branch, so with any other theme these
                    // AppSettings values are not loaded here.
                    XmlDocument settings = new XmlDocument();

                    settings.Load(PathUtil.GetRealPath("settings.xml"));

                    // Each value comes from the setting element whose Key matches. For example,
                    // Key "high_priority" with Value "5" sets QueryHighPriority to 5, and a
                    // non-numeric value throws into the empty catch.
                    AppSettings.QueryVeryHighPriority = int.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='very_high_priority']")).Attributes["Value"].Value);
                    AppSettings.QueryHighPriority = int.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='high_priority']")).Attributes["Value"].Value);
                    AppSettings.QueryMediumPriority = int.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='medium_priority']")).Attributes["Value"].Value);
                    AppSettings.QueryLowPriority = int.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='low_priority']")).Attributes["Value"].Value);
                    AppSettings.SoundPath = settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='sound']")).Attributes["Value"].Value;

                    AppSettings.ShowHints = bool.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='show_hints']")).Attributes["Value"].Value);
                    AppSettings.BringToFront = bool.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='bring_to_front']")).Attributes["Value"].Value);
                    AppSettings.DeleteCarsWhenApplicationStarts = bool.Parse(settings.DocumentElement.SelectSingleNode(String.Format("setting[@Key='delete_cars']")).Attributes["Value"].Value);
                }
                catch
                { }
            }

            // Texts come from the RalsaRen.Resources.RalsaRen resources for the current UI
            // culture, not the formatting culture used for the image paths.
            ResourceManager resManager = new ResourceManager("RalsaRen.Resources.RalsaRen", typeof(MainFrm).Assembly);

            lnkAdvSearch.Text = resManager.GetString("AdvancedSearch", Thread.CurrentThread.CurrentUICulture);

            lnkQueryStart.Text = resManager.GetString("Start", Thread.CurrentThread.CurrentUICulture);
            lnkQueryStop.Text = resManager.GetString("Stop", Thread.CurrentThread.CurrentUICulture);
            lnkQueryFilter.Text = resManager.GetString("Filter", Thread.CurrentThread.CurrentUICulture);
            lnkQueryShowAll.Text = resManager.GetString("ShowAll", Thread.CurrentThread.CurrentUICulture);
            lnkQueryDelete.Text = resManager.GetString("Delete", Thread.CurrentThread.CurrentUICulture);
            lnkQueryShowAll.Text = resManager.GetString("ShowAll", Thread.CurrentThread.CurrentUICulture);

            cmsList_tsmPrint.Text = resManager.GetString("Print", Thread.CurrentThread.CurrentUICulture);
            cmsList_tsmDelete.Text = resManager.GetString("Delete", Thread.CurrentThread.CurrentUICulture);
            cmsList_tsmOpenInBrowser.Text = resManager.GetString("OpenInBrowser", Thread.CurrentThread.CurrentUICulture);

            cmsQuery_miDelete.Text= resManager.GetString("Delete", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miStart.Text= resManager.GetString("Start", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miStop.Text= resManager.GetString("Stop", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miRefine.Text= resManager.GetString("Edit", Thread.CurrentThread.CurrentUICulture);

            cmsQuery_miPriority.Text= resManager.GetString("Priority", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miPriority_miVeryHigh.Text= resManager.GetString("VeryHigh", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miPriority_miHigh.Text= resManager.GetString("High", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miPriority_miMedium.Text= resManager.GetString("Medium", Thread.CurrentThread.CurrentUICulture);
            cmsQuery_miPriority_miLow.Text= resManager.GetString("Low", Thread.CurrentThread.CurrentUICulture);
            
            cmsQuery_miClear.Text= resManager.GetString("Clear", Thread.CurrentThread.CurrentUICulture);

            // Column headers are shown upper-cased.
            Criteria.HeaderText = resManager.GetString("SearchCriteria", Thread.CurrentThread.CurrentUICulture).ToUpper();
            Total.HeaderText = resManager.GetString("NR", Thread.CurrentThread.CurrentUICulture).ToUpper();

            dataGridView1.Columns["Description"].HeaderText = resManager.GetString("Description", Thread.CurrentThread.CurrentUICulture).ToUpper();
            dataGridView1.Columns["Price"].HeaderText = resManager.GetString("Price", Thread.CurrentThread.CurrentUICulture).ToUpper();

            ttMain.SetToolTip(pbMinimize, resManager.GetString("MinimizeTaskbar", Thread.CurrentThread.CurrentUICulture));
            ttMain.SetToolTip(pbMinimizeTray, resManager.GetString("MinimizeTraybar", Thread.CurrentThread.CurrentUICulture));
            ttMain.SetToolTip(pbClose, resManager.GetString("Close", Thread.CurrentThread.CurrentUICulture));
            ttMain.SetToolTip(pbResize, resManager.GetString("Resize", Thread.CurrentThread.CurrentUICulture));
        }
        
        #region FORM DRAWING

        /// <summary>
        /// Draws a 1-pixel black frame around the borderless form. Using Width-1 and Height-1 keeps
        /// the right and bottom edges inside the client area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            g.DrawRectangle(Pens.Black, 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// The balloon style is applied to ttMain once the form has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            TooltipHelper.SetBalloonStyle(ttMain);
        }

        #endregion
        #region TAB DRAWING

        /// <summary>
        /// Draws a black vertical line at x=31 down the whole height, plus a light top line across
        /// the width. The pen is disposed after each paint.
        /// </summary>
        private void tgvSearch_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.DrawLine(Pens.Black, 31, 0, 31, tgvSearch.Height);
            using (Pen topPen = new Pen(Color.FromArgb(239, 235, 231)))
                g.DrawLine(topPen, 0, 0, tgvSearch.Width , 0);
        }

        #endregion

        #endregion
    }
}
