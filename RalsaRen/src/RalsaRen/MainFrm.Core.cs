#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using AdvancedDataGridView;

using RalsaRen.Common;
using RalsaRen.RalsaRenWS;

#endregion

namespace RalsaRen
{
    public partial class MainFrm : Form, IForm
    {
        #region Private Fields

        /// <summary>
        /// Search\Configuration.xml: countries, categories, cultures, sites and maps.
        /// </summary>
        private static XmlDocument _configuration;

        /// <summary>
        /// The site modules loaded so far, one per module file.
        /// </summary>
        private static List<AssemblyModule> _modules = new List<AssemblyModule>();

        /// <summary>
        /// Holds the Cars table, which the results grid shows through bs.
        /// </summary>
        private DataSet ds = new DataSet();
        private BindingSource bs;

        /// <summary>
        /// The detail page template, read from the resources when the form loads.
        /// </summary>
        private string documentTemplate;
        private Thread detailThread;

        /// <summary>
        /// Serialises the writes of a vehicle detail.
        /// </summary>
        private object syncObj = new object();

        /// <summary>
        /// The query groups, in the order of the group rows of tgvSearch.
        /// </summary>
        private List<QueryGroup> qgList = new List<QueryGroup>();

        private TreeGridNode _clickedNode;
        private QueryGroup _clickedQueryGroup;
        private Query _clickedQuery;
        private DataGridViewRow _clickedGridRow;

        /// <summary>
        /// The group or query being edited; 0 when a search creates a new group.
        /// </summary>
        private int _editQueryGroupID;
        private int _editDetailedQueryGroupID;
        private int _editQueryID;

        private bool _advancedTabFilled;
        private bool _fromSearchTab;
        private bool _remainOnSearchTab;
        private bool _setVehicleAsRead = true;
        private bool _notifyAlert;
        private bool _windowStateNormal = true;

        /// <summary>
        /// The order of the next sort by price.
        /// </summary>
        private string _sortMode = "ASC";

        /// <summary>
        /// The language of the last translation, selected on the next detail page.
        /// </summary>
        private string _selectedLanguage = String.Empty;

        /// <summary>
        /// The currency written before the price.
        /// </summary>
        private string _currency = "EUR";

        /// <summary>
        /// TRUE while the header is dragged; StartPoint is where it was pressed.
        /// </summary>
        private bool Drag;
        private Point StartPoint;

        private UserData _userProfile;

        #endregion

        #region Delegates

        private delegate void SetFocusOnQueryDelegate(int queryID, bool setVehicleAsRead);
        private delegate bool UpdateQueryNumberOfVehiclesDelegate(int queryID, bool isFirstTime);
        private delegate void SetStateDelegate(int queryGroupID, int queryID, QueryState state);
        private delegate void AddCarDelegate(CarList cl, bool checkAdded);
        private delegate void AddPhotoDelegate(string carID, string photoPath);
        private delegate void AddDetailDelegate(string carID, CarDetail cd);
        private delegate List<string> GetCarIDListDelegate(int queryID);
        private delegate void SetStatusDelegate(string status);
        private delegate void ShowQueryAlertDelegate(Query q, int result);

        #endregion

        #region Constructors

        static MainFrm()
        {
            _configuration = new XmlDocument();
            _configuration.Load(PathUtil.GetRealPath("Search\\Configuration.xml"));
        }

        public MainFrm(LicenseData license)
        {
            InitializeComponent();

            ResizeForm(1002, 732);

            // The category handler rebuilds the search form for the selected country, which
            // MainFrm_Load fills, so the first category is selected while it is detached.
            cbCategory.SelectedIndexChanged -= new EventHandler(cbCategory_SelectedIndexChanged);

            foreach (XmlNode categoryNode in _configuration.DocumentElement.SelectNodes("category"))
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Value = categoryNode.Attributes["Name"].Value;

                // The category is shown in the words of the current culture, as SearchFill shows
                // its labels.
                XmlNode word = _configuration.DocumentElement.SelectSingleNode(String.Format("cultures/culture[@Identifier='{0}']/word[@Key='{1}']",
                                                                                              Thread.CurrentThread.CurrentUICulture, item.Value));
                item.Text = word == null ? item.Value : word.InnerText;

                cbCategory.Items.Add(item);
            }

