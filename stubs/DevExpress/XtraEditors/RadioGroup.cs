// Stands in for DevExpress.XtraEditors.RadioGroup: a panel of WinForms RadioButtons, one per item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class RadioGroup : Panel
    {
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private int selectedIndex = -1;

        public RadioGroup()
        {
            Properties.PropertiesChanged += (s, e) => Rebuild();
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        /// <summary>
        /// Has no effect here, while DevExpress sizes the group to its items inside a
        /// LayoutControl.
        /// </summary>
        public bool AutoSizeInLayoutControl { get; set; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= Properties.Items.Count) value = -1;
                if (selectedIndex == value) return;
                selectedIndex = value;
                for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return selectedIndex < 0 ? null : Properties.Items[selectedIndex].Value; }
            set { SelectedIndex = Properties.Items.GetItemIndexByValue(value); }
        }

        public event EventHandler SelectedIndexChanged;
        public event EventHandler EditValueChanged;

        public Size CalcBestSize() => GetPreferredSize(Size.Empty);

        private void Rebuild()
        {
            foreach (var b in buttons) { Controls.Remove(b); b.Dispose(); }
            buttons.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var b = new RadioButton { Text = Properties.Items[i].Description, Enabled = Properties.Items[i].Enabled, Checked = i == selectedIndex, AutoCheck = false };
                b.Click += (s, e) => SelectedIndex = index;
                buttons.Add(b);
                Controls.Add(b);
            }
            if (selectedIndex >= Properties.Items.Count) SelectedIndex = -1;
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (buttons.Count == 0) return;
            int columns = Properties.Columns > 0 ? Properties.Columns : buttons.Count;
            int rows = (buttons.Count + columns - 1) / columns;
            var area = DisplayRectangle;
            int w = area.Width / columns, h = area.Height / rows;
            for (int i = 0; i < buttons.Count; i++)
                buttons[i].Bounds = new Rectangle(area.Left + i % columns * w, area.Top + i / columns * h, w, h);
        }
    }
}
