/*
 * Three named outcomes of processing a page, each stored as a negative number.
 */
namespace RalsaRen.Common
{
    public enum ProcessorStatus
    {
        NoResults = -1,
        ToManyResults = -2,
        BadPage = -3
    }

}
