using System.Globalization;

namespace telteZo.Modules.AgendaWizard
{
    /// <summary>
    /// An entry of the headings list: the culture whose headings the agenda uses (null for the
    /// layout's own headings).
    /// </summary>
    public class HeadingsItem
    {
        public HeadingsItem(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }

        public override string ToString()
        {
            return Culture == null ? string.Empty : Culture.NativeName;
        }
    }
}
