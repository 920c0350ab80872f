// Stand-in for the data types of the sign-in and licence web service (RalsaRenWS), which cannot be
// reached here.
using System;

namespace RalsaRen.RalsaRenWS
{
    /// <summary>
    /// The answer to a sign-in.
    /// </summary>
    public enum ResponseType
    {
        Success,
        BadUserPassword,
        AccountExpired,
        Banned,
        AnotherUserLoggedIn,
        TrialExpired
    }

    /// <summary>
    /// The account of a signed-in user.
    /// </summary>
    public class UserData
    {
        public string Name;
        public string AccountTypeName;
        public DateTime AccountExpirationDate;
    }

    /// <summary>
    /// What the service answers to a sign-in: the response and, when it lets the user in, the account.
    /// </summary>
    public class LicenseData
    {
        public ResponseType Response;
        public UserData User;
    }
}
