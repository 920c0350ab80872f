/*
 * Loads, creates, refreshes and deletes the main form's saved car searches and keeps the results
 * tree grid in step with them. On load it reads the HTML template and the XML configuration,
 * builds the Cars table behind the vehicle grid, and rebuilds each stored query group with its
 * vehicles from DataUtil, and only then starts the queries under those groups. Creating a search
 * reads each site's search XML together with the controls built from it, producing readable
 * criteria and name=value pairs that a site module turns into a URL; an existing query is updated,
 * saved and restarted, and a new one is added to its group. UpdateQueryNumberOfVehicles and
 * SetFocusOnQuery move onto the UI thread with Invoke and lock tgvSearch before they rewrite the
 * "new/total" text in column 2 of query and group rows. Deleting stops the affected queries,
 * removes their rows from the table and the tree, and passes the database and image cleanup to a
 * background thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

using RalsaRen.Common;
using RalsaRen.CustomObjects;
using GrayIris.Utilities;
using GrayIris.Utilities.UI.Controls;
using Microsoft.Win32;
using AdvancedDataGridView;

namespace RalsaRen
{
    public partial class MainFrm : System.Windows.Forms.Form, IForm
    {
        /// <summary>
        /// The order of steps matters here: the configuration must be loaded before the country
        /// list and the site colours are read, the Cars table and its binding must exist before
        /// AddCar fills them, and queries are started only at the end, once every group and query
        /// row is in the tree.
        /// </summary>
        private void MainFrm_Load(object sender, EventArgs e)
        {

            // The page template is read from the embedded resource
            // "RalsaRen.Template.template.html" into documentTemplate; if that resource name is
            // not found, GetManifestResourceStream returns null and the StreamReader constructor
            // throws.
            using (StreamReader templateReader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("RalsaRen.Template.template.html")))
                documentTemplate = templateReader.ReadToEnd();
            // The form stays hidden while the splash form is shown and is made visible again only
            // after the grids are filled.
            this.Visible = false;
            Splash.ShowForm();
            if (!AppSettings.UserCanFax)
            {
                cmsList_tsmPrint.Visible = false;
            }
            LoadAppConfiguration();
            // Each countries/country node becomes an Identifier/Name pair in the country combo
            // box; a node without either attribute throws a NullReferenceException here.
            foreach (XmlNode countryNode in _configuration.DocumentElement.SelectNodes("countries/country"))
            {
                cbCountry.Items.Add(new KeyValuePair<string, string>(countryNode.Attributes["Identifier"].Value, countryNode.Attributes["Name"].Value));
            }
            // The first country is selected only when the list has items, because setting
            // SelectedIndex to 0 on an empty list would throw.
            if (cbCountry.Items.Count > 0)
            {
                cbCountry.SelectedIndex = 0;
            }
            tgvSearch.Paint += new PaintEventHandler(tgvSearch_Paint);

            niMain.Icon = new System.Drawing.Icon(PathUtil.GetRealPath("Images\\icons\\tray.ico"));
            // When ProcessDetails is off, the Dealer column is hidden and Description takes up the
            // width that is freed.
            if (!AppSettings.ProcessDetails)
            {
                dataGridView1.Columns["Dealer"].Visible = false;
                dataGridView1.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            // The application connection is opened before the DataUtil calls below load groups,
            // queries and vehicles.
            DataUtil.OpenAppConnection();
            Util.SetAllowUnsafeHeaderParsing20();
            tgvSearch.ShowLines = false;
            // The new drawer is assigned before the old one is disposed, so the tab control never
            // holds a disposed drawer.
            YaTabDrawer oldTabDrawer = tcAdvSearch.TabDrawer;
            tcAdvSearch.TabDrawer = new XlTabDrawer();
            if (oldTabDrawer != null)
            {
                oldTabDrawer.Dispose();
            }

            // The Cars table is built only once. The typed columns are the ones the code filters
            // or counts on: DateAdded (long) for the sort, QueryID (int) for the Select filters,
            // and IsNew and Hidden (bool) for the counts in GetVehicleNumberByQueryID. Untyped
            // columns default to string.
            if (ds.Tables["Cars"] == null)
            {
                #region Create Tables
                DataTable vehicles = new DataTable("Cars");
                vehicles.Columns.Add(new DataColumn("CarID"));
                vehicles.Columns.Add(new DataColumn("Make"));
                vehicles.Columns.Add(new DataColumn("Price"));
                vehicles.Columns.Add(new DataColumn("Description"));
                vehicles.Columns.Add(new DataColumn("PhotoLink"));
                vehicles.Columns.Add(new DataColumn("FullDescription"));
                vehicles.Columns.Add(new DataColumn("Contact"));
                vehicles.Columns.Add(new DataColumn("OriginalCarID"));
                vehicles.Columns.Add(new DataColumn("DateAdded", typeof(long)));
                vehicles.Columns.Add(new DataColumn("IsNew", typeof(bool)));
                vehicles.Columns.Add(new DataColumn("QueryID", typeof(int)));
                vehicles.Columns.Add(new DataColumn("DetailLink"));
                vehicles.Columns.Add(new DataColumn("Color"));
                vehicles.Columns.Add(new DataColumn("Pr", typeof(int)));
                vehicles.Columns.Add(new DataColumn("Hidden", typeof(bool)));
                ds.Tables.Add(vehicles);
                #endregion
            }
            // The vehicle grid is bound through a BindingSource sorted newest first by DateAdded;
            // UpdateQueryNumberOfVehicles applies the same sort again. With AutoGenerateColumns
            // off, only the columns already defined on the grid are shown.
            bs = new BindingSource(ds, "Cars");
            bs.Sort = "DateAdded DESC";
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = bs;

            // Each stored group is rebuilt from its queries. A query gets its site's colour, its
            // stored vehicles and its count, and IsFirstTime is set false because it already has
            // results. The counts are summed into the group, so a group whose queries hold 4 and 6
            // vehicles gets TotalItems 10.
            foreach (QueryGroup qg in DataUtil.GetQueryGroups())
            {
                int totalItems = 0;
                foreach (Query q in DataUtil.GetQueriesByQueryGroupID(qg.QueryGroupID))
                {
                    // The site node is matched on its SiteID attribute; if no site matches,
                    // SelectSingleNode returns null and reading Attributes throws.
                    string color = _configuration.DocumentElement.SelectSingleNode(string.Format("sites/site[@SiteID='{0}']", q.SiteID)).Attributes["Color"].Value;
                    CarList clist = DataUtil.GetVehiclesByQueryID(q.QueryID, color);
                    totalItems += clist.Count;
                    q.TotalItems = clist.Count;
                    q.UIForm = this;
                    q.IsFirstTime = false;
                    q.Color = color;
                    qg.QueryList.Add(q);
                    AddCar(clist, false);
                }
                qg.TotalItems = totalItems;
                AddQueryGroup(qg, false);
            }

            // With no saved groups the form opens on the search tab; otherwise it opens on the
            // results tab. AllSitesSearch gets true or false accordingly.
            if (tgvSearch.Nodes.Count == 0)
            {
                AllSitesSearch(true);
                pbSearch.Selected = true;
            }
            else
            {
                AllSitesSearch(false);
                tcMain.SelectedTab = tpResults;
                pbResults.Selected = true;
            }

            SetFocusOnFirstRow();

            pbCPLink.BringToFront();
            Splash.CloseForm();
            this.Visible = true;
            HideVehicles();

            // Only group rows that have child query rows are started, and each group is looked up
            // by the ID text held in its first cell.
            foreach (TreeGridNode item in tgvSearch.Nodes)
            {
                if (item.HasChildren)
                {
                    QueryGroup qg = GetQueryGroup(item.Cells[0].Value.ToString());
                    foreach (Query q in qg.QueryList)
                    {
                        q.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one advanced-search tab for each checked site check box. This method is also
        /// called from btnSearchAll_Click, which passes a TextEventArgs.
        /// </summary>
        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            if (CheckIfFreeTrial())
            {
                MessageBox.Show(CultureUtil.GetResourceString("FreeTrialWarning"));
                return;
            }

            // The advanced tab control is cleared first so that tabs from an earlier build do not
            // pile up next to the new ones.
            _advancedTabFilled = true;
            tcAdvSearch.Controls.Clear();
            foreach (Control control in tlpSearch.Controls["sites"].Controls)
            {
                if (control is CheckBox && (control as CheckBox).Checked)
                {
                    // The site ID is the text after the first underscore in the check box name, so
                    // a box named "x_7" gives 7; a name without an underscore throws
                    // IndexOutOfRangeException, and non-numeric text throws FormatException.
                    int siteID = int.Parse(control.Name.Split('_')[1]);
                    CreateDetailedSearch(siteID, string.Empty, (cbCategory.SelectedItem as ComboBoxItem).Value);
                }
            }
            tpAdvSearch.Controls.Add(tcAdvSearch);
            // A TextEventArgs caller (btnSearchAll_Click) runs the search straight away, so the
            // results tab is shown instead of the advanced tab.
            if (e is TextEventArgs)
            {
                tcMain.SelectedTab = tpResults;
            }
            else
            {
                tcMain.SelectedTab = tpAdvSearch;
            }
            pbResults.Selected = false;
            pbSearch.Selected = false;
            pbAdvSearch.Selected = true;
        }

        /// <summary>
        /// Adds one tab page for a site, named with its SiteID, with an empty TableLayoutPanel that
        /// SearchFill populates from the matching category nodes of the site's search XML file.
        /// </summary>
        private void CreateDetailedSearch(int siteID, string initialQueryString, string searchCategory)
        {
            XmlNode siteNode = _configuration.DocumentElement.SelectSingleNode(string.Format("sites/site[@SiteID='{0}']", siteID));
            YaTabPage tabPage = new YaTabPage();
            tabPage.BackColor = UIUtil.GetResultsGridColor();
            tabPage.Text = siteNode.Attributes["Text"].Value;
            tabPage.Name = siteNode.Attributes["SiteID"].Value;
            tabPage.AutoScroll = true;
            tcAdvSearch.Controls.Add(tabPage);
            TableLayoutPanel tlpSiteSearch = new TableLayoutPanel();
            tlpSiteSearch.Top = 0;
            tlpSiteSearch.Left = 0;
            tlpSiteSearch.Name = "tlpAdvSearch";
            tabPage.Controls.Add(tlpSiteSearch);

            XmlDocument tempSearchXmlDocument = new XmlDocument();
            tempSearchXmlDocument.Load(PathUtil.GetRealPath(string.Format("Search\\{0}", siteNode.Attributes["Configuration"].Value)));
            XmlNodeList searchCategoryNodeList = tempSearchXmlDocument.DocumentElement.SelectNodes(string.Format("category[@Name='{0}']", searchCategory));
            // The culture node is matched on the current UI culture name; when none matches, null
            // is passed on to SearchFill unchanged.
            XmlNode cultureNode = tempSearchXmlDocument.DocumentElement.SelectSingleNode(string.Format("cultures/culture[@Identifier='{0}']", System.Threading.Thread.CurrentThread.CurrentUICulture));

            // The maps node is looked up by the category selected in cbCategory, not by the
            // searchCategory argument.
            XmlNode mapsNode = _configuration.DocumentElement.SelectSingleNode(string.Format("maps/maps[@Category='{0}']", (cbCategory.SelectedItem as ComboBoxItem).Value));

            // tlpSearch is passed only when there is no initial query string; otherwise null is
            // passed together with the query string.
            RalsaRen.SearchBuilder.SearchFill fill = new RalsaRen.SearchBuilder.SearchFill(searchCategoryNodeList, cultureNode, tlpSiteSearch, this.Font, (initialQueryString.Equals(string.Empty)) ? tlpSearch : null, initialQueryString);
            fill.Maps = mapsNode;
            fill.SupportsTest = bool.Parse(siteNode.Attributes["SupportsTest"].Value);
            fill.SupportsCategories = bool.Parse(siteNode.Attributes["SupportsCategories"].Value);
            fill.Url = siteNode.Attributes["Url"].Value;
            fill.SiteID = siteID;
            fill.FillControl();
        }

        /// <summary>
        /// Rebuilds the advanced tabs from a group's existing queries, each filled from the query
        /// string taken out of its URL and from its own category. The group ID is taken from the
        /// first query, so an empty array throws IndexOutOfRangeException.
        /// </summary>
        private void RefineSearch(Query[] queryList)
        {
            _advancedTabFilled = true;
            tcAdvSearch.Controls.Clear();
            foreach (Query query in queryList)
            {
                CreateDetailedSearch(query.SiteID, RalsaRen.SearchBuilder.SearchUtil.GetQueryString(query.Url), query.Category);
            }
            _editDetailedQueryGroupID = queryList[0].QueryGroupID;
            tcMain.SelectedTab = tpAdvSearch;
            pbSearch.Selected = false;
            pbAdvSearch.Selected = true;
            pbResults.Selected = false;
        }

        /// <summary>
        /// Turns a site's search controls into criteria text, name=value pairs and a URL, and
        /// returns the site's colour and name through the ref parameters. It returns false, leaving
        /// query unchanged, when no element differs from its default. An empty category makes it
        /// read the groups of every category in the site's search file.
        /// </summary>
        public static bool CreateSearch(int siteID, TableLayoutPanel tlpSiteSearch, int? queryID, ref string query, ref List<string> searchCriteria, ref List<string> queryString, ref string color, ref string siteName, string category, string countryID, bool checkCriteria)
        {
            XmlNode siteNode = _configuration.DocumentElement.SelectSingleNode(string.Format("sites/site[@SiteID='{0}']", siteID));
            color = siteNode.Attributes["Color"].Value;
            siteName = siteNode.Attributes["Text"].Value;
            bool needAllParameters = bool.Parse(siteNode.Attributes["NeedAllParameters"].Value);
            XmlDocument tempSearchXmlDocument = new XmlDocument();
            tempSearchXmlDocument.Load(PathUtil.GetRealPath(string.Format("Search\\{0}", siteNode.Attributes["Configuration"].Value)));

            try
            {
                foreach (XmlNode groupNode in tempSearchXmlDocument.DocumentElement.SelectNodes((category.Equals(string.Empty)) ? "category/group" : string.Format("category[@Name='{0}']/group", category)))
                {
                    foreach (XmlNode elementNode in groupNode.SelectNodes("element"))
                    {
                        // Empty and Break elements are skipped because no input control is read
                        // for them.
                        string elementType = elementNode.Attributes["Type"].Value;
                        if (elementType.Equals("Empty") || elementType.Equals("Break"))
                        {
                            continue;
                        }
                        string elementValue = string.Empty;
                        // The control is found by the group name inside the panel and then by the
                        // element name. A missing control throws a NullReferenceException, which
                        // the catch below logs, keeping whatever criteria were gathered before it.
                        Control control = tlpSiteSearch.Controls[groupNode.Attributes["Name"].Value].Controls[elementNode.Attributes["Name"].Value];
                        bool searchCriteriaAddFlag = false;
                        string valueText = string.Empty;
                        switch (elementType)
                        {
                            // A text box counts as a criterion only when its text is not empty.
                            case "TextBox":
                                elementValue = (control as TextBox).Text;
                                searchCriteriaAddFlag = !elementValue.Equals(string.Empty);
                                valueText = elementValue;
                                break;
                            // A drop-down counts as a criterion only when its value differs from
                            // the default: the SelectedValue attribute if present, otherwise the
                            // first option's Value. With neither, it is never counted. For options
                            // "0" and "5" with no SelectedValue, choosing "5" is counted and
                            // choosing "0" is not.
                            case "DropDownList":
                                elementValue = ((control as ComboBox).SelectedItem as ComboBoxItem).Value.ToString();
                                valueText = ((control as ComboBox).SelectedItem as ComboBoxItem).Text;
                                if (elementNode.Attributes["SelectedValue"] != null)
                                {
                                    searchCriteriaAddFlag = !elementValue.Equals(elementNode.Attributes["SelectedValue"].Value);
                                    break;
                                }
                                XmlNodeList optionNodeList = elementNode.SelectNodes("options/option");
                                if (optionNodeList.Count == 0)
                                {
                                    break;
                                }
                                searchCriteriaAddFlag = !elementValue.Equals(optionNodeList[0].Attributes["Value"].Value);
                                break;
                            // A checked box takes its Value and Text from the XML element, not
                            // from the control; an unchecked box leaves elementValue empty.
                            case "CheckBox":
                                if ((control as CheckBox).Checked)
                                {
                                    elementValue = elementNode.Attributes["Value"].Value;
                                    searchCriteriaAddFlag = true;
                                    valueText = elementNode.Attributes["Text"].Value;
                                }
                                break;
                        }
                        if (searchCriteriaAddFlag)
                        {
                            // When the value text equals the element's label (as it does for check
                            // boxes) only the upper-cased label is kept. Otherwise both are kept,
                            // so label "Make" with value "Audi" gives "MAKE: Audi".
                            if (elementNode.Attributes["Text"].Value.Equals(valueText))
                            {
                                searchCriteria.Add(valueText.ToUpper());
                            }
                            else
                            {
                                searchCriteria.Add(string.Format("{0}: {1}", elementNode.Attributes["Text"].Value.ToUpper(), valueText));
                            }
                        }
                        // An unchecked box never reaches the query string, even on sites that need
                        // all parameters.
                        if (elementType.Equals("CheckBox") && elementValue.Equals(string.Empty))
                        {
                            continue;
                        }
                        // Sites that need all parameters get every element that was not skipped,
                        // including defaults and empty text boxes, so an empty text box with
                        // QueryString "kw" adds "kw=".
                        if (searchCriteriaAddFlag || needAllParameters)
                        {
                            queryString.Add(string.Format("{0}={1}", elementNode.Attributes["QueryString"].Value, elementValue));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from the element walk is logged and swallowed, and the method
                // goes on to check the criteria it has.
                Util.Log("Exception in CreateSearch {0} : {1}", ex.Message, ex.StackTrace);
            }

            // With no criteria the localized "All" label is added for the caller's display text.
            // The alert is shown only when checkCriteria is set, and false is returned before any
            // URL is built.
            if (searchCriteria.Count == 0)
            {
                searchCriteria.Add(CultureUtil.GetResourceString("All"));
                if (checkCriteria)
                {
                    MessageBox.Show(CultureUtil.GetResourceString("SearchCriteriaAlert"));
                }
                return false;
            }
            // The country's Url and UrlInfo come from the site's own search file. The module
            // picked by the site's Url attribute joins the pairs with "&", so "make=7" and
            // "price=5000" become "make=7&price=5000".
            XmlNode countryNode = tempSearchXmlDocument.DocumentElement.SelectSingleNode(string.Format("countries/country[@Identifier='{0}']", countryID));
            ISearch searchModule = (ISearch)GetModule(siteNode.Attributes["Url"].Value);
            query = searchModule.GetSearchUrl(string.Join("&", queryString.ToArray()), category, countryNode.Attributes["Url"].Value, countryNode.Attributes["UrlInfo"].Value);
            return true;
        }

        /// <summary>
        /// Wraps the static CreateSearch with the selected country. It suppresses the criteria
        /// alert when called through btnSearchAll_Click (_fromSearchTab set) and does nothing when
        /// no URL was produced.
        /// </summary>
        private void CreateSearch(int siteID, TableLayoutPanel tlpSiteSearch, QueryGroup qgroup, int? queryID, string category)
        {
            string query = string.Empty; string color = string.Empty; string siteName = string.Empty;
            List<string> searchCriteria = new List<string>();
            List<string> queryString = new List<string>();
            qgroup.Category = category;
            CreateSearch(siteID, tlpSiteSearch, queryID, ref query, ref searchCriteria, ref queryString, ref color, ref siteName, category, GetSelectedCountryCode(), !_fromSearchTab);
            if (!query.Equals(string.Empty))
            {
                // With a queryID, the matching query row is searched for among the leaf child rows
                // of every group, comparing the ID as text, and only the first match is changed.
                if (queryID != null)
                {
                    foreach (TreeGridNode node in tgvSearch.Nodes)
                    {
                        bool found = false;
                        foreach (TreeGridNode qNode in node.Nodes)
                        {
                            if (!qNode.HasChildren)
                            {
                                if (qNode.Cells[0].Value.ToString().Equals(queryID.ToString()))
                                {
                                    Query q = GetQuery(qNode.Parent.Cells[0].Value.ToString(), qNode.Cells[0].Value.ToString());
                                    q.Url = query;
                                    q.IsFirstTime = true;
                                    q.SearchCriteria = string.Format("{0} - {1}", siteName, string.Join(", ", searchCriteria.ToArray()));

                                    qNode.Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria].Value = q.SearchCriteria;
                                    DataUtil.UpdateQuery(q.QueryID, q.SearchCriteria, q.Url);
                                    // An existing query is restarted with the new URL. It is
                                    // stopped first only when it is Working or Running.
                                    if (q.State == QueryState.Working || q.State == QueryState.Running)
                                    {
                                        q.Stop();
                                    }
                                    q.Start();
                                    // When the group holds only this query, its criteria are also
                                    // copied to the group row and saved on the group.
                                    if (qNode.Parent.Nodes.Count == 1)
                                    {
                                        qNode.Parent.Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria].Value = q.SearchCriteria;
                                        DataUtil.UpdateQueryGroup(int.Parse(qNode.Parent.Cells[0].Value.ToString()), q.SearchCriteria, string.Empty, string.Empty);
                                    }
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Without a queryID a new query is built, but only if a processor exists for
                    // the URL; otherwise nothing is added. The new query has QueryID 0, is added
                    // to the group's list and is not started here.
                    IProcessor processor = GetProcessor(query);
                    if (processor != null)
                    {
                        Query q = new Query(query, processor);
                        q.MaxResults = AppSettings.FirstTimeMaxResults;
                        q.QueryID = 0;
                        q.Category = category;
                        q.Priority = QueryPriority.High;
                        q.IsFirstTime = true;
                        q.UIForm = this;
                        q.QueryGroupID = qgroup.QueryGroupID;
                        q.SearchCriteria = string.Format("{0} - {1}", siteName, string.Join(", ", searchCriteria.ToArray()));
                        q.SiteID = siteID;
                        q.Color = color;
                        qgroup.QueryList.Add(q);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the account type name contains "trial" in any letter case, the
        /// tree holds exactly three top-level rows, and no group or query is being edited (both
        /// edit IDs 0). With two or four rows it returns false.
        /// </summary>
        private bool CheckIfFreeTrial()
        {
            if (AppSettings.AccountTypeName.ToLower().IndexOf("trial") >= 0)
            {
                if (tgvSearch.Nodes.Count == 3)
                {
                    if (_editQueryGroupID == 0 && _editQueryID == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void btnSearchAll_Click(object sender, EventArgs e)
        {
            if (CheckIfFreeTrial())
            {
                MessageBox.Show(CultureUtil.GetResourceString("FreeTrialWarning"));
                return;
            }

            // At least one site check box must be checked; when the "sites" panel is missing,
            // checkedOne stays false and the warning is shown.
            bool checkedOne = false;
            if (tlpSearch.Controls["sites"] != null)
            {
                foreach (Control control in tlpSearch.Controls["sites"].Controls)
                {
                    if (control is CheckBox && (control as CheckBox).Checked)
                    {
                        checkedOne = true;
                        break;
                    }
                }
            }

            if (!checkedOne)
            {
                MessageBox.Show("Please select atleast one site!");
                return;
            }

            // The advanced tabs are built first, with a TextEventArgs so the results tab is
            // selected. The advanced search then runs with _fromSearchTab set, which suppresses
            // CreateSearch's criteria alert, and the flag is cleared straight after.
            btnAdvanced_Click(null, new TextEventArgs(string.Empty));
            _fromSearchTab = true;
            btnSearchAdv_Click(null, null);
            _fromSearchTab = false;
            // When _remainOnSearchTab was set during the search, it is cleared and the search tab
            // is shown again instead of the results.
            if (_remainOnSearchTab)
            {
                _remainOnSearchTab = false;
                tcMain.SelectedTab = tpSearch;
                return;
            }

            pbResults.Selected = true;
            pbSearch.Selected = false;
            pbAdvSearch.Selected = false;
        }

        /// <summary>
        /// Column 1 of each row holds a check box value. A checked group stops every one of its
        /// queries; otherwise only the checked query rows under it are stopped, and exceptions
        /// while stopping those are ignored.
        /// </summary>
        private void btnQueryStop_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < tgvSearch.Nodes.Count; i++)
            {
                if ((bool)tgvSearch.Nodes[i].Cells[1].Value)
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        Query q = GetQuery(tgvSearch.Nodes[i].Cells[0].Value.ToString(), tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());
                        if (q != null)
                        {
                            q.Stop();
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        if ((bool)tgvSearch.Nodes[i].Nodes[j].Cells[1].Value)
                        {
                            try
                            {
                                Query q = GetQuery(tgvSearch.Nodes[i].Cells[0].Value.ToString(), tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());
                                if (q != null)
                                {
                                    q.Stop();
                                }
                            }
                            catch
                            { }
                        }
                    }
                }
            }
        }

        private void DeleteVehiclesFromList(int queryID)
        {
            // Rows are matched by the QueryID filter; Delete only marks them, and AcceptChanges
            // turns the marks into removals so the rows leave the bound grid.
            DataRow[] rows = ds.Tables["Cars"].Select(string.Format("QueryID = {0}", queryID));
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
            ds.AcceptChanges();
            dataGridView1.Refresh();
        }

        private void DeleteVehicleImages(List<int> queryIDs)
        {
            foreach (int queryID in queryIDs)
            {
                // CreateDirectory returns the existing VImages folder, or creates it, so GetFiles
                // never fails for lack of the folder.
                DirectoryInfo vDirectory = Directory.CreateDirectory(PathUtil.GetRealPath("VImages"));
                // The pattern matches names that start with the ID and an underscore, so for query
                // 12 it matches "12_3.jpg" but not "123_1.jpg". Files that cannot be deleted are
                // skipped.
                FileInfo[] queryFiles = vDirectory.GetFiles(string.Format("{0}_*", queryID));
                foreach (FileInfo file in queryFiles)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Writes a plain number, not the "new/total" text, into column 2 of every group row whose
        /// ID matches.
        /// </summary>
        private void UpdateQueryGroupNumberOfVehicles(int queryGroupID, int number)
        {
            for (int i = 0; i < tgvSearch.Nodes.Count; i++)
            {
                if (tgvSearch.Nodes[i].Cells[0].Value.ToString().Equals(queryGroupID.ToString()))
                {
                    tgvSearch.Nodes[i].Cells[2].Value = number;
                }
            }
        }

        /// <summary>
        /// Can be called from any thread; it moves the call onto the UI thread before it touches
        /// the tree grid.
        /// </summary>
        public void SetFocusOnQuery(int queryID, bool setVehicleAsRead)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetFocusOnQueryDelegate(SetFocusOnQuery), queryID, setVehicleAsRead);
                return;
            }
            lock (tgvSearch)
            {
                // Every group is collapsed first so that row indexes equal node indexes. After
                // group i is expanded, its child j sits at row i + j + 1; for example, the second
                // query (j = 1) of the third group (i = 2) is row 4.
                for (int i = 0; i < tgvSearch.Rows.Count; i++)
                {
                    tgvSearch.CollapseNode(tgvSearch.Nodes[i]);
                }
                for (int i = 0; i < tgvSearch.Rows.Count; i++)
                {
                    bool found = false;
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        if (tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString().Equals(queryID.ToString()))
                        {
                            tgvSearch.ExpandNode(tgvSearch.Nodes[i]);
                            // _setVehicleAsRead holds the caller's choice only during the
                            // simulated cell click and is set back to true right after it.
                            _setVehicleAsRead = setVehicleAsRead;
                            tgvSearch_CellClick(tgvSearch, new DataGridViewCellEventArgs((int)AppSettings.ResultsGridColumnIndex.Criteria, i + j + 1));
                            _setVehicleAsRead = true;
                            tgvSearch.CurrentCell = tgvSearch.Rows[i + j + 1].Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria];
                            tgvSearch.FirstDisplayedScrollingRowIndex = i + j + 1;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Lowers the new count of a query and of its group by number when both are shown as
        /// "new/total". "5/20" minus 2 becomes "3/20", while a subtraction that would go below zero
        /// leaves the text unchanged.
        /// </summary>
        private void DecreaseNewVehicleNumber(int queryID, int number)
        {
            for (int i = 0; i < tgvSearch.Nodes.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                {
                    if (tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString().Equals(queryID.ToString()))
                    {
                        string queryGroupNew = tgvSearch.Nodes[i].Cells[2].Value.ToString();
                        // IndexOf("/") > 0 requires at least one character before the slash; text
                        // without a slash is not changed.
                        if (queryGroupNew.IndexOf("/") > 0)
                        {
                            string newPart = queryGroupNew.Split('/')[0];
                            string totalPart = queryGroupNew.Split('/')[1];
                            int newVehicleNumber;
                            int totalVehicleNumber;
                            if (int.TryParse(newPart, out newVehicleNumber) && int.TryParse(totalPart, out totalVehicleNumber))
                            {
                                if (newVehicleNumber - number >= 0)
                                {
                                    tgvSearch.Nodes[i].Cells[2].Value = string.Format("{0}/{1}", newVehicleNumber - number, totalVehicleNumber);
                                }
                            }
                        }

                        // The row is drawn in the query colour when its count starts with "0/" or
                        // has no slash, and in the header colour when new vehicles remain. "10/20"
                        // does not start with "0/", so it keeps the header colour.
                        if (tgvSearch.Nodes[i].Cells[2].Value.ToString().StartsWith("0/") || tgvSearch.Nodes[i].Cells[2].Value.ToString().IndexOf("/") < 0)
                        {
                            tgvSearch.Nodes[i].DefaultCellStyle.ForeColor = UIUtil.GetResultsQueryForeColor();
                        }
                        else
                        {
                            tgvSearch.Nodes[i].DefaultCellStyle.ForeColor = UIUtil.GetResultsHeaderBackColor();
                        }


                        string queryNew = tgvSearch.Nodes[i].Nodes[j].Cells[2].Value.ToString();
                        if (queryNew.IndexOf("/") > 0)
                        {
                            string newPart = queryNew.Split('/')[0];
                            string totalPart = queryNew.Split('/')[1];
                            int newVehicleNumber;
                            int totalVehicleNumber;
                            if (int.TryParse(newPart, out newVehicleNumber) && int.TryParse(totalPart, out totalVehicleNumber))
                            {
                                if (newVehicleNumber - number >= 0)
                                {
                                    tgvSearch.Nodes[i].Nodes[j].Cells[2].Value = string.Format("{0}/{1}", newVehicleNumber - number, totalVehicleNumber);
                                }
                            }
                        }

                        if (tgvSearch.Nodes[i].Nodes[j].Cells[2].Value.ToString().StartsWith("0/") || tgvSearch.Nodes[i].Nodes[j].Cells[2].Value.ToString().IndexOf("/") < 0)
                        {
                            tgvSearch.Nodes[i].Nodes[j].DefaultCellStyle.ForeColor = UIUtil.GetResultsQueryForeColor();
                        }
                        else
                        {
                            tgvSearch.Nodes[i].Nodes[j].DefaultCellStyle.ForeColor = UIUtil.GetResultsHeaderBackColor();
                        }

                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Counts only rows not marked hidden: Second holds their total and First holds how many of
        /// them are flagged IsNew. A query with no rows gives 0 and 0.
        /// </summary>
        private System.Web.UI.Pair GetVehicleNumberByQueryID(int queryID)
        {
            System.Web.UI.Pair pair = new System.Web.UI.Pair();
            int newVehicle = 0;
            int totalVehicle = 0;
            DataRow[] rows = ds.Tables["Cars"].Select(string.Format("QueryID = {0} AND Hidden = 'False'", queryID));
            totalVehicle = rows.Length;
            foreach (DataRow row in rows)
            {
                if ((bool)row["IsNew"])
                {
                    newVehicle++;
                }
            }
            pair.First = newVehicle;
            pair.Second = totalVehicle;
            return pair;
        }

        /// <summary>
        /// Can be called from any thread; Invoke runs it on the UI thread and its boxed result is
        /// cast back to bool. The method always returns true.
        /// </summary>
        public bool UpdateQueryNumberOfVehicles(int queryID, bool isFirstTime)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new UpdateQueryNumberOfVehiclesDelegate(UpdateQueryNumberOfVehicles), queryID, isFirstTime);
            }
            lock (tgvSearch)
            {
                bs.Sort = "DateAdded DESC";
                System.Web.UI.Pair pair = GetVehicleNumberByQueryID(queryID);
                // On a first run the new count is shown as 0, so a query's initial results are not
                // shown as new.
                int newVehicle = isFirstTime ? 0 : (int)pair.First;
                int totalVehicle = (int)pair.Second;
                for (int i = 0; i < tgvSearch.Nodes.Count; i++)
                {
                    bool found = false;

                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        if (tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString().Equals(queryID.ToString()))
                        {
                            tgvSearch.Nodes[i].Nodes[j].Cells[2].Value = string.Format("{0}/{1}", newVehicle, totalVehicle);

                            if (newVehicle == 0)
                            {
                                // The query row's colour follows this query's new count, and the
                                // group row's colour follows the group's summed count.
                                tgvSearch.Nodes[i].Nodes[j].DefaultCellStyle.ForeColor = UIUtil.GetResultsQueryForeColor();
                            }
                            else
                            {
                                tgvSearch.Nodes[i].Nodes[j].DefaultCellStyle.ForeColor = UIUtil.GetResultsHeaderBackColor();
                            }

                            // The group total is summed again from every child query's rows rather
                            // than adjusted. Children at 2/10 and 0/5 give "2/15", or "0/15" on a
                            // first run.
                            int groupNewVehicles = 0;
                            int groupTotalVehicles = 0;
                            for (int k = 0; k < tgvSearch.Nodes[i].Nodes.Count; k++)
                            {
                                System.Web.UI.Pair childPair = GetVehicleNumberByQueryID(int.Parse(tgvSearch.Nodes[i].Nodes[k].Cells[0].Value.ToString()));
                                groupNewVehicles += (isFirstTime) ? 0 : (int)childPair.First;
                                groupTotalVehicles += (int)childPair.Second;
                            }
                            tgvSearch.Nodes[i].Cells[2].Value = string.Format("{0}/{1}", groupNewVehicles, groupTotalVehicles);
                            if (groupNewVehicles == 0)
                            {
                                tgvSearch.Nodes[i].DefaultCellStyle.ForeColor = UIUtil.GetResultsQueryForeColor();
                            }
                            else
                            {
                                tgvSearch.Nodes[i].DefaultCellStyle.ForeColor = UIUtil.GetResultsHeaderBackColor();
                            }
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Deletes either a whole group (when qg is given) or a single query, removing their
        /// vehicles and tree rows; the database records and image files are then removed by
        /// DeleteFromDBAndHDD on a new thread.
        /// </summary>
        private void DeleteQueryFromList(QueryGroup qg, Query q, TreeGridNode node)
        {
            List<int> queryIDList = new List<int>();
            List<int> queryGroupIDList = new List<int>();
            if (qg != null)
            {
                queryGroupIDList.Add(qg.QueryGroupID);
                for (int i = 0; i < qg.QueryList.Count; i++)
                {
                    // Running queries are stopped before their vehicles are removed from the
                    // table.
                    if (qg.QueryList[i].State != QueryState.Stopped)
                    {
                        qg.QueryList[i].Stop();
                    }
                    DeleteVehiclesFromList(qg.QueryList[i].QueryID);
                    queryIDList.Add(qg.QueryList[i].QueryID);
                }
                qg.Dispose();
                node.Parent.Nodes.Remove(node);
                qgList.Remove(qg);
            }
            else if (q != null)
            {
                if (q.State != QueryState.Stopped)
                {
                    q.Stop();
                }
                DeleteVehiclesFromList(q.QueryID);
                queryIDList.Add(q.QueryID);
                // The counts are recalculated while the query's row is still in the tree, because
                // the method finds the group through that row. With its vehicles already gone, the
                // query shows 0/0 and the group total no longer includes them.
                UpdateQueryNumberOfVehicles(q.QueryID, false);
                node.Parent.Nodes.Remove(node);
                QueryGroup queryGroup = GetQueryGroup(q.QueryGroupID.ToString());
                // GetQueryGroup is looked up by the query's group ID text; a null result would
                // throw here.
                queryGroup.QueryList.Remove(q);
                if (queryGroup.Sites != null)
                {
                    // Sites is a comma-separated list of IDs; only the entry equal to the ID is
                    // taken out. For example, removing 3 from "1,3,13" gives "1,13", and removing
                    // it from "3" gives "".
                    string newSites = string.Join(",", Array.FindAll(queryGroup.Sites.Split(','), delegate(string id) { return id != q.SiteID.ToString(); }));
                    queryGroup.Sites = newSites;
                    DataUtil.UpdateQueryGroup(queryGroup.QueryGroupID, string.Empty, string.Empty, newSites);
                }
            }
            wbDescription.DocumentText = string.Empty;
            // In the single-query case the group list is empty, so CheckQueryGroupsForDelete
            // receives no IDs.
            CheckQueryGroupsForDelete(queryGroupIDList);
            Thread t = new Thread(new ParameterizedThreadStart(DeleteFromDBAndHDD));
            // The query and group ID lists are passed as a two-item object array, query IDs first,
            // which is the order DeleteFromDBAndHDD receives them in.
            t.Start(new object[] { queryIDList, queryGroupIDList });
            // When no rows remain, the search tab is selected and marked as current.
            if (tgvSearch.Rows.Count == 0)
            {
                tcMain.SelectedTab = tpSearch;
                pbSearch.Selected = true;
                pbAdvSearch.Selected = false;
                pbResults.Selected = false;
            }
        }
    }
}
