// Stands in for DevExpress.LookAndFeel.DefaultLookAndFeel: a component that holds the application-wide look and feel.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }
}
