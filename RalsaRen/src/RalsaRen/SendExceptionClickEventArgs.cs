/*
 * Carries the crash dialog's result to subscribers: the exception that went unhandled and the two
 * checkbox choices. All three are fixed at construction and read-only afterwards.
 * UnhandledExceptionDlg builds a new instance from its current checkbox states each time it raises
 * an event, so a later click never changes an instance already handed out.
 */
using System;

namespace RalsaRen
{
    /// <summary>
    /// What the crash dialog reports: the exception and the user's two choices.
    /// </summary>
    public class SendExceptionClickEventArgs : EventArgs
    {
        private bool _sendExceptionDetails;
        private Exception _unhandledException;
        private bool _restartApp;

        public SendExceptionClickEventArgs(bool sendExceptionDetails, Exception unhandledException, bool restartApp)
        {
            _sendExceptionDetails = sendExceptionDetails;
            _unhandledException = unhandledException;
            _restartApp = restartApp;
        }

        public bool SendExceptionDetails
        {
            get
            {
                return _sendExceptionDetails;
            }
        }

        public Exception UnhandledException
        {
            get
            {
                return _unhandledException;
            }
        }

        public bool RestartApp
        {
            get
            {
                return _restartApp;
            }
        }
    }
}
