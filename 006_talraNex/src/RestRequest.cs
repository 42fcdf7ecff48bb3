namespace talraNex
{
    public enum ItemType
    {
        File,
        Folder
    }

    public enum Method
    {
        GET,
        HEAD,
        POST,
        PUT,
        DELETE,
        TRACE,
        OPTIONS
    }

    public enum ResponseStatus
    {
        None,
        Completed,
        Error,
        TimedOut,
        Aborted
    }

    /// <summary>
    /// Which side's timestamp wins when syncing: none, the local copy or the remote copy.
    /// </summary>
    public enum TimestampSync
    {
        None,
        Local,
        Remote
    }
}
