namespace telteZoteamsync
{
    /// <summary>
    /// Enum for the status icons.
    /// </summary>
    public enum StatusIcon
    {
        /// <summary>
        /// Members take implicit values 0, 1, 2, so reordering changes them.
        /// </summary>
        Busy,
        Success,
        Warning
    }
}
