// Stands in for DevExpress.XtraWaitForm.ProgressPanel: a caption, a description and a marquee bar.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraWaitForm
{
    public class ProgressPanel : Panel
    {
        private readonly Label caption = new Label { Dock = DockStyle.Top, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), Height = 18 };
        private readonly Label description = new Label { Dock = DockStyle.Top, Height = 18 };

        public ProgressPanel()
        {
            Controls.Add(new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 8 });
            Controls.Add(description);
            Controls.Add(caption);
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }

        public string Caption { get { return caption.Text; } set { caption.Text = value; } }
        public string Description { get { return description.Text; } set { description.Text = value; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        /// <summary>
        /// Only stored; DevExpress draws the bar with these.
        /// </summary>
        public int BarAnimationElementThickness { get; set; }
        public ContentAlignment ContentAlignment { get; set; }
        public object WaitAnimationType { get; set; }
    }
}
