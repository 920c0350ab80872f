using System.Collections.Generic;

namespace RalsaRen.Common
{
    /// <summary>
    /// This interface is implemented to UIForm class.
    /// All Processors use this interface to communicate with UI.
    /// </summary>
    public interface IForm
    {        
        /// <summary>
        /// Process a car item from processor and send it to storage engine.
        /// </summary>
        /// <param name="cl">List of cars.</param>
        /// <param name="checkAdded">If TRUE check if vehicle has been already added to database.</param>
        void AddCar(CarList cl, bool checkAdded);

        /// <summary>
        /// Send a photo path from processor to storage engine.
        /// </summary>
        /// <param name="carID">Car id to which this car item belongs.</param>
        /// <param name="photoPath">Path to image or file in download folder.</param>
        void AddPhoto(string carID, string photoPath);

        /// <summary>
        /// Send a processor car detail information to storage engine.        
        /// </summary>
        /// <param name="carID">Car id.</param>
        /// <param name="cd">Processor car detail.</param>
        void AddDetail(string carID, CarDetail cd);

        /// <summary>
        /// Used by processor to set state of a query.
        /// </summary>
        /// <param name="status">Status string.</param>
        void SetStatus(string status);

        /// <summary>
        /// Returns a list of car ids for this query.
        /// </summary>        
        /// <param name="queryID">Query id.</param>
        /// <returns>List of car ids.</returns>
        List<string> GetCarIDList(int queryID);        

        /// <summary>
        /// Set query state.
        /// Query states could be: Running, Stopped, Working.        
        /// </summary>
        /// <param name="queryGroupID">Query group id.</param>
        /// <param name="queryID">Query id.</param>
        /// <param name="state">Query state.</param>
        void SetState(int queryGroupID, int queryID, QueryState state);
       
        /// <summary>
        /// Process total number of vehicles from a search request.
        /// </summary>
        /// <param name="queryID">Query id.</param>
        /// <param name="isFirstTime">TRUE if this is first processing.</param>
        /// <returns>TRUE if query can continue.</returns>
        bool UpdateQueryNumberOfVehicles(int queryID, bool isFirstTime);

        /// <summary>
        /// Signal UI that a new vehicle has been found.
        /// Displays a sound and/or form.
        /// </summary>
        /// <param name="q">Query material for source url.</param>
        /// <param name="result">Result number.</param>
        void ShowQueryAlert(Query q, int result);
        /// <summary>
        /// Set query priority.
        /// </summary>
        /// <param name="queryID">Query id in QueryList.</param>
        /// <param name="priority">Priority types: Low, High, Medium, VeryHigh.</param>
        void UpdateQueryPriority(int queryID, QueryPriority priority);
        /// <summary>
        /// Set all query priorities in this query group.
        /// </summary>
        /// <param name="queryGroupID">Query group id.</param>
        /// <param name="priority">Query priority to be set.</param>
        void UpdateQueryGroupPriority(int queryGroupID, QueryPriority priority);

        /// <summary>
        /// Shows and selects a query in query listview.
        /// </summary>
        /// <param name="queryID">Query id.</param>
        /// <param name="setVehicleAsRead">TRUE to mark the vehicle as read.</param>
        void SetFocusOnQuery(int queryID, bool setVehicleAsRead);

        /// <summary>
        /// Return currently selected country site string.
        /// E.g. Germany = DE .
        /// </summary>
        /// <returns> Country code.</returns>
        string GetSelectedCountryCode();
    }
}
