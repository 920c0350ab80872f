/*
 * Four priority levels; with no explicit values they number 0 to 3, VeryHigh first.
 */
namespace RalsaRen.Common
{
    public enum QueryPriority
    {
        VeryHigh,
        High,
        Medium,
        Low
    }
}
