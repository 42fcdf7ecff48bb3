// Stands in for DevExpress.XtraEditors.ButtonEdit: a TextEdit with its editor buttons as small child buttons.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        private readonly List<Button> shown = new List<Button>();

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemButtonEdit();
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;

        public void PerformClick(EditorButton button)
        {
            var e = new ButtonPressedEventArgs(button);
            ButtonClick?.Invoke(this, e);
            Properties.RaiseButtonClick(this, e);
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            // A hidden text editor only turns read-only in this stub, while DevExpress hides the
            // text box itself.
            ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            foreach (var b in shown) { Controls.Remove(b); b.Dispose(); }
            shown.Clear();
            foreach (var eb in Properties.Buttons)
            {
                if (!eb.Visible) continue;
                var button = new Button { Width = eb.Width > 0 ? eb.Width : 18, Text = eb.Caption, Image = eb.Image, Dock = eb.IsLeft ? DockStyle.Left : DockStyle.Right, Enabled = eb.Enabled, TabStop = false };
                button.Click += (s, e) => PerformClick(eb);
                shown.Add(button);
                Controls.Add(button);
            }
        }
    }
}
