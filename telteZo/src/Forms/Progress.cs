using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace telteZo.Forms
{
    /// <summary>
    /// Progress window with a heading, an info line and a bar. With marquee the bar only shows
    /// that work is going on; otherwise it follows SetPercentage and Increment.
    /// </summary>
    public partial class Progress : XtraForm
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Heading
        {
            get { return HeadingLabel.Text; }
            set
            {
                HeadingLabel.Text = value;
                HeadingLabel.Refresh();
            }
        }

        public string Info
        {
            get { return InfoLabel.Text; }
            set
            {
                InfoLabel.Text = value;
                InfoLabel.Refresh();
            }
        }

        /// <summary>
        /// The bar's end value; 100 unless a caller counts in its own steps.
        /// </summary>
        public int Maximum
        {
            get { return ProgressBar.Maximum; }
            set { ProgressBar.Maximum = value; }
        }

        public Progress(bool marquee)
        {
            InitializeComponent();

            ProgressBar.Style = marquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Sets the bar to a percentage of Maximum, clamped to 0..100.
        /// </summary>
        public void SetPercentage(int percentage)
        {
            percentage = Math.Max(0, Math.Min(100, percentage));
            SetValue(percentage * Maximum / 100);
        }

        /// <summary>
        /// Sets the bar to the share of done in total; a total of 0 counts as done.
        /// </summary>
        public void SetPercentage(int done, int total)
        {
            SetPercentage(total > 0 ? done * 100 / total : 100);
        }

        public void Increment(int value)
        {
            SetValue(ProgressBar.Value + value);
        }

        public void Reset()
        {
            SetValue(0);
        }

        /// <summary>
        /// Shows the window modally while work runs on a worker thread, and closes it when the
        /// work ends. Returns the work's exception, if any, for the caller to rethrow.
        /// </summary>
        public ExceptionDispatchInfo ShowDialog(IWin32Window owner, Action work)
        {
            ExceptionDispatchInfo error = null;

            Shown += async (sender, e) =>
            {
                try
                {
                    await Task.Run(work);
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }

                Close();
            };

            ShowDialog(owner);
            return error;
        }

        private void SetValue(int value)
        {
            ProgressBar.Value = Math.Max(ProgressBar.Minimum, Math.Min(ProgressBar.Maximum, value));
            ProgressBar.Refresh();
        }
    }
}
