// Stands in for DevExpress.XtraEditors.MarqueeProgressBarControl: a ProgressBarControl that only shows activity.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MarqueeProgressBarControl : ProgressBarControl
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            ApplyProperties();
        }

        protected override RepositoryItemProgressBar CreateRepositoryItem()
        {
            return new RepositoryItemMarqueeProgressBar();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMarqueeProgressBar Properties => (RepositoryItemMarqueeProgressBar)base.Properties;

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            // A change of Stopped alone is not applied here, unlike DevExpress, where setting
            // Stopped halts the marquee at once.
            MarqueeAnimationSpeed = Properties.Stopped ? 0 : Properties.MarqueeAnimationSpeed;
        }
    }
}
