using System;
using System.Collections.Generic;

namespace RalsaRen.Common
{
    /// <summary>
    /// This class is used to create a query group. A query group contains
    /// multiple query objects. Query group is used in work group.    
    /// </summary>
    public class QueryGroup: IDisposable
    {
        /// <summary>
        /// Changes state only when the value differs; the check itself has no other effect.
        /// </summary>
        private QueryState _state;
        private List<Query> _queryList;
        //Workspace id.
        private int _queryGroupID;
        private string _searchCriteria, _queryString, _category, _sites;
        private int _totalItems; //Summ of all results from Query Group

        /// <summary>
        /// Query state.
        /// </summary>
        public QueryState State
        {
            get { return _state; }
            set
            {
                if (value != _state)
                {
                    _state = value;
                }                
            }
        }

        /// <summary>
        /// List of query sites.
        /// </summary>
        public List<Query> QueryList
        {
            get { return _queryList; }
            set { _queryList = value; }
        }

        /// <summary>
        /// Query group id to identify all queries in a query group.
        /// </summary>
        public int QueryGroupID
        {
            get { return _queryGroupID; }
            set { _queryGroupID = value; }
        }

        /// <summary>
        /// Query group priority.
        /// Value represents a time to wait between 2 query attempts.
        /// </summary>
        QueryPriority _priority = QueryPriority.High;
        /// <summary>
        /// Setting this pushes the value to each query that has a UI form, then tells the UI once
        /// through the first query's form.
        /// </summary>
        public QueryPriority Priority
        {
            get { return _priority; }
            set
            {
                _priority = value;
                // Throws if QueryList has been set to null.
                foreach (Query q in _queryList)
                {
                    //Set query priority.
                    if (q.UIForm != null)
                    {
                        q.Priority = value;
                    }
                }
                //Update workspace query group priority.
                if (_queryList.Count > 0 && _queryList[0].UIForm != null)
                {
                    _queryList[0].UIForm.UpdateQueryGroupPriority(_queryGroupID, value);
                }
            }
        }

        /// <summary>
        /// Name of workspace searching criteria.
        /// </summary>
        public string SearchCriteria
        {
            get { return _searchCriteria; }
            set { _searchCriteria = value; }
        }

        /// <summary>
        /// String searched in all sites.
        /// </summary>
        public string QueryString
        {
            get { return _queryString; }
            set { _queryString = value; }
        }

        /// <summary>
        /// Vehicle type.
        /// </summary>
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Sites included in this query group.
        /// </summary>
        public string Sites
        {
            get { return _sites; }
            set { _sites = value; }
        }

        /// <summary>
        /// Total vehicles in this query group.
        /// </summary>
        public int TotalItems
        {
            get { return _totalItems; }
            set
            {
                if (value != _totalItems)
                {
                    _totalItems = value;
                }               
            }
        }

        /// <summary>
        /// Init query group.
        /// </summary>
        public QueryGroup()
        {
            // A new group is stopped and has no queries until they are added.
            _state = QueryState.Stopped;            
            _queryList = new List<Query>();
        }

        /// <summary>
        /// Delete all queries from this query group.
        /// </summary>
        public void Dispose()
        {
            foreach (Query query in QueryList)
            {
                if (query.State != QueryState.Stopped)
                {
                    query.Stop();
                }
            }
            QueryList.Clear();
        }
    }
}
