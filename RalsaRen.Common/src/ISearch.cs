namespace RalsaRen.Common
{
    /// <summary>
    /// Builds a site-specific search address from the query string, category, base URL and URL
    /// info.
    /// </summary>
    public interface ISearch
    {
        /// <summary>
        /// Build a search URL and return it.
        /// </summary>
        /// <param name="queryString">Query string.</param>        
        /// <param name="category">Vehicle category.</param>
        /// <param name="baseURL">Site url.</param>
        /// <param name="urlInfo">Search url.</param>
        /// <returns>Search URL.</returns>
        string GetSearchUrl(string queryString, string category, string baseURL, string urlInfo);
    }

}
