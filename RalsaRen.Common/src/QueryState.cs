/*
 * Three query states; QueryGroup starts as Stopped, and on Dispose it stops each query that is in
 * any other state.
 */
namespace RalsaRen.Common
{
    public enum QueryState
    {
        Running,
        Stopped,
        Working
    }
}
