using System;

namespace RalsaRen.Common
{
    /// <summary>
    /// Each site module implements this. AssemblyModule holds an instance as object, so callers
    /// cast to this interface.
    /// </summary>
    public interface IProcessor
    {
        //Processor site url.
        string BaseURL{ get; set; }

        /// <summary>
        /// Get vehicle details.
        /// </summary>
        /// <param name="url">Url to process.</param>
        /// <param name="originalID">Original vehicle id.</param>
        /// <returns>Car detail.</returns>
        CarDetail GetDetail(string url, string originalID);

        /// <summary>
        /// This method is used to search the query string in all sites.
        /// </summary>
        /// <param name="param">Object of type Query.</param>
        void GetList(object param);

        /// <summary>
        /// Test processing of a url.
        /// </summary>
        /// <param name="url">Url to process.</param>
        /// <returns>Test result.</returns>
        int Test(string url);
    }
}
