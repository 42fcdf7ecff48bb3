namespace telteZo.Customizations
{
    /// <summary>
    /// The parts of the customization that are kept up to date from a server; each name is also
    /// the category of its status messages (see Helpers.StatusHelpers).
    /// </summary>
    public static class Customizations
    {
        public const string Sync = nameof(Sync);
    }
}
