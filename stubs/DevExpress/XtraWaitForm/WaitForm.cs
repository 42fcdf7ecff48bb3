// Stands in for DevExpress.XtraWaitForm.WaitForm: the form a SplashScreenManager shows while work runs.
using System;
using DevExpress.XtraEditors;

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : XtraForm
    {
        public WaitForm()
        {
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        }

        public ShowFormOnTopMode ShowOnTopMode { get; set; }

        public virtual void SetCaption(string caption) { }

        public virtual void SetDescription(string description) { }

        public virtual void ProcessCommand(Enum cmd, object arg) { }
    }
}
