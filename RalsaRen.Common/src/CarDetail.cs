using System.Collections.Generic;

namespace RalsaRen.Common
{
    /// <summary>
    /// Holds everything read from one detail page. A new instance is empty, marked new, with status
    /// OK until a processor sets otherwise.
    /// </summary>
    public class CarDetail
    {
        private List<DetailSection> _sections;
        private string _contact;
        /// <summary>
        /// Starts true, so any detail counts as new unless it is explicitly cleared.
        /// </summary>
        private bool _isNew = true;
        private ProcessorDetailStatus _status;
        private List<string> _pictureLinks;

        /// <summary>
        /// Car detail sections.
        /// </summary>
        public List<DetailSection> Sections
        {
            get { return _sections; }
            set { _sections = value; }
        }

        /// <summary>
        /// Seller name and phone number.
        /// </summary>
        public string Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        /// <summary>
        /// TRUE if this is a new detail.
        /// FALSE if it was already processed.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        /// <summary>
        /// Status of detail page.
        /// </summary>
        public ProcessorDetailStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// List of picture links.
        /// </summary>
        public List<string> PictureLinks
        {
            get { return _pictureLinks; }
            set { _pictureLinks = value; }
        }
        /// <summary>
        /// Every list starts empty and Contact starts empty, so callers can add to them at once
        /// without null checks.
        /// </summary>
        public CarDetail()
        {
            _contact = string.Empty;
            _pictureLinks = new List<string>();
            _sections = new List<DetailSection>();
            _status = ProcessorDetailStatus.OK;
        }

    }
}
