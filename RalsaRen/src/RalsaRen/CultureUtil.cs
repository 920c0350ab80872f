/*
 * Looks up a localized string by key in the RalsaRen.Resources.RalsaRen resources for the current
 * thread's UI culture, building a new ResourceManager on each call.
 */
using System.Resources;
using System.Threading;

namespace RalsaRen
{
    class CultureUtil
    {
        public static string GetResourceString(string key)
        {
            ResourceManager rm = new ResourceManager("RalsaRen.Resources.RalsaRen", typeof(MainFrm).Assembly);
            
            return rm.GetString(key, Thread.CurrentThread.CurrentUICulture);
            
        }
    }
}
