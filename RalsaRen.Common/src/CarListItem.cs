namespace RalsaRen.Common
{
    /// <summary>
    /// One car found by a processor, as stored and shown by the program.
    /// </summary>
    public class CarListItem
    {
        private string _carListItemID;
        private string _originalID;
        private string _make;
        private string _price;
        private string _description;
        private string _detailLink;
        private string _pictureLink;
        private long _dateAdded;
        private int _queryID;
        private bool _isNew;
        private bool _hidden;
        private string _color;

        /// <summary>
        /// Car id: temporary while the processor builds the list, the stored id after AddCar.
        /// </summary>
        public string CarListItemID
        {
            get { return _carListItemID; }
            set { _carListItemID = value; }
        }

        /// <summary>
        /// Car id on the listing site.
        /// </summary>
        public string OriginalID
        {
            get { return _originalID; }
            set { _originalID = value; }
        }

        public string Make
        {
            get { return _make; }
            set { _make = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string DetailLink
        {
            get { return _detailLink; }
            set { _detailLink = value; }
        }

        public string PictureLink
        {
            get { return _pictureLink; }
            set { _pictureLink = value; }
        }

        /// <summary>
        /// Ticks of the moment the car was found.
        /// </summary>
        public long DateAdded
        {
            get { return _dateAdded; }
            set { _dateAdded = value; }
        }

        public int QueryID
        {
            get { return _queryID; }
            set { _queryID = value; }
        }

        /// <summary>
        /// TRUE if the car was found after the query's first run.
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set { _isNew = value; }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set { _hidden = value; }
        }

        /// <summary>
        /// HTML colour of the site the car comes from.
        /// </summary>
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
