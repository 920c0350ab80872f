/*
 * Runs one recurring search: a timer tick calls DoWork, which stops the timer, marks the query
 * Working and runs the processor's GetList on a new thread with this Query as its argument.
 * Results come back through AddCar, which passes listings to the form and records an ID mapping,
 * and through Done, which sets the state back to Running, restarts the timer and starts threads
 * that drain the picture and detail stacks. Start must come first, and State gates both Start and
 * Stop. The worker thread and the two queue threads share _idMaps under a lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalsaRen.Common
{
	public class Query : INotifyPropertyChanged
	{
		private Thread workerThread;
		private Thread detailThread;
		private Thread pictureThread;

		/// <summary>
		/// Source of both the listing fetch (GetList on the worker thread) and per-item details
		/// (GetDetail on the detail thread).
		/// </summary>
		IProcessor processor;
		/// <summary>
		/// Created on the first Start. DoWork stops it on each tick, so only one fetch runs at a
		/// time until Done restarts it.
		/// </summary>
		System.Timers.Timer timer;
		
		#region Properties
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		private bool _checked;
		public bool Checked
		{
			set { _checked = value; }
			get { return _checked; }
		}
		private bool _isFirstTime;
		public bool IsFirstTime
		{
			get { return _isFirstTime; }
			// Picks the result cap for the next fetch. After a successful run, Done puts the cap
			// back to the regular MaxResults.
			set 
			{ 
				_isFirstTime = value;
				if (value)
				{
					_maxResults = AppSettings.FirstTimeMaxResults;
				}
				else
				{
					_maxResults = AppSettings.MaxResults;
				}
			}
		}

		private int _queryGroupID;
		public int QueryGroupID
		{
			get { return _queryGroupID; }
			set { _queryGroupID = value; }
		}
		private int _siteID;
		public int SiteID
		{
			get { return _siteID; }
			set { _siteID = value; }
		}
		private QueryPriority _priority = QueryPriority.High;
		public QueryPriority Priority
		{
			get { return _priority; }
			set
			{
				_priority = value;
				// Settings hold seconds and the timer wants milliseconds, so a setting of 30 gives
				// 30000. A value that matches no case leaves _interval as it was.
				switch (value)
				{
					case QueryPriority.VeryHigh:
						_interval = AppSettings.QueryVeryHighPriority * 1000;
						break;
					case QueryPriority.High:
						_interval = AppSettings.QueryHighPriority * 1000;
						break;
					case QueryPriority.Medium:
						_interval = AppSettings.QueryMediumPriority * 1000;
						break;
					case QueryPriority.Low:
						_interval = AppSettings.QueryLowPriority * 1000;
						break;
				}
				// Start returns unless the state is Stopped, so Stop has to run first. Start then
				// copies the new _interval into the timer and fetches at once.
				if (_UIForm != null)
				{
					Stop();
					Start();
					_UIForm.UpdateQueryPriority(_queryID, value);
				}
			}
		}
		private QueryState _state;
		public QueryState State
		{
			get { return _state; }
			set 
			{
				// The form is told only about real changes, so setting the same state twice sends
				// nothing.
				if (value != _state)
				{
					_state = value;
					if (UIForm != null)
						UIForm.SetState(_queryGroupID, QueryID, _state);
				}
			}
		}
		private IForm _UIForm;
		public IForm UIForm
		{
			get { return _UIForm; }
			set { _UIForm = value; }
		}
		private int _queryID;
		public int QueryID
		{
			get { return _queryID; }
			set { _queryID = value; }
		}
		private string _url;
		public string Url
		{
			get { return _url; }
			set { _url = value; }
		}
		private string _color;
		public string Color
		{
			get { return _color; }
			set { _color = value; }
		}
		private string _searchCriteria;
		public string SearchCriteria
		{
			get { return _searchCriteria; }
			set { _searchCriteria = value; }
		}
		private string _category;
		public string Category
		{
			get { return _category; }
			set { _category = value; }
		}
		private int _totalItems;
		public int TotalItems
		{
			get { return _totalItems; }
			set
			{
				if (value != _totalItems)
				{
					_totalItems = value;
					NotifyPropertyChanged("TotalItems");
				}
			}
		}
		/// <summary>
		/// Maps each listing ID as it was before the form's AddCar to the ID after that call. The
		/// queue threads look up QueueItem.ID here.
		/// </summary>
		private Dictionary<string, string> _idMaps = new Dictionary<string, string>();
		#endregion

		#region Methods
		/// <summary>
		/// Main thread method that gets the vehicle list
		/// </summary>
		private void DoWork(object sender, ElapsedEventArgs e)
		{            
            // Stopping the timer here keeps a later tick from starting a second fetch while this
            // one runs.
            timer.Stop();
			State = QueryState.Working;
            workerThread = new Thread(new ParameterizedThreadStart(processor.GetList));
			workerThread.Start(this);
			
		}
		#region Process Queue
		/// <summary>
		/// Thread method that busy work gets photos via thread
		/// </summary>
		private void ProcessPictureQueue(object param)
		{
			IForm form = (IForm)param;
			QueueItem item = null;
			try
			{
				// The loop ends once the stack is empty. The thread then exits, and the finally
				// block clears the field so the next Done can start a new thread.
				while (_pictureQueue.Count > 0)
				{
					item = _pictureQueue.Pop();
					string fileName = Util.DownloadFile(item.Url, _queryID);
					// A photo is attached only if the download produced a file and AddCar mapped
					// the item's ID. The map is shared with AddCar on the worker thread.
					string carID = null;
					lock (_idMaps) _idMaps.TryGetValue(item.ID, out carID);
					if (!string.IsNullOrEmpty(fileName) && carID != null)
					{
						form.AddPhoto(carID, fileName);
					}
				}
			}
			catch (ThreadAbortException)
			{
				// If the thread is aborted, the last item popped goes back on the stack so a later
				// Start or Done picks it up again.
				if (item != null)
					_pictureQueue.Push(item);
			}
			finally
			{
				// A Start after Stop may already have put a new worker in the field.
				if (pictureThread == Thread.CurrentThread)
					pictureThread = null;
			}
		}
		/// <summary>
		/// Busy work method that gets vehicle details via thread
		/// </summary>
		private void ProcessDetailQueue(object param)
		{
			IForm form = (IForm)param;
			QueueItem item = null;
			try
			{
				while (_detailQueue.Count > 0)
				{
					item = _detailQueue.Pop();
					CarDetail cd = processor.GetDetail(item.Url, item.OriginalID);
					// As with photos, a detail is attached only if AddCar mapped the item's ID.
					string carID = null;
					lock (_idMaps) _idMaps.TryGetValue(item.ID, out carID);
					if (carID != null)
						form.AddDetail(carID, cd);
				}
			}
			catch (ThreadAbortException)
			{
				if (item != null)
					_detailQueue.Push(item);
			}
			finally
			{
				if (detailThread == Thread.CurrentThread)
					detailThread = null;
			}
		}
		#endregion
		/// <summary>
		/// Called when the process is done getting the list
		/// </summary>
		public void Done(int status)
		{            
			// A negative status shows an alert and re-arms the timer. It skips the cap reset and
			// the queue threads. A status of zero falls through to the shared path below.
			if (status < 0)
			{
				_UIForm.ShowQueryAlert(this, status);
                State = QueryState.Running;
                timer.Start();
				return;
			}
			else if (status > 0)
			{
				bool updated = UIForm.UpdateQueryNumberOfVehicles(_queryID, _isFirstTime);
				UIForm.SetFocusOnQuery(_queryID, false);
				// The first run only clears the flag. Later runs report only if the form says the
				// count changed, e.g. status 5 gives "5 new items found".
				if (_isFirstTime)
				{
					_isFirstTime = false;
				}
				else if(updated)
				{
					SetStatus(string.Format("{0} new items found", status));
				}
			}
			State = QueryState.Running;
			if (MaxResults == AppSettings.FirstTimeMaxResults)
			{
				MaxResults = AppSettings.MaxResults;
			}
			// A new thread is started only when none is tracked. The detail thread here runs at
			// BelowNormal priority, while the one from Start keeps the default priority.
			if (pictureThread == null)
			{
				pictureThread = new Thread(new ParameterizedThreadStart(ProcessPictureQueue));
				pictureThread.Start(UIForm);
			}
			if (AppSettings.ProcessDetails && detailThread == null)
			{
				detailThread = new Thread(new ParameterizedThreadStart(ProcessDetailQueue));
				detailThread.Priority = ThreadPriority.BelowNormal;
				detailThread.Start(UIForm);
			}
			if (!timer.Enabled)
			{
				timer.Enabled = true;
			}
			timer.Start();
		}
		/// <summary>
		/// Read by the timer as milliseconds.
		/// </summary>
		private int _interval = AppSettings.QueryInterval;
		public int Interval
		{
			get { return _interval; }
			set { _interval = value; }
		}
		private int _maxResults = AppSettings.MaxResults;
		public int MaxResults
		{
			get { return _maxResults; }
			set { _maxResults = value; }
		}
        #region Start
		public void Start()
		{
			// Running is set before DoWork, which moves the state straight on to Working.
			if (State != QueryState.Stopped) return;
			
			State = QueryState.Running;
			if (timer == null)
			{
				timer = new System.Timers.Timer(_interval);
				timer.Elapsed += new ElapsedEventHandler(DoWork);
			}
			timer.Interval = _interval;
			// These resume the items left on the stacks by an earlier Stop.
			if (_pictureQueue.Count > 0)
			{
				pictureThread = new Thread(new ParameterizedThreadStart(ProcessPictureQueue));
				pictureThread.Start(UIForm);
			}
			if (AppSettings.ProcessDetails && _detailQueue.Count > 0)
			{
				detailThread = new Thread(new ParameterizedThreadStart(ProcessDetailQueue));
				detailThread.Start(UIForm);
			}
			// The first fetch runs at once on a new worker thread instead of waiting a full
			// interval.
			DoWork(null, null);
		}
        #endregion
        #region Stop
		public void Stop()
		{
			if (State == QueryState.Stopped) return;
			State = QueryState.Stopped;
			// If the query was never started there is no timer and there are no threads, so only
			// the state changes.
			if (timer == null) return;
			
			timer.Stop();
			if (workerThread != null && workerThread.IsAlive)
			{
				try
				{
                    workerThread.Abort();
				}
				catch (ThreadAbortException) { }
			}
			if (pictureThread != null && pictureThread.IsAlive)
			{
				pictureThread.Abort();
			}
			if (detailThread != null && detailThread.IsAlive)
			{
				detailThread.Abort();
			}
			
		}
		/// <summary>
		/// IDs are read before the form's AddCar and paired by index afterwards, so that call must
		/// keep the list's order and count. Dictionary.Add throws if a before-ID is already mapped.
		/// </summary>
		public void AddCar(CarList cl)
		{
			if (_UIForm != null)
			{
				List<string> tempList = new List<string>();
				foreach (CarListItem cli in cl)
				{
					tempList.Add(cli.CarListItemID);
				}
				_UIForm.AddCar(cl, true);
				lock (_idMaps)
				{
					for (int i = 0; i < cl.Count; i++)
					{
						_idMaps.Add(tempList[i], cl[i].CarListItemID);
					}
				}
				// The lock makes concurrent increments add up correctly. The TotalItems setter
				// raises PropertyChanged on the calling thread.
				lock (this)
				{
					this.TotalItems += cl.Count;
				}
			}
		}
        #endregion

        #endregion
        private Stack<QueueItem> _pictureQueue;
        private Stack<QueueItem> _detailQueue;
        public Stack<QueueItem> PictureQueue
        {
            get { return _pictureQueue; }
        }
        public Stack<QueueItem> DetailQueue
        {
            get { return _detailQueue; }
        }
        #region Constructor
		/// <summary>
		/// Setting TotalItems to 0 here raises no event because the field already holds 0.
		/// </summary>
		public Query(string url, IProcessor processor)
		{
			this.processor = processor;
			_url = url;
			TotalItems = 0;
            _pictureQueue = new Stack<QueueItem>();
			_detailQueue = new Stack<QueueItem>();
			State = QueryState.Stopped;
		}
		#endregion

		#region Methods external calls
		public void SetStatus(string status)
		{
			if (_UIForm != null)
			{
				_UIForm.SetStatus(status);
			}
		}
        /// <summary>
        /// Asks the form each time it is read, so UIForm must be set first.
        /// </summary>
        public List<String> CarIDList
        {
            get
            {
                return UIForm.GetCarIDList(QueryID);
            }
        }
		#endregion
	}
}