            cbCategory.SelectedIndex = 0;
            cbCategory.SelectedIndexChanged += new EventHandler(cbCategory_SelectedIndexChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The signed-in user.
        /// </summary>
        public UserData UserProfile
        {
            get { return _userProfile; }
            set { _userProfile = value; }
        }

        #endregion

        #region Site Modules

        /// <summary>
        /// Answers the site module of a URL: the first type of the assembly named after the URL's
        /// host in the program's folder, created once and kept. Null when no such module is
        /// installed.
        /// </summary>
        public static object GetModule(string url)
        {
            string moduleName = Util.GetClassName(url);

            lock (_modules)
            {
                foreach (AssemblyModule assemblyModule in _modules)
                {
                    if (assemblyModule.Name.Equals(moduleName))
                        return assemblyModule.Module;
                }

                string modulePath = PathUtil.GetRealPath(moduleName + ".dll");

                if (!File.Exists(modulePath))
                    return null;

                Assembly moduleAssembly = Assembly.LoadFile(modulePath);
                Uri uri = new Uri(url);

                AssemblyModule module = new AssemblyModule();
                module.Name = moduleName;
                module.Module = Activator.CreateInstance(moduleAssembly.GetTypes()[0]);
                ((IProcessor)module.Module).BaseURL = String.Format("{0}://{1}", uri.Scheme, uri.Host);

                _modules.Add(module);

                return module.Module;
            }
        }

        private static IProcessor GetProcessor(string url)
        {
            return (IProcessor)GetModule(url);
        }

        #endregion

        #region Query Groups

        /// <summary>
        /// Adds a group with its queries to qgList and to tgvSearch. A new group is saved first,
        /// which gives it and its queries their ids, and its queries start once they are shown.
        /// </summary>
        private void AddQueryGroup(QueryGroup qg, bool isNew)
        {
            if (isNew)
            {
                qg.QueryGroupID = DataUtil.InsertQueryGroup(qg);

                foreach (Query q in qg.QueryList)
                {
                    q.QueryGroupID = qg.QueryGroupID;
                    q.QueryID = DataUtil.InsertQuery(q);
                }
            }

            qgList.Add(qg);

            // The action cells hold their columns' pictures.
            TreeGridNode groupNode = tgvSearch.Nodes.Add(qg.QueryGroupID, false, null, GetStateImage(qg.State), Settings.Image, Start.Image, Stop.Image, Delete.Image, qg.SearchCriteria);
            int newVehicles = 0;
            int totalVehicles = 0;

            foreach (Query q in qg.QueryList)
            {
                System.Web.UI.Pair pair = GetVehicleNumberByQueryID(q.QueryID);

                groupNode.Nodes.Add(q.QueryID, false, String.Format("{0}/{1}", pair.First, pair.Second), GetStateImage(q.State), Settings.Image, Start.Image, Stop.Image, Delete.Image, q.SearchCriteria);
                newVehicles += (int)pair.First;
                totalVehicles += (int)pair.Second;
            }

            groupNode.Cells[2].Value = String.Format("{0}/{1}", newVehicles, totalVehicles);

            if (isNew)
            {
                foreach (Query q in qg.QueryList)
                    q.Start();
            }
        }

        private QueryGroup GetQueryGroup(string queryGroupID)
        {
            foreach (QueryGroup qg in qgList)
            {
                if (qg.QueryGroupID.ToString().Equals(queryGroupID))
                    return qg;
            }

            return null;
        }

        private Query GetQuery(string queryGroupID, string queryID)
        {
            QueryGroup qg = GetQueryGroup(queryGroupID);

            if (qg != null)
            {
                foreach (Query q in qg.QueryList)
                {
                    if (q.QueryID.ToString().Equals(queryID))
                        return q;
                }
            }

            return null;
        }

        private Query GetQuery(string queryID)
        {
            foreach (QueryGroup qg in qgList)
            {
                Query q = GetQuery(qg.QueryGroupID.ToString(), queryID);

                if (q != null)
                    return q;
            }

            return null;
        }

        /// <summary>
        /// Selects the first group and shows its cars, as a click on its criteria cell does.
        /// </summary>
        private void SetFocusOnFirstRow()
        {
            if (tgvSearch.Rows.Count > 0)
            {
                tgvSearch_CellClick(tgvSearch, new DataGridViewCellEventArgs((int)AppSettings.ResultsGridColumnIndex.Criteria, 0));
                tgvSearch.CurrentCell = tgvSearch.Rows[0].Cells[(int)AppSettings.ResultsGridColumnIndex.Criteria];
            }
        }

        #endregion

        #region IForm Members

        /// <summary>
        /// Adds the cars to the Cars table. With checkAdded the cars come from a site module: each
        /// is stored, unless the query already has it, and takes the stored id; without it they
        /// come from the database and are only shown. New cars of a query past its first run
        /// raise the alert.
        /// </summary>
        public void AddCar(CarList cl, bool checkAdded)
        {
            if (InvokeRequired)
            {
                Invoke(new AddCarDelegate(AddCar), cl, checkAdded);
                return;
            }

            Query q = null;
            int newCars = 0;

            foreach (CarListItem cli in cl)
            {
                q = GetQuery(cli.QueryID.ToString());

                if (checkAdded)
                {
                    int vehicleID = DataUtil.GetVehicleID(cli.QueryID, cli.OriginalID);

                    if (vehicleID >= 0)
                    {
                        cli.CarListItemID = vehicleID.ToString();
                        continue;
                    }

                    // The category names are those of AppSettings.VehicleType.
                    cli.CarListItemID = DataUtil.InsertVehicle(cli, (int)Enum.Parse(typeof(AppSettings.VehicleType), q.Category, true)).ToString();
                    newCars++;
                }

                // Pr holds the digits of the price, so the price sort is numeric.
                int price;
                int.TryParse(Regex.Replace(cli.Price, "[^0-9]", String.Empty), out price);

                DataRow row = ds.Tables["Cars"].NewRow();
                row["CarID"] = cli.CarListItemID;
                row["Make"] = cli.Make;
                row["Price"] = cli.Price;
                row["Description"] = cli.Description;
                row["PhotoLink"] = cli.PictureLink;
                row["OriginalCarID"] = cli.OriginalID;
                row["DateAdded"] = cli.DateAdded;
                row["IsNew"] = cli.IsNew;
                row["QueryID"] = cli.QueryID;
                row["DetailLink"] = cli.DetailLink;
                row["Color"] = cli.Color;
                row["Pr"] = price;
                row["Hidden"] = cli.Hidden;
                ds.Tables["Cars"].Rows.Add(row);
            }

            if (q != null && !q.IsFirstTime && newCars > 0)
                ShowQueryAlert(q, newCars);
        }

        /// <summary>
        /// The car's thumbnail becomes the downloaded picture.
        /// </summary>
        public void AddPhoto(string carID, string photoPath)
        {
            if (InvokeRequired)
            {
                Invoke(new AddPhotoDelegate(AddPhoto), carID, photoPath);
                return;
            }

            DataUtil.UpdateVehiclePicture(int.Parse(carID), photoPath);

            foreach (DataRow row in ds.Tables["Cars"].Select(String.Format("CarID = '{0}'", carID)))
                row["PhotoLink"] = photoPath;
        }

        /// <summary>
        /// Renders the detail with the template into the car's row and stores it when it is new.
        /// A detail the site could not give is left out.
        /// </summary>
        public void AddDetail(string carID, CarDetail cd)
        {
            if (InvokeRequired)
            {
                Invoke(new AddDetailDelegate(AddDetail), carID, cd);
                return;
            }

            if (cd.Status != ProcessorDetailStatus.OK)
                return;

            foreach (DataRow row in ds.Tables["Cars"].Select(String.Format("CarID = '{0}'", carID)))
            {
                row["FullDescription"] = TemplateUtil.ProcessTemplate(documentTemplate, cd);
                row["Contact"] = cd.Contact;
            }

            if (cd.IsNew)
                StoreVehicleDetail(carID, cd);
        }

        /// <summary>
        /// Answers the original ids of the cars the query has, hidden ones included, so a site
        /// module skips them.
        /// </summary>
        public List<string> GetCarIDList(int queryID)
        {
            if (InvokeRequired)
                return (List<string>)Invoke(new GetCarIDListDelegate(GetCarIDList), queryID);

            List<string> carIDs = new List<string>();

            foreach (DataRow row in ds.Tables["Cars"].Select(String.Format("QueryID = {0}", queryID)))
                carIDs.Add(row["OriginalCarID"].ToString());

            return carIDs;
        }

        public void SetStatus(string status)
        {
            if (InvokeRequired)
            {
                Invoke(new SetStatusDelegate(SetStatus), status);
                return;
            }

            lblStatus.Text = status;
        }

        /// <summary>
        /// A positive result counts new cars: the sound plays, and the window comes to the front
        /// or, minimized, flashes its tray icon until it is activated. A negative result is a
        /// ProcessorStatus, shown as the status text.
        /// </summary>
        public void ShowQueryAlert(Query q, int result)
        {
            if (InvokeRequired)
            {
                Invoke(new ShowQueryAlertDelegate(ShowQueryAlert), q, result);
                return;
            }

            if (result > 0)
            {
                if (!String.IsNullOrEmpty(AppSettings.SoundPath))
                    Sound.Play(AppSettings.SoundPath);

                if (AppSettings.BringToFront)
                    niMain_MouseClick(niMain, null);
                else if (WindowState == FormWindowState.Minimized)
                    tmNotify.Start();
            }
            else
            {
                switch ((ProcessorStatus)result)
                {
                    case ProcessorStatus.NoResults:
                        SetStatus(CultureUtil.GetResourceString("NoResultsFound"));
                        break;
                    case ProcessorStatus.ToManyResults:
                        SetStatus(CultureUtil.GetResourceString("TooManyResults"));
                        break;
                    case ProcessorStatus.BadPage:
                        SetStatus(CultureUtil.GetResourceString("ErrorOnServer"));
                        break;
                }
            }
        }

        #endregion
    }
}
