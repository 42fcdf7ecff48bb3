/*
 * Bundles one finding with an index, a value of any type and an optional Layout, all set once in
 * the constructor and read-only afterwards.
 */
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Styles;

namespace telteZo.Modules.DesignChecker.FixOptions
{
    public class FixOptionOccurrence
    {
        public int Index
        {
            get;
            private set;
        }

        public object Value
        {
            get;
            private set;
        }

        public Finding Finding
        {
            get;
            private set;
        }

        public Layout Layout
        {
            get;
            private set;
        }

        public FixOptionOccurrence(Finding finding, int index, object value, Layout layout = null)
        {
            this.Finding = finding;
            this.Index = index;
            this.Value = value;
            // Layout stays null when the caller omits it.
            this.Layout = layout;
        }
    }
}
