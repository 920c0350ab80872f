namespace RalsaRen.Common
{
    /// <summary>
    /// This enum shows the status of a detail page.
    /// </summary>
    public enum ProcessorDetailStatus
    {
        /// <summary>
        /// OK is the default that CarDetail starts with.
        /// </summary>
        OK,
        NotAvailable,
        Error
    }
}
