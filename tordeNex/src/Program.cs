namespace tordeNex
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            FontInstaller.InstallFonts(args.Length > 0 ? args[0] : null);
        }
    }
}
