/*
 * Builds a search form from XML inside a TableLayoutPanel. Each configuration "group" becomes a
 * GroupBox or Panel placed in a grid cell, and its "element" nodes become labelled text boxes,
 * check boxes and drop-down lists; a group of another Type instead lists site check boxes. Field
 * values are pre-filled in two ways: from a previous form (_tlpInitial) through the Maps XML, and
 * from an '&'-separated query string. Drop-down dependencies are wired to
 * DependOn_SelectedIndexChanged, which shows, hides or refills dependant lists. Sites, Maps,
 * SiteID and Url are read while building or testing, so they must be set before FillControl, which
 * may add a test button and then builds from the first configuration node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using RalsaRen.CustomObjects;
using RalsaRen.Common;

namespace RalsaRen.SearchBuilder
{
    internal class SearchFill
    {
        /// <summary>
        /// Configuration nodes, each with a Name attribute. FillControl, the test button and the
        /// dependency handler read index 0; cbCategories_SelectedIndexChanged can rebuild from any
        /// of them.
        /// </summary>
        private XmlNodeList _configuration;
        /// <summary>
        /// Holds "word" children keyed by a Key attribute for GetText; when null, keys are shown as
        /// they are.
        /// </summary>
        private XmlNode _culture;
        /// <summary>
        /// Target panel that FillForm clears and rebuilds. Its form must implement IForm for the
        /// test button to work.
        /// </summary>
        private TableLayoutPanel _tlpMain;
        private Font _font;
        /// <summary>
        /// Optional earlier form whose controls supply starting values through the Maps XML. When
        /// null, map-based pre-fill and the final dependency pass are skipped.
        /// </summary>
        private TableLayoutPanel _tlpInitial;
        /// <summary>
        /// Site list read only for groups whose Type is neither GroupBox nor Panel.
        /// </summary>
        private XmlNode _sites;
        public XmlNode Sites
        {
            set { _sites = value; }
        }
        /// <summary>
        /// Per-site mapping between this form's element names and option values and the base names
        /// and values used in _tlpInitial.
        /// </summary>
        private XmlNode _maps;
        public XmlNode Maps
        {
            set { _maps = value; }
        }
        /// <summary>
        /// Used in every Maps XPath lookup and passed to MainFrm.CreateSearch.
        /// </summary>
        private int _siteID;
        public int SiteID
        {
            set { _siteID = value; }
        }
        /// <summary>
        /// When true, FillControl adds the test button and its result label.
        /// </summary>
        private bool _supportsTest;
        public bool SupportsTest
        {
            set { _supportsTest = value; }
        }
        private bool _supportsCategories;
        public bool SupportsCategories
        {
            set { _supportsCategories = value; }
        }
        /// <summary>
        /// Name=value pairs joined by '&amp;'. Query pre-fill is skipped only when this equals
        /// string.Empty.
        /// </summary>
        private string _queryString;
        public string QueryString
        {
            set { _queryString = value; }
        }
        /// <summary>
        /// Comma list of SiteIDs. When empty, every site box is checked and left enabled; otherwise
        /// only the listed sites are checked, and every site box is disabled.
        /// </summary>
        private string _selectedSites = string.Empty;
        public string SelectedSites
        {
            set { _selectedSites = value; }
        }
        /// <summary>
        /// Key passed to MainFrm.GetModule to obtain the processor that runs the test query.
        /// </summary>
        private string _url;
        public string Url
        {
            set { _url = value; }
        }

        /// <summary>
        /// Only stores its arguments. Sites, Maps, SiteID and Url come from the setters.
        /// </summary>
        public SearchFill(
            XmlNodeList configuration, 
            XmlNode culture, 
            TableLayoutPanel tlpMain, 
            Font font,
            TableLayoutPanel tlpInitial,
            string queryString)
        {
            _configuration = configuration;
            _tlpMain = tlpMain;
            _font = font;
            _tlpInitial = tlpInitial;
            _queryString = queryString;
            _culture = culture;
        }

        /// <summary>
        /// Builds a query from the current panel through MainFrm.CreateSearch, using the first
        /// configuration's Name and the form's selected country code. If CreateSearch returns
        /// false, an alert is shown and no test runs. The sender must be the test PictureBox, whose
        /// Tag holds the result label set up in FillControl.
        /// </summary>
        private void pbTest_Click(object sender, EventArgs e)
        {
            string query = string.Empty;
            string folderCity = string.Empty;
            string folderState = string.Empty;
            List<string> forSaleBy = new List<string>();
            List<string> assetType = new List<string>();

            if (!MainFrm.CreateSearch(
                _siteID,
                _tlpMain,
                null,
                ref query, 
                ref forSaleBy, 
                ref assetType, 
                ref folderCity, 
                ref folderState, 
                _configuration[0].Attributes["Name"].Value,
                (_tlpMain.FindForm() as IForm).GetSelectedCountryCode(),
                true))
            {
                MessageBox.Show(CultureUtil.GetResourceString("MakeAlert"));
                return;
            }

            (((sender as PictureBox).Tag as Label).Text) = CultureUtil.GetResourceString("PleaseWait");
            // Lets the "please wait" text repaint before processor.Test blocks the UI thread.
            System.Windows.Forms.Application.DoEvents();

            Common.IProcessor processor = (Common.IProcessor)MainFrm.GetModule(_url);
            int result = processor.Test(query);

            // Known status codes get their own message. Any other value is treated as a result
            // count; for example, 42 is formatted into the ResultsFound text.
            switch (result)
            {
                case (int)ProcessorStatus.NoResults:
                    ((sender as PictureBox).Tag as Label).Text = CultureUtil.GetResourceString("NoResultsFound");
                    break;
                case (int)ProcessorStatus.ToManyResults:
                    ((sender as PictureBox).Tag as Label).Text = CultureUtil.GetResourceString("TooManyResults");
                    break;
                case (int)ProcessorStatus.BadPage:
                    ((sender as PictureBox).Tag as Label).Text = CultureUtil.GetResourceString("ErrorOnServer");
                    break;
                default:
                    ((sender as PictureBox).Tag as Label).Text = string.Format(CultureUtil.GetResourceString("ResultsFound"), result);
                    break;
            }
        }

        private string GetText(string key)
        {
            if (_culture == null) return key;
            XmlNode node = _culture.SelectSingleNode(string.Format("word[@Key=\"{0}\"]", key));
            return (node == null) ? key : node.InnerText;
        }

        /// <summary>
        /// Rebuilds the form from the first configuration node whose Name equals the selected
        /// item's Value. If nothing matches, the current form is left as it is.
        /// </summary>
        private void cbCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            string value = ((sender as ComboBox).SelectedItem as ComboBoxItem).Value;
            foreach (XmlNode node in _configuration)
                if (node.Attributes["Name"].Value.Equals(value))
                {
                    FillForm(node);
                    break;
                }
        }

        /// <summary>
        /// Clears the panel and lays out every group in configuration order. Each group is filled,
        /// sized and added to the grid cell given by its LocationX/LocationY, and the row and
        /// column percentage styles are applied at the end. When _tlpInitial is set, dependant
        /// lists copied from it are refreshed and re-mapped last.
        /// </summary>
        private void FillForm(XmlNode configuration)
        {
            _tlpMain.Controls.Clear();
            // Width and Height attributes are required; Int32.Parse throws if either is missing or
            // not a number.
            _tlpMain.Width = Int32.Parse(configuration.Attributes["Width"].Value);
            _tlpMain.Height = Int32.Parse(configuration.Attributes["Height"].Value);
            // Converts the font size from points to pixels at 96 DPI and rounds up. For example,
            // 9pt gives 9/72*96 = 12.
            int lineHeight = (int)Math.Ceiling(_font.SizeInPoints / 72d * 96d);

            // Vertical gap added between lines at each Break.
            int padding = 11;
            // Pairs of [this form's combo, base combo in _tlpInitial]. They are processed after
            // all groups exist, because their dependants may sit in later groups.
            List<Control[]> dependencyMap = new List<Control[]>();
            // Drop-downs whose selection came from the query string. Their dependants are
            // refreshed once the group is complete.
            List<Control> controlMap = new List<Control>();
            _tlpMain.Controls.Clear();
            // Starting from zero rows lets each group's LocationX grow the grid only as far as
            // needed.
            _tlpMain.RowCount = 0;

            // Percentage sizes, recorded only by groups that extend the grid, in the order those
            // groups appear.
            List<float> rows = new List<float>();
            List<float> cols = new List<float>();

            foreach (XmlNode groupNode in configuration.SelectNodes("group"))
            {
                Control group = null;

                // A Type of GroupBox or Panel makes an ordinary group of elements. Any other Type
                // leaves group null and selects the site-list branch, which reads GroupType
                // instead.
                if (groupNode.Attributes["Type"].Value == "GroupBox") group = new ASGroupBox { Text = GetText(groupNode.Attributes["Text"].Value) };
                if (groupNode.Attributes["Type"].Value == "Panel") group = new Panel();

                // Cursor for the next control inside the group; currentLeft returns to 10 at each
                // Break.
                int currentTop = padding + 4;
                int currentLeft = 10;
                // Set when a label sits above its element on the current line. The line is then
                // taller, which affects the next Break, the placement of unlabelled elements and
                // the group's final height.
                bool column = false;

                // GroupType must be GroupBox or Panel here; otherwise group stays null and setting
                // Name fails.
                if (group == null)
                {
                    if (groupNode.Attributes["GroupType"].Value == "GroupBox") group = new ASGroupBox { Text = GetText(groupNode.Attributes["Text"].Value) };
                    if (groupNode.Attributes["GroupType"].Value == "Panel") group = new Panel();
                    group.Name = "sites";

                    foreach (XmlNode siteNode in _sites.SelectNodes("site"))
                    {
                        // Matches the SiteID as a whole entry in the comma list: first ("5,"),
                        // middle (",5,"), last (",5") or the only one ("5").
                        if (groupNode.Attributes["SiteIDList"].Value.Equals(siteNode.Attributes["SiteID"].Value) ||
                            groupNode.Attributes["SiteIDList"].Value.StartsWith(string.Format("{0},", siteNode.Attributes["SiteID"].Value)) ||
                            groupNode.Attributes["SiteIDList"].Value.IndexOf(string.Format(",{0},", siteNode.Attributes["SiteID"].Value)) > 0 ||
                            groupNode.Attributes["SiteIDList"].Value.EndsWith(string.Format(",{0}", siteNode.Attributes["SiteID"].Value)))
                        {

                            // Site boxes are placed 150 px apart on a single row, with no
                            // wrapping.
                            ASCheckBox cbSite = new ASCheckBox();
                            cbSite.Text = GetText(siteNode.Attributes["Text"].Value);
                            cbSite.Name = string.Format("site_{0}", siteNode.Attributes["SiteID"].Value);
                            cbSite.Top = currentTop;
                            // The box name "site_<id>" is compared with each entry of
                            // _selectedSites, so "3,7" checks only site_3 and site_7.
                            if (string.IsNullOrEmpty(_selectedSites))
                                cbSite.Checked = true;
                            else
                            {
                                cbSite.Checked = false;
                                cbSite.Enabled = false;
                                foreach (string id in _selectedSites.Split(','))
                                    if (cbSite.Name.Equals(string.Format("site_{0}", id)))
                                        cbSite.Checked = true;
                            }
                            cbSite.Left = currentLeft;
                            group.Controls.Add(cbSite);
                            currentLeft += 150;
                        }
                    }
                }
                else
                {
                    // The group name is also used to find the group with the same name in
                    // _tlpInitial.
                    group.Name = groupNode.Attributes["Name"].Value;

                    foreach (XmlNode elementNode in groupNode.SelectNodes("element"))
                    {
                        Control element;
                        ASLabel label = null;

                        // Only TextBox and DropDownList get a label. CheckBox shows its text
                        // itself, and other types such as Break and Empty produce no control.
                        switch (elementNode.Attributes["Type"].Value)
                        {
                            case "TextBox":
                                element = new ASTextBox();
                                label = new ASLabel();
                                break;
                            case "CheckBox":
                                element = new ASCheckBox();
                                break;
                            case "DropDownList":
                                element = new ASComboBox();
                                (element as ASComboBox).DropDownStyle = ComboBoxStyle.DropDownList;
                                (element as ASComboBox).ValueMember = "Value";
                                (element as ASComboBox).DisplayMember = "Text";
                                // Options with a Constraint attribute are skipped here and added
                                // by DependOn_SelectedIndexChanged. optionIndex counts only the
                                // added items, so it matches the combo's index when SelectedValue
                                // selects one.
                                int optionIndex = 0;
                                foreach (XmlNode optionNode in elementNode.SelectNodes("options/option"))
                                {
                                    if (optionNode.Attributes["Constraint"] == null)
                                    {
                                        ComboBoxItem item = new ComboBoxItem();
                                        item.Text = GetText(optionNode.Attributes["Text"].Value);
                                        item.Value = optionNode.Attributes["Value"].Value;
                                        (element as ASComboBox).Items.Add(item);
                                        if (elementNode.Attributes["SelectedValue"] != null &&
                                            elementNode.Attributes["SelectedValue"].Value.Equals(optionNode.Attributes["Value"].Value))
                                            (element as ASComboBox).SelectedIndex = optionIndex;
                                        optionIndex++;
                                    }
                                }
                                // Falls back to the first item when no option matched
                                // SelectedValue.
                                if ((element as ASComboBox).Items.Count > 0 && (element as ASComboBox).SelectedIndex == -1)
                                    (element as ASComboBox).SelectedIndex = 0;
                                label = new ASLabel();
                                break;
                            default:
                                element = null;
                                break;
                        }

                        if (element != null)
                        {
                            // The Name attribute is the key for Maps lookups, query matching,
                            // dependency lookups and the "lbl" label name.
                            element.Width = Int32.Parse(elementNode.Attributes["Width"].Value);
                            element.Name = elementNode.Attributes["Name"].Value;
                            if (_tlpInitial != null)
                            {
                                // Finds the map entry whose SiteName is this element for the
                                // current site. Its BaseName is the control's name inside the
                                // group of the same name in _tlpInitial.
                                XmlNode map = _maps.SelectSingleNode(string.Format("site[@SiteID='{0}']/element[@SiteName='{1}']", _siteID, element.Name));
                                if (map != null)
                                {
                                    string baseName = map.Attributes["BaseName"].Value;
                                    if (_tlpInitial.Controls[group.Name] != null && _tlpInitial.Controls[group.Name].Controls[baseName] != null)
                                    {
                                        switch (elementNode.Attributes["Type"].Value)
                                        {
                                            case "TextBox":
                                                // Takes the text of a base text box, or the display
                                                // text of a base combo unless the combo is at index
                                                // 0.
                                                if (_tlpInitial.Controls[group.Name].Controls[baseName] is ASTextBox)
                                                    (element as ASTextBox).Text = (_tlpInitial.Controls[group.Name].Controls[baseName] as ASTextBox).Text;
                                                else if (_tlpInitial.Controls[group.Name].Controls[baseName] is ASComboBox && (_tlpInitial.Controls[group.Name].Controls[baseName] as ASComboBox).SelectedIndex != 0)
                                                    (element as ASTextBox).Text = ((_tlpInitial.Controls[group.Name].Controls[baseName] as ASComboBox).SelectedItem as ComboBoxItem).Text;
                                                break;
                                            case "CheckBox":
                                                (element as ASCheckBox).Checked = (_tlpInitial.Controls[group.Name].Controls[baseName] as ASCheckBox).Checked;
                                                break;
                                            case "DropDownList":
                                                if (_tlpInitial.Controls[group.Name] != null)
                                                {
                                                    ASComboBox baseCB = _tlpInitial.Controls[group.Name].Controls[baseName] as ASComboBox;
                                                    if (baseCB != null)
                                                    {
                                                        // Recorded so the base value can be mapped again
                                                        // after dependants have been refilled at the end of
                                                        // FillForm.
                                                        dependencyMap.Add(new Control[] { element, baseCB });
                                                        // Translates the base combo's selected Value through
                                                        // option[@BaseValue] to this site's SiteValue. For
                                                        // example, a base value "3" selects the option whose
                                                        // SiteValue is mapped from BaseValue '3'.
                                                        XmlNode choice = _maps.SelectSingleNode(string.Format("site[@SiteID='{0}']/element[@BaseName='{1}']/option[@BaseValue='{2}']", _siteID, baseName, (baseCB.SelectedItem as ComboBoxItem).Value));
                                                        if (choice != null)
                                                            SearchUtil.CBSelectByValue(element as ASComboBox, choice.Attributes["SiteValue"].Value);
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                            // Query values are applied after map values, so a matching query pair
                            // overrides a value copied from _tlpInitial.
                            if (_queryString != string.Empty)
                            {
                                string[] criterias = _queryString.Split('&');
                                bool found = false;
                                string value = string.Empty;
                                switch (elementNode.Attributes["Type"].Value)
                                {
                                    case "TextBox":
                                        foreach (string criteria in criterias)
                                        {
                                            // The pair name is compared without regard to case
                                            // against the QueryString attribute, or against Name
                                            // when that is absent. The text after the first '='
                                            // becomes the value.
                                            string criteriaName = elementNode.Attributes["QueryString"] != null ? elementNode.Attributes["QueryString"].Value : elementNode.Attributes["Name"].Value;
                                            if (criteria.Split('=')[0].ToLower().Equals(criteriaName.ToLower()))
                                            {
                                                found = true;
                                                value = criteria.Split('=')[1];
                                                break;
                                            }
                                        }
                                        if (found) (element as ASTextBox).Text = value;
                                        break;
                                    case "CheckBox":
                                        foreach (string criteria in criterias)
                                        {
                                            string criteriaName = elementNode.Attributes["QueryString"] != null ? elementNode.Attributes["QueryString"].Value : elementNode.Attributes["Name"].Value;
                                            if (criteria.Split('=')[0].ToLower().Equals(criteriaName.ToLower()))
                                                if (criteria.Split('=')[1].ToLower().Equals(elementNode.Attributes["Value"].Value.ToLower()))
                                                {
                                                    found = true;
                                                    value = criteria.Split('=')[1];
                                                    break;
                                                }
                                        }
                                        if (found) (element as ASCheckBox).Checked = true;
                                        break;
                                    case "DropDownList":
                                        foreach (string criteria in criterias)
                                        {
                                            string criteriaName = elementNode.Attributes["QueryString"] != null ? elementNode.Attributes["QueryString"].Value : elementNode.Attributes["Name"].Value;
                                            if (criteria.Split('=')[0].ToLower().Equals(criteriaName.ToLower()))
                                            {
                                                found = true;
                                                value = criteria.Split('=')[1];
                                                break;
                                            }
                                        }
                                        if (found) 
                                        {
                                            SearchUtil.CBSelectByValue(element as ASComboBox, value);
                                            // Recorded so the dependency pass below can refresh
                                            // lists that depend on this combo.
                                            controlMap.Add(element);
                                        }
                                        break;
                                }
                            }

                            if (label != null)
                            {
                                label.Text = GetText(elementNode.Attributes["Text"].Value);
                                label.Name = string.Format("lbl{0}", elementNode.Attributes["Name"].Value);
                                label.Width = Int32.Parse(elementNode.Attributes["LabelWidth"].Value);
                                label.Top = currentTop;
                                label.Left = currentLeft;
                                label.Height = lineHeight + 3;
                                element.Width = Int32.Parse(elementNode.Attributes["Width"].Value);

                                // With Left alignment, the label and element share one line. For
                                // example, at currentLeft 10 with LabelWidth 80 and Width 120, the
                                // element sits at 90 and the next control starts at 210.
                                if (elementNode.Attributes["LabelAlign"].Value.Equals("Left"))
                                {
                                    element.Top = currentTop;
                                    element.Left = label.Width + currentLeft;
                                    currentLeft += element.Width + label.Width;
                                }
                                else if (elementNode.Attributes["LabelAlign"].Value.Equals("Top"))
                                {
                                    // With Top alignment, the element drops one line height plus 3
                                    // below its label, and the cursor advances only by the
                                    // element's width.
                                    element.Top = currentTop + lineHeight + 3;
                                    element.Left = currentLeft;
                                    currentLeft += element.Width;
                                    column = true;
                                }
                                group.Controls.Add(label);
                            }
                            else
                            {
                                // Without a label, the element shows its own text and lines up
                                // with any elements already placed below their labels on this
                                // line.
                                element.Text = GetText(elementNode.Attributes["Text"].Value);
                                element.Top = column ? currentTop + lineHeight + 3 : currentTop;
                                element.Left = currentLeft;
                                currentLeft += element.Width;
                            }

                            group.Controls.Add(element);
                        }
                        else
                        {
                            switch (elementNode.Attributes["Type"].Value)
                            {
                                case "Break":
                                    // A line with top-aligned labels takes two line heights. With
                                    // lineHeight 12 and padding 11, that moves down 38 px, against
                                    // 23 px for a single line.
                                    if (column) currentTop += 2 * lineHeight + padding + 3;
                                    else currentTop += lineHeight + padding;
                                    currentLeft = 10;
                                    column = false;
                                    break;
                                case "Empty":
                                    // Empty adds horizontal space of the given Width.
                                    currentLeft += Int32.Parse(elementNode.Attributes["Width"].Value);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Runs after all elements of the group exist, because the controlling combo is
                    // found by name among this group's controls.
                    foreach (XmlNode dependantNode in groupNode.SelectNodes("element[@Type='DropDownList']"))
                    {
                        // Each dependency subscribes the handler to the controlling combo named by
                        // DependOn. That combo must be a drop-down in the same group.
                        foreach (XmlNode dependOn in dependantNode.SelectNodes("dependencies/dependency"))
                        {
                            (group.Controls[dependOn.Attributes["DependOn"].Value] as ASComboBox).SelectedIndexChanged += new EventHandler(DependOn_SelectedIndexChanged);
                            bool elementBuilt = false;

                            // If the controlling combo took its value from the query string, the
                            // handler runs now so the dependant's list matches that value. That
                            // refill resets the dependant's selection, so its own query value is
                            // applied again below.
                            foreach (Control control in controlMap)
                                if (control.Name.Equals(dependOn.Attributes["DependOn"].Value))
                                {
                                    DependOn_SelectedIndexChanged(control, new EventArgs());
                                    elementBuilt = true;
                                    break;
                                }

                            if (elementBuilt)
                            {
                                string[] criterias = _queryString.Split('&');
                                // Matched as in the first pass: the QueryString attribute or
                                // the Name, without regard to case.
                                string criteriaName = dependantNode.Attributes["QueryString"] != null ? dependantNode.Attributes["QueryString"].Value : dependantNode.Attributes["Name"].Value;
                                foreach (string criteria in criterias)
                                    if (criteria.Split('=')[0].ToLower().Equals(criteriaName.ToLower()))
                                    {
                                        SearchUtil.CBSelectByValue(group.Controls[dependantNode.Attributes["Name"].Value] as ASComboBox, criteria.Split('=')[1]);
                                        break;
                                    }
                            }
                        }
                    }
                }

                // Height is the last line's top plus 30 px, or plus 50 px when that line had
                // labels above their elements.
                group.Width = Int32.Parse(groupNode.Attributes["Width"].Value);
                group.Height = column ? currentTop + 50 : currentTop + 30;
                // LocationX chooses the row and LocationY the column.
                int rowChoice = Int32.Parse(groupNode.Attributes["LocationX"].Value);
                int colChoice = Int32.Parse(groupNode.Attributes["LocationY"].Value);

                // A group that extends the grid adds a percentage of the panel's size. For
                // example, a 150 px high group in a 600 px panel adds a 25% row.
                if (rowChoice > _tlpMain.RowCount - 1)
                {
                    _tlpMain.RowCount = rowChoice + 1;
                    rows.Add(100f * group.Height / _tlpMain.Height);
                }
                if (colChoice > _tlpMain.ColumnCount - 1)
                {
                    _tlpMain.ColumnCount = colChoice + 1;
                    cols.Add(100f * group.Width / _tlpMain.Width);
                }

                // TableLayoutPanel takes the column before the row.
                _tlpMain.Controls.Add(group, colChoice, rowChoice);
            }

            // Styles are rebuilt from the recorded percentages, one per row or column that was
            // added.
            _tlpMain.RowStyles.Clear();
            for (int i = 0; i < rows.Count; i++)
                _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, rows[i]));

            _tlpMain.ColumnStyles.Clear();
            for (int i = 0; i < cols.Count; i++)
                _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, cols[i])); 

            // Refreshes every mapped combo's dependants, then maps the base values again by
            // SiteName. The map is applied a second time because a refill by the handler resets
            // selections to the first item.
            if (_tlpInitial != null)
            {
                foreach (Control[] dependencyParts in dependencyMap)
                    DependOn_SelectedIndexChanged(dependencyParts[0], new EventArgs());

                foreach (Control[] dependencyParts in dependencyMap)
                {
                    if (dependencyParts[1] != null &&
                        (dependencyParts[1] as ASComboBox).SelectedItem != null)
                    {
                        XmlNode choice = _maps.SelectSingleNode(
                            string.Format("site[@SiteID='{0}']/element[@SiteName='{1}']/option[@BaseValue='{2}']",
                            _siteID, dependencyParts[0].Name, ((dependencyParts[1] as ASComboBox).SelectedItem as ComboBoxItem).Value));
                        if (choice != null)
                            SearchUtil.CBSelectByValue(dependencyParts[0] as ASComboBox, choice.Attributes["SiteValue"].Value);
                    }
                }
            }
        }

        /// <summary>
        /// When tests are supported, the panel moves down to 40 px and the button and bold result
        /// label are added above it in the panel's parent. The label is stored in the button's Tag
        /// for pbTest_Click. The form is then built from the first configuration node.
        /// </summary>
        public void FillControl()
        {
            if (_supportsTest)
            {
                _tlpMain.Top = 40;
                PictureBox pbTest = new PictureBox();
                pbTest.Name = "pbTest";
                pbTest.Width = 74;
                pbTest.Height = 20;
                pbTest.Top = 10;
                pbTest.Left = 10;
                pbTest.Cursor = Cursors.Hand;
                pbTest.Click += new EventHandler(pbTest_Click);
                // The button image is chosen by the current theme name and the thread culture's
                // IETF language tag.
                pbTest.ImageLocation = PathUtil.GetRealPath(
                    string.Format("Images\\design\\{1}\\test_btn_{0}.jpg",
                                    UIUtil.GetCurrentThemeName(),
                                    System.Threading.Thread.CurrentThread.CurrentCulture.IetfLanguageTag));
                _tlpMain.Parent.Controls.Add(pbTest);
                ASLabel lblResult = new ASLabel();
                lblResult.Top = 13;
                lblResult.Left = pbTest.Width + 20;
                lblResult.Width = 300;
                lblResult.Height = 20;
                lblResult.Font = new Font(lblResult.Font, FontStyle.Bold);
                _tlpMain.Parent.Controls.Add(lblResult);
                pbTest.Tag = lblResult;
            }

            FillForm(_configuration[0]);
        }

        /// <summary>
        /// Handles every element of the first configuration node that lists the sender's name as a
        /// DependOn. The dependant combo and its "lbl" label are looked up in the sender's parent,
        /// so they must be in the same group.
        /// </summary>
        private void DependOn_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (XmlNode element in _configuration[0].SelectNodes(
                string.Format("group/element[dependencies/dependency[@DependOn='{0}']]", (sender as ASComboBox).Name)))
            {
                XmlNode dependency = element.SelectSingleNode(
                    string.Format("dependencies/dependency[@DependOn='{0}']", (sender as ASComboBox).Name));

                ASComboBox dependantComboBox = ((sender as ASComboBox).Parent.Controls[element.Attributes["Name"].Value] as ASComboBox);
                ASLabel label = ((sender as ASComboBox).Parent.Controls[string.Format("lbl{0}", element.Attributes["Name"].Value)] as ASLabel);
                switch (dependency.Attributes["DependType"].Value)
                {
                    case "Visible":
                        // Reads the constraint under the controlling element whose For is the
                        // dependant and whose Option is the selected value. Its Value attribute is
                        // parsed as a Boolean and sets the visibility of both the dependant and
                        // its label.
                        XmlNode option = _configuration[0].SelectSingleNode(
                            string.Format("group/element[@Name='{0}']/contraints/constraint[@For='{1}' and @Option='{2}']",
                            dependency.Attributes["DependOn"].Value,
                            element.Attributes["Name"].Value,
                            ((sender as ASComboBox).SelectedItem as ComboBoxItem).Value));
                        dependantComboBox.Visible = label.Visible = Boolean.Parse(option.Attributes["Value"].Value);
                        break;
                    case "Constrained":
                        // Returning here leaves the handler entirely, so later matching elements
                        // are not processed either.
                        if (dependantComboBox == null) return;
                        // The list is refilled with the unconstrained options first, then those
                        // whose Constraint equals the sender's selected Value; for example, a
                        // selected value "CA" adds the options with Constraint 'CA'. The selection
                        // resets to the first item.
                        dependantComboBox.Items.Clear();
                        foreach (XmlNode elementOptionNode in element.SelectNodes("options/option[not(@Constraint)]"))
                        {
                            ComboBoxItem item = new ComboBoxItem();
                            item.Text = GetText(elementOptionNode.Attributes["Text"].Value);
                            item.Value = elementOptionNode.Attributes["Value"].Value;
                            dependantComboBox.Items.Add(item);
                            dependantComboBox.SelectedIndex = 0;
                        }
                        if ((sender as ASComboBox).SelectedItem != null)
                        {
                            foreach (XmlNode elementOptionNode in element.SelectNodes(string.Format("options/option[@Constraint='{0}']", ((sender as ASComboBox).SelectedItem as ComboBoxItem).Value)))
                            {
                                ComboBoxItem item = new ComboBoxItem();
                                item.Text = GetText(elementOptionNode.Attributes["Text"].Value);
                                item.Value = elementOptionNode.Attributes["Value"].Value;
                                dependantComboBox.Items.Add(item);
                                dependantComboBox.SelectedIndex = 0;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
