namespace RalsaRen
{
    /// <summary>
    /// An entry of a drop-down list: the Text it shows and the Value a search sends.
    /// </summary>
    class ComboBoxItem
    {
        private string _text;
        private string _value;

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
}
