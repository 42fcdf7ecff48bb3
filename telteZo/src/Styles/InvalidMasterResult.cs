namespace telteZo.Styles
{
    /// <summary>
    /// The user's answer when a presentation's masters do not match its style.
    /// </summary>
    public enum InvalidMasterResult
    {
        FixNow = 0,
        NoSave = 1,
        KeepSaving = 2
    }
}
