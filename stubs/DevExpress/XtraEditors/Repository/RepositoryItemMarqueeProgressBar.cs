// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar: the settings of a MarqueeProgressBarControl.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMarqueeProgressBar : RepositoryItemProgressBar
    {
        private int marqueeAnimationSpeed = 100;

        public int MarqueeAnimationSpeed { get { return marqueeAnimationSpeed; } set { marqueeAnimationSpeed = value; OnPropertiesChanged(); } }
        public ProgressAnimationMode ProgressAnimationMode { get; set; }
        public bool Stopped { get; set; }
    }
}
