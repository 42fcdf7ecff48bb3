// Stands in for DevExpress.LookAndFeel.UserLookAndFeel: the skin settings of a control (plain state).
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public string SkinName { get; set; } = "";
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }

        /// <summary>The look and feel in effect (this one: no parent chain here).</summary>
        public UserLookAndFeel ActiveLookAndFeel => this;

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
            Style = LookAndFeelStyle.Skin;
        }
    }
}
