// Stands in for DevExpress.XtraWizard.WizardControl: shows one page at a time with Back, Next/Finish and Cancel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public class WizardControl : Panel, ISupportInitialize
    {
        private readonly Button back = new Button { Text = "< Back" }, next = new Button { Text = "Next >" }, cancel = new Button { Text = "Cancel" };
        private readonly Panel host = new Panel { Dock = DockStyle.Fill };
        private WizardPage selected;
        private string nextText = "Next >", finishText = "Finish";

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            bar.Controls.AddRange(new Control[] { cancel, next, back });
            Controls.Add(host);
            Controls.Add(bar);
            back.Click += (s, e) => Move(Direction.Backward);
            next.Click += (s, e) => Move(Direction.Forward);
            cancel.Click += (s, e) => CancelClick?.Invoke(this, new CancelEventArgs());
        }

        public List<WizardPage> Pages { get; } = new List<WizardPage>();

        public string PreviousText { get { return back.Text; } set { back.Text = value; } }
        public string CancelText { get { return cancel.Text; } set { cancel.Text = value; } }
        public string NextText { get { return nextText; } set { nextText = value; Show(selected); } }
        public string FinishText { get { return finishText; } set { finishText = value; Show(selected); } }

        public WizardPage SelectedPage
        {
            get { return selected; }
            set { Show(value); }
        }

        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event EventHandler SelectedPageChanged;
        public event CancelEventHandler CancelClick;
        public event CancelEventHandler FinishClick;

        public void BeginInit() { }
        public void EndInit() { if (selected == null && Pages.Count > 0) Show(Pages[0]); }

        private new void Move(Direction direction)
        {
            int i = Pages.IndexOf(selected);
            if (selected != null && !selected.Validate(direction)) return;
            if (direction == Direction.Forward && i == Pages.Count - 1) { FinishClick?.Invoke(this, new CancelEventArgs()); return; }
            int to = direction == Direction.Forward ? i + 1 : i - 1;
            if (to < 0 || to >= Pages.Count) return;
            var e = new WizardPageChangingEventArgs(selected, Pages[to], direction);
            SelectedPageChanging?.Invoke(this, e);
            if (!e.Cancel) Show(e.Page);
        }

        private void Show(WizardPage page)
        {
            if (page != null && !Pages.Contains(page)) Pages.Add(page);
            host.Controls.Clear();
            selected = page;
            if (page != null) host.Controls.Add(page);
            int i = Pages.IndexOf(page);
            // AllowBack and AllowNext of the page are never read here, unlike DevExpress, where
            // false disables the button.
            back.Enabled = i > 0;
            next.Text = i == Pages.Count - 1 ? finishText : nextText;
            SelectedPageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
