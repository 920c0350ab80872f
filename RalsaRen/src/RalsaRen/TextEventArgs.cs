using System;

namespace RalsaRen
{
    /// <summary>
    /// Event data carrying a text. Its type alone also tells a handler that the event came from
    /// code rather than from the user (see btnAdvanced_Click).
    /// </summary>
    class TextEventArgs : EventArgs
    {
        private string _text;

        public TextEventArgs(string text)
        {
            _text = text;
        }

        public string Text
        {
            get
            {
                return _text;
            }
        }
    }
}
