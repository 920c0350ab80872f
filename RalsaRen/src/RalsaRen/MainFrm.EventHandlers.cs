/*
 * Event handlers behind the main form's query tree (tgvSearch), its results grid and its window
 * buttons. Clicks in the tree start, stop, edit, delete or filter query groups and their child
 * queries. The form keeps the row nodes in tgvSearch.Nodes aligned by index with qgList, and each
 * child's cell 0 holds its query ID. Edits begin in the double-click and settings handlers, which
 * set _editQueryGroupID or _editQueryID; btnSearchAdv_Click reads those IDs, rebuilds or creates
 * the searches, queues stale rows for deletion on a worker thread, then selects the edited row.
 * SetState is the callback that queries use to report state, and it marshals to the UI thread
 * before it touches the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml;

using RalsaRen.Common;
using GrayIris.Utilities;
using GrayIris.Utilities.UI.Controls;
using System.Threading;

namespace RalsaRen
{
    public partial class MainFrm : Form, IForm
    {
        #region Event Handlers
        /// <summary>
        /// Deletes every checked row after the user confirms. A checked group node is deleted
        /// whole, with all its queries. Under an unchecked group, only the checked children are
        /// deleted, each looked up by its group ID and its own ID.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Walks backwards so that if a node is removed during the pass, the indexes not
                // yet visited still point to the same nodes.
                for (int i = tgvSearch.Nodes.Count - 1; i >= 0; i--)
                {
                    // Cell 1 is the check box. The cast assumes it holds a bool and not null.
                    if ((bool)tgvSearch.Nodes[i].Cells[1].Value == true)
                        DeleteQueryFromList(GetQueryGroup(tgvSearch.Nodes[i].Cells[0].Value.ToString()), null, tgvSearch.Nodes[i]);
                    else
                    {
                        for (int j = tgvSearch.Nodes[i].Nodes.Count - 1; j >= 0; j--)
                        {
                            if ((bool)tgvSearch.Nodes[i].Nodes[j].Cells[1].Value == true)
                            {
                                Query query = GetQuery(tgvSearch.Nodes[i].Cells[0].Value.ToString(), tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());
                                DeleteQueryFromList(null, query, tgvSearch.Nodes[i].Nodes[j]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes group nodes that have no children left, and adds each removed group's ID to
        /// queryGroupIDs so the caller can delete those groups from the database too.
        /// </summary>
        private void CheckQueryGroupsForDelete(List<int> queryGroupIDs)
        {
            //Check if there is a empty querygorup and delete it.
            for (int j = tgvSearch.Nodes.Count - 1; j >= 0; j--)
            {
                // Cell 0 of a group node holds the group ID. int.Parse throws if the cell text is
                // not an integer.
                int queryGroupID = int.Parse(tgvSearch.Nodes[j].Cells[0].Value.ToString());
                // The IndexOf check keeps an ID from being added twice when the caller already
                // listed that group.
                if (tgvSearch.Nodes[j].Nodes.Count == 0 && queryGroupIDs.IndexOf(queryGroupID) < 0)
                {
                    queryGroupIDs.Add(queryGroupID);
                    tgvSearch.Nodes.RemoveAt(j);
                    // Removing at the same index from both the tree and qgList keeps the two lists
                    // aligned; SetState depends on that alignment.
                    qgList.RemoveAt(j);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. param is an object array: [0] the query IDs, [1] the group IDs,
        /// and an optional [2] bool. When [2] is present and false, only the vehicles of each query
        /// are deleted and the query rows stay. Otherwise the queries themselves are deleted. After
        /// that, the listed groups and the vehicle images of the queries are deleted.
        /// </summary>
        private void DeleteFromDBAndHDD(object param)
        {
            List<int> queryIDs = (List<int>)((object[])param)[0];
            List<int> queryGroupIDs = (List<int>)((object[])param)[1];

            // An array of only two elements takes the else branch, so a missing flag means full
            // query deletion.
            if (((object[])param).Length > 2 && !(bool)((object[])param)[2])
            {
                foreach (int queryID in queryIDs)
                {
                    DataUtil.DeleteVehiclesByQueryID(queryID);
                }
            }
            else
            {
                foreach (int queryID in queryIDs)
                {
                    //Delete all the querys
                    DataUtil.DeleteQueryByQueryID(queryID);
                }
            }

            foreach (int queryGroupID in queryGroupIDs)
            {
                //Delete from the database
                DataUtil.DeleteQueryGroupByQueryGroupID(queryGroupID);
            }

            DeleteVehicleImages(queryIDs);
        }

        /// <summary>
        /// Starts every query under a checked group, and under an unchecked group only the checked
        /// children. Queries that GetQuery cannot find are skipped.
        /// </summary>
        private void btnQueryStart_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < tgvSearch.Nodes.Count; i++)
            {
                if ((bool)tgvSearch.Nodes[i].Cells[1].Value == true)
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        Query query = GetQuery(tgvSearch.Nodes[i].Cells[0].Value.ToString(), tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());

                        if (query != null)
                            query.Start();
                    }
                }
                else
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        if ((bool)tgvSearch.Nodes[i].Nodes[j].Cells[1].Value)
                        {
                            Query query = GetQuery(tgvSearch.Nodes[i].Cells[0].Value.ToString(), tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());

                            if (query != null)
                                query.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking the Criteria cell opens the row for editing. Rows whose query or group
        /// is in the Working state are left alone.
        /// </summary>
        private void tgvSearch_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex == tgvSearch.Columns["Criteria"].Index)
            {
                AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);

                // A node with children is a group. A group with no saved query string is edited
                // query by query through RefineSearch. Otherwise its category, search text and
                // sites are loaded back into the all-sites search form.
                if (node.HasChildren)
                {
                    QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());

                    if (queryGroup.State != QueryState.Working)
                    {
                        //Set search string and category name 
                        if (string.IsNullOrEmpty(queryGroup.QueryString))
                            RefineSearch(queryGroup.QueryList.ToArray());
                        else
                        {
                            for (int j = 0; j < cbCategory.Items.Count; j++)
                            {
                                // Matches the group's category to a combo item by value, ignoring
                                // case. If none matches, the selection stays as it was.
                                if ((cbCategory.Items[j] as ComboBoxItem).Value.ToLower().Equals(queryGroup.Category.ToLower()))
                                {
                                    cbCategory.SelectedIndex = j;
                                    break;
                                }
                            }
                            //Set checked search engine
                            AllSitesSearch(true, queryGroup.QueryString, queryGroup.Sites);
                            // Marks the group as being edited; btnSearchAdv_Click reads this ID
                            // and resets it to 0. Country and category are locked because the edit
                            // reuses the group's existing queries.
                            _editQueryGroupID = queryGroup.QueryGroupID;
                            cbCountry.Enabled = cbCategory.Enabled = false;
                        }
                    }
                }
                else
                {
                    // A leaf node is a single query, looked up by its parent's group ID and its
                    // own ID.
                    Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());

                    if (query.State != QueryState.Working)
                    {
                        RefineSearch(new Query[] { query });
                        // Lets btnSearchAdv_Click find and select this query after the edit.
                        _editQueryID = query.QueryID;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches by column: Checked, Settings, State, Start, Stop and Delete each act on the
        /// clicked group or query. Any other column filters the results grid to that row's queries.
        /// Clicks on the header row (index -1) are ignored.
        /// </summary>
        private void tgvSearch_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex == tgvSearch.Columns["Checked"].Index)
                {
                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);

                    // A null cell counts as unchecked, so the first click on it sets it to true.
                    if (node.Cells[e.ColumnIndex].Value == null || (node.Cells[e.ColumnIndex].Value != null && (bool)node.Cells[e.ColumnIndex].Value == false))
                        node.Cells[e.ColumnIndex].Value = true;
                    else
                        node.Cells[e.ColumnIndex].Value = false;

                    if (node.Nodes.Count > 0)
                    {
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            // Copies the group's new check state to every child, so toggling a
                            // group selects or clears all of its queries.
                            node.Nodes[i].Cells[1].Value = node.Cells[e.ColumnIndex].Value;
                        }
                    }

                    // Returns so the toggle does not fall through into the column dispatch below.
                    return;
                }

                // Same edit entry as the Criteria double-click: it sets _editQueryGroupID or
                // _editQueryID for btnSearchAdv_Click.
                if (e.ColumnIndex == tgvSearch.Columns["Settings"].Index)
                {
                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);
                    if (node.HasChildren)
                    {
                        QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());
                        if (queryGroup.State != QueryState.Working)
                        {
                            //Set search string and category name 
                            if (string.IsNullOrEmpty(queryGroup.QueryString))
                                RefineSearch(queryGroup.QueryList.ToArray());
                            else
                            {
                                for (int j = 0; j < cbCategory.Items.Count; j++)
                                {
                                    if ((cbCategory.Items[j] as ComboBoxItem).Value.ToLower().Equals(queryGroup.Category.ToLower()))
                                    {
                                        cbCategory.SelectedIndex = j;
                                        break;
                                    }
                                }

                                //Set checked search engine 
                                AllSitesSearch(true, queryGroup.QueryString, queryGroup.Sites);
                                _editQueryGroupID = queryGroup.QueryGroupID;
                                cbCountry.Enabled = cbCategory.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());
                        if (query.State != QueryState.Working)
                        {
                            RefineSearch(new Query[] { query });
                            _editQueryID = query.QueryID;
                        }
                    }
                }
                else if (e.ColumnIndex == tgvSearch.Columns["State"].Index)
                {
                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);
                    if (node.HasChildren)
                    {
                        QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());

                        // The group state is read once before the loop, so every child gets the
                        // same action even while children change state along the way. A group
                        // reported as Stopped starts all its queries, and any other state stops
                        // them.
                        QueryState state = queryGroup.State;

                        for (int i = 0; i < queryGroup.QueryList.Count; i++)
                        {
                            if (state == QueryState.Stopped)
                                queryGroup.QueryList[i].Start();
                            else
                                queryGroup.QueryList[i].Stop();
                        }
                    }
                    else
                    {
                        Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());

                        // Toggles a single query: Stopped starts it, and Running or Working stops
                        // it.
                        if (query.State == QueryState.Stopped)
                            query.Start();
                        else
                            query.Stop();
                    }
                }
                else if (e.ColumnIndex == tgvSearch.Columns["Start"].Index)
                {
                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);
                    if (node.HasChildren)
                    {
                        QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());

                        for (int i = 0; i < queryGroup.QueryList.Count; i++)
                        {
                            queryGroup.QueryList[i].Start();
                        }
                    }
                    else
                    {
                        Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());
                        query.Start();
                    }
                }
                else if (e.ColumnIndex == tgvSearch.Columns["Stop"].Index)
                {
                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);

                    if (node.HasChildren)
                    {
                        QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());

                        for (int i = 0; i < queryGroup.QueryList.Count; i++)
                        {
                            queryGroup.QueryList[i].Stop();
                        }
                    }
                    else
                    {
                        Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());
                        query.Stop();
                    }
                }
                else if (e.ColumnIndex == tgvSearch.Columns["Delete"].Index)
                {
                    // Deletes only after confirmation. A group row deletes the whole group, and a
                    // query row deletes just that query.
                    if (MessageBox.Show(CultureUtil.GetResourceString("DeleteAlert"), CultureUtil.GetResourceString("Confirm"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);
                        if (node.HasChildren)
                            DeleteQueryFromList(GetQueryGroup(node.Cells[0].Value.ToString()), null, node);
                        else
                            DeleteQueryFromList(null, GetQuery(node.Cells[0].Value.ToString()), node);
                    }
                }
                else
                {
                    // Any other column, Criteria included, filters the vehicle list. A group row
                    // collects all its query IDs, and a query row collects only its own.
                    // btnSearchAdv_Click relies on this path to show the results of the edited
                    // row.
                    List<string> queryIDs = new List<string>();

                    AdvancedDataGridView.TreeGridNode node = tgvSearch.GetNodeForRow(e.RowIndex);
                    if (node.HasChildren)
                    {
                        QueryGroup queryGroup = GetQueryGroup(node.Cells[0].Value.ToString());
                        for (int i = 0; i < queryGroup.QueryList.Count; i++)
                        {
                            queryIDs.Add(queryGroup.QueryList[i].QueryID.ToString());
                        }
                    }
                    else
                    {
                        Query query = GetQuery(node.Parent.Cells[0].Value.ToString(), node.Cells[0].Value.ToString());
                        queryIDs.Add(query.QueryID.ToString());
                    }

                    FilterVehicles(queryIDs);

                    // When the filter leaves any rows, a click on the first row's FullDescription
                    // cell is simulated so the detail view follows the new filter.
                    if (dataGridView1.Rows.Count > 0)
                    {
                        dataGridView1_CellClick(dataGridView1, new DataGridViewCellEventArgs(dataGridView1.Columns["FullDescription"].Index, 0));
                    }
                    HideVehicles();
                }
            }
        }

        /// <summary>
        /// Debug helper. It reads a URL from a fixed text file and picks a module name from it with
        /// Util.GetClassName. It then loads the DLL of that name from the executable's folder,
        /// creates the first type in that assembly as an IProcessor and calls GetDetail on the URL.
        /// It throws ApplicationException when the DLL does not exist.
        /// </summary>
        private void DebugDetail()
        {
            StreamReader sr = new StreamReader("c:\\test_detail.txt");
            string url = sr.ReadToEnd();
            sr.Close();

            IProcessor processor = null;

            string moduleName = Util.GetClassName(url);

            string modulePath = string.Format("{0}\\{1}.dll",
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                moduleName);

            if (File.Exists(modulePath))
            {
                Assembly moduleAssembly = Assembly.LoadFile(modulePath);
                // Creates the first type the assembly declares, by its full name; the cast below
                // fails if that type does not implement IProcessor.
                ObjectHandle moduleObject = Activator.CreateInstance(moduleAssembly.FullName, moduleAssembly.GetTypes()[0].FullName);
                processor = (IProcessor)moduleObject.Unwrap();
                processor.GetDetail(url, "");
            }
            else
                throw new ApplicationException("The module " + moduleName + " is not installed!");
        }

        /// <summary>
        /// Debug helper. It loads a fixed module file from the executable's folder and wraps the
        /// hard-coded list URL in a one-query group with fixed settings. It adds that group to the
        /// tree and starts it, as a real search would.
        /// </summary>
        private void DebugList()
        {
            string strUrl = "http://www.webmobil24.com/web/de/suchen/p/index.htm?nopic=&FSE=B2MAZgcwCjMDPAhiAmMNMAQwVGI=&FSECHECKSUM=f63dac8ec3216d4db486c9941d6cf639&EVENT=SUCHEN&CLASS=1&notablesatall=&myanzeigencode=&debug=&layouttemplate=&downloadfilter=&B1=SUCHE STARTEN&downloadfilter2=1&ACTION=&REALACTION=&CODE=&ANZEIGE_LAND_ID=D&B4=JETZT IHR AUTO FINDEN&MARKE_ID=1018&ANZEIGE_MODELL=Focus&ANZEIGE_EZJAHR_VON=&ANZEIGE_EZJAHR_BIS=&FZKATEGORIE_ID=0&ATTRIBUT_ID_FZART=0&ANZEIGE_PREIS_VON=0&ANZEIGE_PREIS_BIS=0&ATTRIBUT_ID_KRAFTSTOFF=0&ATTRG_GETRIEBE=0&ANZEIGE_KMSTAND_VON=0&ANZEIGE_KMSTAND_BIS=0&ANZEIGE_LAND_ID=0&ANZEIGE_SCHALTDATUM=0&ANZEIGE_LEISTUNG_VON=0&ANZEIGE_LEISTUNG_BIS=0&FARBE_ID=0&ANZEIGE_PLZ=&ANZEIGE_PLZ_UMKREIS=0&ANZEIGE_SORTIERUNG=5";
            IProcessor processor = null;

            string moduleName = Util.GetClassName(strUrl);
            string modulePath = string.Format("{0}\\webmobil24_de.dll",
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                moduleName);

            if (File.Exists(modulePath))
            {
                Assembly moduleAssembly = Assembly.LoadFile(modulePath);
                ObjectHandle moduleObject = Activator.CreateInstance(moduleAssembly.FullName, moduleAssembly.GetTypes()[0].FullName);
                processor = (IProcessor)moduleObject.Unwrap();
                processor.BaseURL = "http://www.webmobil24.de";

                QueryGroup queryGroup = new QueryGroup();
                queryGroup.Category = "cars";

                Query newQuery = new Query(strUrl, processor);
                newQuery.MaxResults = 200;
                newQuery.QueryID = 0;
                newQuery.UIForm = this;
                newQuery.QueryGroupID = queryGroup.QueryGroupID;
                newQuery.SearchCriteria = "o bashina";
                queryGroup.SearchCriteria = newQuery.SearchCriteria;
                newQuery.SiteID = 3;
                newQuery.Color = "#00ff00";

                queryGroup.QueryList.Add(newQuery);
                // The group is added to the tree before Start, so the state reports from the
                // running query find its row.
                AddQueryGroup(queryGroup, true);
                newQuery.Start();
            }
            else
                throw new ApplicationException("The module " + moduleName + " is not installed!");
        }
        #endregion

        /// <summary>
        /// An empty ID list clears the filter, so all vehicles show again.
        /// </summary>
        private void lnkQueryShowAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FilterVehicles(new List<string>());
            HideVehicles();
        }

        /// <summary>
        /// Filters to the checked rows: all children of a checked group, plus the checked children
        /// of unchecked groups. If nothing is checked the list stays empty, and FilterVehicles then
        /// clears the filter.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            List<string> queryIDs = new List<string>();

            for (int i = 0; i < tgvSearch.Nodes.Count; i++)
            {
                if ((bool)tgvSearch.Nodes[i].Cells[1].Value == true)
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        queryIDs.Add(tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());
                    }
                }
                else
                {
                    for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                    {
                        if ((bool)tgvSearch.Nodes[i].Nodes[j].Cells[1].Value == true)
                        {
                            queryIDs.Add(tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString());
                        }
                    }
                }
            }

            FilterVehicles(queryIDs);
            HideVehicles();
        }

        /// <summary>
        /// Sets the binding source filter to the given query IDs, or clears it for an empty list.
        /// Binding is suspended around the change so the grid refreshes once.
        /// </summary>
        private void FilterVehicles(List<string> queryIDs)
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataGridView1.DataSource];
            cm.SuspendBinding();
            if (queryIDs.Count != 0)
            {
                // IDs "5" and "7" give the filter "(QueryID = 5 OR QueryID = 7)". The IDs are
                // inserted as raw text, so they must be numeric.
                bs.Filter = string.Format("(QueryID = {0})", string.Join(" OR QueryID = ", queryIDs.ToArray()));
            }
            else
            {
                bs.Filter = string.Empty;
            }
            cm.ResumeBinding();
        }
        private void btnDebug_Click(object sender, EventArgs e)
        {
            DebugDetail();
        }

        private void btnDebugList_Click(object sender, EventArgs e)
        {
            DebugList();
        }

        /// <summary>
        /// Builds a search from the dynamic search form. It then updates the group under edit or
        /// creates a new one, switches to the results tab and selects the affected row.
        /// </summary>
        private void btnSearchAdv_Click(object sender, EventArgs e)
        {
            _advancedTabFilled = false;
            List<string> criteria = new List<string>();
            List<string> queryStringParts = new List<string>();
            // The XML configuration lists, under the selected category, groups of elements. Each
            // element names a control inside a group panel of tlpSearch, both looked up by their
            // Name attributes.
            foreach (XmlNode groupNode in _configuration.DocumentElement.SelectNodes(string.Format("category[@Name='{0}']/group", (cbCategory.SelectedItem as ComboBoxItem).Value)))
            {
                foreach (XmlNode xmlNode in groupNode.SelectNodes("element"))
                {
                    string type = xmlNode.Attributes["Type"].Value;
                    // Empty and Break elements are layout only and have no control to read.
                    if (!type.Equals("Empty") && !type.Equals("Break"))
                    {
                        string value = string.Empty;
                        Control ctrlValue = tlpSearch.Controls[groupNode.Attributes["Name"].Value]
                            .Controls[xmlNode.Attributes["Name"].Value];
                        bool found = false;
                        string text = string.Empty;
                        switch (type)
                        {
                            case "TextBox":
                                value = (ctrlValue as TextBox).Text;
                                // A text box counts only when it is not empty.
                                found = !(value.Equals(string.Empty));
                                text = value;
                                break;
                            case "DropDownList":
                                value = ((ctrlValue as ComboBox).SelectedItem as ComboBoxItem).Value;
                                text = ((ctrlValue as ComboBox).SelectedItem as ComboBoxItem).Text;
                                if (xmlNode.Attributes["SelectedValue"] != null)
                                {
                                    // A drop-down counts when its value differs from its default:
                                    // the SelectedValue attribute if present, else the value of
                                    // the first option. With no options it never counts, because
                                    // the break leaves the switch while found is still false.
                                    found = !(value.Equals(xmlNode.Attributes["SelectedValue"].Value));
                                }
                                else
                                {
                                    XmlNodeList optionChildren = xmlNode.SelectNodes("options/option");
                                    if (optionChildren.Count == 0) break;
                                    found = !(value.Equals(optionChildren[0].Attributes["Value"].Value));
                                }
                                break;
                            case "CheckBox":
                                if ((ctrlValue as CheckBox).Checked)
                                {
                                    // A checked box takes its value and text from the XML element,
                                    // not from the control.
                                    value = xmlNode.Attributes["Value"].Value;
                                    found = true;
                                    text = xmlNode.Attributes["Text"].Value;
                                }
                                break;
                        }
                        if (found)
                        {
                            // When the element's label equals the shown text, only the uppercased
                            // text is kept. Otherwise a label with text "Make" and a choice shown
                            // as "Ford" gives "MAKE: Ford". Either way the query part is
                            // "Name=value".
                            if (xmlNode.Attributes["Text"].Value.Equals(text))
                            {
                                criteria.Add(text.ToUpper());
                            }
                            else
                            {
                                criteria.Add(string.Format("{0}: {1}", xmlNode.Attributes["Text"].Value.ToUpper(), text));
                            }
                            queryStringParts.Add(string.Format("{0}={1}", xmlNode.Attributes["Name"].Value, value));
                        }
                    }
                }
            }

            // Without a single non-default criterion no search is made: the user is warned and
            // _remainOnSearchTab keeps the search tab open.
            if (criteria.Count == 0)
            {
                criteria.Add(CultureUtil.GetResourceString("All"));

                MessageBox.Show(CultureUtil.GetResourceString("SearchCriteriaAlert"));

                _remainOnSearchTab = true;

                return;
            }

            List<int> queryToDeleteIDs = new List<int>();
            QueryGroup queryGroup;
            // Editing an existing group, set from the tree: each of its queries that has a
            // matching site tab is rebuilt from that tab's fields.
            if (_editQueryGroupID != 0)
            {
                queryGroup = GetQueryGroup(_editQueryGroupID.ToString());
                _editQueryGroupID = 0;

                //Replace the criteria for the detailed search
                if (sender == null)
                    queryGroup.QueryString = string.Join("&", queryStringParts.ToArray());
                queryGroup.SearchCriteria = string.Join(", ", criteria.ToArray());

                foreach (AdvancedDataGridView.TreeGridNode node in tgvSearch.Nodes)
                {
                    if (node.Cells[0].Value.ToString().Equals(queryGroup.QueryGroupID.ToString()))
                    {
                        node.Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria].Value = queryGroup.SearchCriteria;
                    }
                }

                List<string> sites = new List<string>();
                foreach (Query query in queryGroup.QueryList)
                {
                    foreach (Control tabPage in tcAdvSearch.Controls)
                    {
                        // Tab page names must parse as integers, since they are matched to
                        // query.SiteID; int.Parse throws otherwise.
                        if (tabPage is YaTabPage && int.Parse(tabPage.Name) == query.SiteID)
                        {
                            // The old query's ID is queued for deletion, its vehicle count is
                            // reset and its rows leave the list before CreateSearch builds the
                            // query again under the same ID.
                            queryToDeleteIDs.Add(query.QueryID);
                            UpdateQueryNumberOfVehicles(query.QueryID, true);
                            DeleteVehiclesFromList(query.QueryID);

                            CreateSearch(
                                int.Parse(tabPage.Name),
                                tabPage.Controls["tlpAdvSearch"] as TableLayoutPanel,
                                queryGroup,
                                query.QueryID,
                                query.Category);

                            sites.Add(tabPage.Name);
                        }
                    }
                }

                if (sender == null)
                    queryGroup.Sites = string.Join(",", sites.ToArray());

                // Saves the new criteria, query string and sites, and resets the group's vehicle
                // total to 0 because its old results were cleared.
                DataUtil.UpdateQueryGroup(queryGroup.QueryGroupID, queryGroup.SearchCriteria, queryGroup.QueryString, queryGroup.Sites);
                UpdateQueryGroupNumberOfVehicles(queryGroup.QueryGroupID, 0);
            }
            else if (_editDetailedQueryGroupID != 0)
            {
                // Detailed edit: the group keeps its current SearchCriteria and no
                // DataUtil.UpdateQueryGroup call is made. Its queries are rebuilt per site as in
                // the branch above.
                queryGroup = GetQueryGroup(_editDetailedQueryGroupID.ToString());
                _editDetailedQueryGroupID = 0;

                foreach (AdvancedDataGridView.TreeGridNode node in tgvSearch.Nodes)
                {
                    if (node.Cells[0].Value.ToString().Equals(queryGroup.QueryGroupID.ToString()))
                    {
                        node.Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria].Value = queryGroup.SearchCriteria;
                    }
                }

                List<string> sites = new List<string>();
                foreach (Query query in queryGroup.QueryList)
                {
                    foreach (Control tabPage in tcAdvSearch.Controls)
                    {
                        if (tabPage is YaTabPage && int.Parse(tabPage.Name) == query.SiteID)
                        {
                            queryToDeleteIDs.Add(query.QueryID);
                            UpdateQueryNumberOfVehicles(query.QueryID, true);
                            DeleteVehiclesFromList(query.QueryID);

                            CreateSearch(
                                int.Parse(tabPage.Name),
                                tabPage.Controls["tlpAdvSearch"] as TableLayoutPanel,
                                queryGroup,
                                query.QueryID,
                                query.Category);

                            sites.Add(tabPage.Name);
                        }
                    }
                }
            }//New Query
            else
            {
                // New group: one search is created for each site tab, all in the selected
                // category. ID 0 is passed to AddQueryGroup for a new group.
                queryGroup = new QueryGroup();
                queryGroup.QueryGroupID = 0;

                if (sender == null) 
                    queryGroup.QueryString = string.Join("&", queryStringParts.ToArray());
                queryGroup.SearchCriteria = string.Join(", ", criteria.ToArray());

                List<string> sites = new List<string>();
                foreach (Control tabPage in tcAdvSearch.Controls)
                {
                    if (tabPage is YaTabPage)
                    {
                        CreateSearch(int.Parse(tabPage.Name),
                            tabPage.Controls["tlpAdvSearch"] as TableLayoutPanel,
                            queryGroup, null, (cbCategory.SelectedItem as ComboBoxItem).Value);

                        sites.Add(tabPage.Name);
                    }
                }

                if (sender == null) 
                    queryGroup.Sites = string.Join(",", sites.ToArray());

                AddQueryGroup(queryGroup, true);
            }

            // Only the vehicles of the rebuilt queries are deleted in the background (flag false),
            // so the query rows stay and the UI does not wait on the database and disk.
            if (queryToDeleteIDs.Count > 0) //delete within another thread
            {
                Thread thread = new Thread(new ParameterizedThreadStart(DeleteFromDBAndHDD));
                thread.Start(new object[] { queryToDeleteIDs, new List<int>(), false });
            }

            tcMain.SelectedTab = tpResults;

            // Gives the tree pane more room once it holds more than two group rows.
            if (tgvSearch.Nodes.Count <= 2)
            {
                splitContainer2.SplitterDistance = 70;
            }
            else
            {
                splitContainer2.SplitterDistance = 90;
            }

            //Selct edited query
            for (int i = 0; i < tgvSearch.Rows.Count; i++)
            {
                // Each group checked before the match is collapsed at the bottom of the loop, so
                // it takes one row and row i is group i.
                if (tgvSearch.Nodes[i].HasChildren)
                {
                    if (tgvSearch.Nodes[i].Cells[0].Value.ToString().Equals(queryGroup.QueryGroupID.ToString()))
                    {
                        // When no single query was edited, the group row itself is clicked and
                        // scrolled to the top, which also filters the results to the whole group.
                        if (_editQueryID == 0)
                        {
                            tgvSearch_CellClick(tgvSearch,
                                                new DataGridViewCellEventArgs(
                                                    (int)AppSettings.ResultsGridColumnIndex.Criteria,
                                                    i)
                                                );

                            tgvSearch.CurrentCell = tgvSearch.Rows[i].Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria];

                            //set the scroll position
                            tgvSearch.CollapseNode(tgvSearch.Nodes[i]);
                            tgvSearch.FirstDisplayedScrollingRowIndex = i;
                            break;
                        }
                        else
                        {
                            // The group is expanded, so child j sits at row i + j + 1; for group 2
                            // and its second child (j = 1) that is row 4. That row is clicked,
                            // made current and scrolled to.
                            tgvSearch.ExpandNode(tgvSearch.Nodes[i]);
                            for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                            {
                                if (tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString().Equals(_editQueryID.ToString()))
                                {
                                    tgvSearch_CellClick(tgvSearch,
                                                new DataGridViewCellEventArgs(
                                                    (int)AppSettings.ResultsGridColumnIndex.Criteria,
                                                    (i + j + 1))
                                                );

                                    tgvSearch.CurrentCell = tgvSearch.Rows[i + j + 1].Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria];

                                    tgvSearch.FirstDisplayedScrollingRowIndex = i + j + 1;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                tgvSearch.CollapseNode(tgvSearch.Nodes[i]);
            }

            // Clears the edit marker so the next search is not taken as a query edit.
            _editQueryID = 0;
            pbResults.Selected = true;
            pbSearch.Selected = false;
            pbAdvSearch.Selected = false;
        }

        private void tsmAllSites_Click(object sender, EventArgs e)
        {
            AllSitesSearch(true);
        }

        private void gradientNavigationButtonMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void gradientNavigationButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Maps a query state to its icon in searchIconList. Any state not listed falls back to the
        /// stop icon.
        /// </summary>
        private Image GetStateImage(QueryState state)
        {
            switch (state)
            {
                case QueryState.Running:
                    return searchIconList.Images["download.gif"];
                case QueryState.Working:
                    return searchIconList.Images["loop.gif"];
                case QueryState.Stopped:
                    return searchIconList.Images["bstop.gif"];
                default:
                    return searchIconList.Images["bstop.gif"];
            }
        }

        /// <summary>
        /// Callback for queries reporting a state change. It may run off the UI thread, so it
        /// re-invokes itself on the form's thread. Cell 3 of the query's row gets the matching
        /// icon, and the group row is updated under the rule below.
        /// </summary>
        public void SetState(int queryGroupID, int queryID, QueryState state)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the update.
                this.Invoke(new SetStateDelegate(SetState), queryGroupID, queryID, state);
            }
            else
            {
                // The lock on tgvSearch keeps these updates apart from other code that locks the
                // same tree.
                lock (tgvSearch)
                {
                    for (int i = 0; i < tgvSearch.Nodes.Count; i++)
                    {
                        if (tgvSearch.Nodes[i].Cells[0].Value.ToString() == queryGroupID.ToString())
                        {
                            int count = 0;
                            for (int j = 0; j < tgvSearch.Nodes[i].Nodes.Count; j++)
                            {
                                if (tgvSearch.Nodes[i].Nodes[j].Cells[0].Value.ToString() == queryID.ToString())
                                {
                                    tgvSearch.Nodes[i].Nodes[j].Cells[3].Value = GetStateImage(state);
                                }
                                // Counts the group's children already in the reported state. This
                                // reads qgList by the tree's indexes, so qgList must stay in the
                                // same order as the tree nodes; the bounds checks skip entries
                                // where the two differ in length.
                                if (i < qgList.Count && j < qgList[i].QueryList.Count && qgList[i].QueryList[j].State == state)
                                {
                                    count++;
                                }
                            }

                            // A group turns Stop only when every child already has that state. Any
                            // Working or Running report from a single query switches the group at
                            // once. For example, with 3 children and 2 stopped, the group keeps
                            // its old state until the third one stops.
                            if ((state == QueryState.Stopped && count == tgvSearch.Nodes[i].Nodes.Count) || state == QueryState.Working || state == QueryState.Running)
                            {
                                tgvSearch.Nodes[i].Cells[3].Value = GetStateImage(state);
                                // Keeps the group object's State in step with its icon; the State
                                // and Settings clicks read it.
                                qgList[i].State = state;
                            }
                        }
                    }
                }
            }
        }

        private void pbMinimize_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Toggles between filling the primary screen's working area and the fixed size 1002x732,
        /// and swaps the button image to match. The image path uses the current culture's tag, so
        /// "en-US" reads Images\design\en-US\resize_normal_gold.jpg.
        /// </summary>
        private void pbResize_Click(object sender, EventArgs e)
        {
            if (_windowStateNormal)
            {
                pbResize.ImageLocation = PathUtil.GetRealPath("Images\\design\\" +
                    Thread.CurrentThread.CurrentCulture.IetfLanguageTag +
                    "\\resize_normal_gold.jpg");

                this.ResizeForm(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);

                _windowStateNormal = false;
            }
            else
            {
                pbResize.ImageLocation = PathUtil.GetRealPath("Images\\design\\" +
                    Thread.CurrentThread.CurrentCulture.IetfLanguageTag +
                    "\\resize_max_gold.jpg");

                this.ResizeForm(1002, 732);

                _windowStateNormal = true;
            }
        }

        /// <summary>
        /// Minimizes and hides the form; niMain_MouseClick shows it again.
        /// </summary>
        private void pbMinimizeTray_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
        }

        /// <summary>
        /// Restores the hidden form. Setting TopMost to true and back to false brings the window to
        /// the front without keeping it above other windows.
        /// </summary>
        private void niMain_MouseClick(object sender, MouseEventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            TopMost = true;
            TopMost = false;
        }

        /// <summary>
        /// Exits the whole application. The close navigation button only closes this form.
        /// </summary>
        private void pbClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Opens a blank search. Resetting both edit IDs and the advanced-tab flag makes the next
        /// submit create a new group instead of editing one.
        /// </summary>
        private void pbSearch_Click(object sender, EventArgs e)
        {
            AllSitesSearch(true, string.Empty, string.Empty);
            tcMain.SelectedTab = tpSearch;
            pbSearch.Selected = true;
            pbAdvSearch.Selected = false;
            pbResults.Selected = false;
            _editQueryGroupID = 0;
            _editDetailedQueryGroupID = 0;
            _advancedTabFilled = false;
        }
    }
}
