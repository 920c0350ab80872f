/// <summary>
/// This class is an item in the Processor queue. Processor takes
/// this item from the queue and does detail request.
/// </summary>
/// 
namespace RalsaRen.Common
{
    /// <summary>
    /// One pending detail request. Url is the page to fetch and OriginalID goes to the processor's
    /// GetDetail together with it.
    /// </summary>
    public class QueueItem
    {
        private string _url;
        private string _id;
        private string _originalID;

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string OriginalID
        {
            get
            {
                return _originalID;
            }
            set
            {
                _originalID = value;
            }
        }

        /// <summary>
        /// The three values are stored as given, with no check for null or duplicates.
        /// </summary>
        public QueueItem( string url, string id, string originalID )
        {
            _url = url;
            _id  = id;
            _originalID = originalID;
        }
    }
}
