/*
 * A toolbar for editing check-mark smart elements. Populate fills a shape picker from the
 * shapes/value entries of Xml, a size list and a box checkbox. UpdateValues copies the last
 * selected mark's values into the controls, and each change handler writes the edited value to
 * every mark in SmartElements. The shared Updating flag is raised while controls are filled in
 * code, so the handlers ignore those changes. Shape items carry list indices that are cast to
 * CheckType, which ties the order of the XML entries to that enum.
 */
namespace telteZo.Modules.SmartElements.Forms
{
    using DevExpress.Utils;
    using DevExpress.Utils.Controls;
    using DevExpress.Utils.Svg;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Mask;
    using DevExpress.XtraEditors.Repository;
    using telteZo.Helpers;
    using telteZo.Modules.SmartElements.Elements;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class CheckSmartElementsBar : SmartElementsBar
    {
        private IContainer components;
        private FlowLayoutPanel Flow;
        private ImageCollection ShapeImages;
        private ImageComboBoxEdit ShapeEdit;
        private ComboBoxEdit SizeEdit;
        private CheckEdit BoxEdit;

        public CheckSmartElementsBar()
        {
            InitializeComponent();
            ShowColorEdit = true;
            // Accepts an empty entry, up to three digits, or up to three digits then a separator
            // and at most one decimal digit, e.g. "12" or "10.5".
            SizeEdit.Properties.Mask.EditMask = @"(\d{0,3})|(\d{1,3}\R.\d?)";
            SizeEdit.Properties.Mask.MaskType = MaskType.RegEx;
            // Positions not yet typed are shown blank rather than filled with placeholder
            // characters.
            SizeEdit.Properties.Mask.ShowPlaceHolders = false;
        }

        public override void Populate()
        {
            // Updating stays set while the controls are filled so their change handlers do not
            // write back to the marks.
            Updating = true;
            if (Xml != null)
            {
                int top = 0;
                int width = 0;
                // Entries with a blank id are skipped and do not advance top, so item values and
                // image indices stay consecutive from 0.
                foreach (System.Xml.XmlElement node in Xml.SelectNodes("shapes/value"))
                {
                    string id = node.GetAttribute("id");
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        // Images are added in the same order as the items, so item index "top"
                        // picks its preview from ShapeImages at that same index.
                        ShapeImages.AddImage((Image)resources.GetObject($"Check_{id}_Image"));
                        ImageComboBoxItem item = new ImageComboBoxItem(resources.GetString($"Check_{id}"), top);
                        // The value is the running index of the listed shape, not its id;
                        // UpdateValues sets it back from (int)ShapeType, so the order of
                        // shapes/value must match CheckType.
                        item.Value = top;
                        ShapeEdit.Properties.Items.Add(item);
                        // This assignment raises EditValueChanged, but Updating is still true, so
                        // ShapeEdit_EditValueChanged leaves the marks untouched.
                        ShapeEdit.EditValue = top;
                        // Width is measured after each item becomes the edit value, so the combo
                        // ends up as wide as its widest entry.
                        if (width < ShapeEdit.CalcBestSize().Width) width = ShapeEdit.CalcBestSize().Width;
                        top++;
                    }
                }
                // If no entry had an id, width stays 0 and the combo is collapsed.
                ShapeEdit.Width = width;
            }
            PopulateSizes(SizeEdit);
            BoxEdit.Text = resources.GetString("Check_Box");
            // The checkbox is resized to fit its resource caption, which replaces the "Box"
            // caption set in InitializeComponent.
            BoxEdit.Width = BoxEdit.CalcBestSize().Width;
            Updating = false;
        }

        public override void UpdateValues()
        {
            Updating = true;
            // Controls show the last selected mark; changes in the handlers are then applied to
            // every selected mark.
            CheckSmartElement SE = SmartElements.LastOrDefault() as CheckSmartElement;
            if (SE != null)
            {
                // A mark without a shape leaves the controls showing whatever they held before.
                if (SE.Shape != null)
                {
                    BoxEdit.Checked = SE.BoxVisible;
                    // "0.#" keeps at most one decimal to match the size mask; for example, 12
                    // shows as "12" and 10.55 rounds to "10.6".
                    SizeEdit.EditValue = SE.Size.ToString("0.#");
                    // The enum is cast to int because item values are plain ints and must compare
                    // equal for the item to be selected.
                    ShapeEdit.EditValue = (int)SE.ShapeType;
                    UpdateColors(SE.Color, SE.Auto);
                    LockControls(SE.Shape, Flow.Controls);
                }
            }
            Updating = false;
        }

        private void ShapeEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                foreach (CheckSmartElement SE in this.SmartElements)
                {
                    // EditValue holds the boxed int item value, so this cast yields the CheckType
                    // at that index.
                    SE.ShapeType = (CheckType)ShapeEdit.EditValue;
                    // The auto colour is worked out again for the new shape and applied only when
                    // the mark uses auto colour and a colour comes back.
                    string acol = SE.UpdateAutoColor();
                    if (SE.Auto && !string.IsNullOrEmpty(acol)) SE.Color = acol;
                    // The mark is rebuilt after its shape and colour change, then refreshed.
                    SE.CreateCheckSmartElement();
                    SE.Update();
                }
                // The colour editor is redrawn once, after every mark has taken the new shape and
                // colour.
                RedrawColorEdit();
            }
        }

        private void SizeEdit_EditValueChanged(object sender, EventArgs e)
        {

            if (!Updating)
            {
                // An empty entry is ignored so a field cleared while typing leaves every selected
                // mark at its current size.
                if (string.IsNullOrWhiteSpace(SizeEdit.EditValue.ToString())) return;
                // The text is parsed with the current culture, so "10.5" becomes 10.5f where the
                // decimal separator is a point.
                float size = Convert.ToSingle(SizeEdit.EditValue);
                foreach (CheckSmartElement SE in this.SmartElements)
                {
                    SE.Size = size;
                }
            }
        }

        private void BoxEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (!Updating)
            {
                foreach (CheckSmartElement SE in this.SmartElements)
                {
                    SE.BoxVisible = BoxEdit.Checked;
                }
            }
        }

        /// <summary>
        /// Disposes the designer component container, if one exists, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a non-wrapping FlowLayoutPanel that fills the bar and holds the shape, box and
        /// size editors in that order. The change handlers are attached here, so any later
        /// assignment to these editors fires them unless Updating is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckSmartElementsBar));
            ShapeImages = new ImageCollection();
            Flow = new FlowLayoutPanel();
            ShapeEdit = new ImageComboBoxEdit();
            BoxEdit = new CheckEdit();
            SizeEdit = new ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).BeginInit();
            Flow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).BeginInit();
            SuspendLayout();

            ShapeImages.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("ShapeImages.ImageStream")));

            Flow.BackColor = System.Drawing.Color.Transparent;
            Flow.Controls.Add(ShapeEdit);
            Flow.Controls.Add(BoxEdit);
            Flow.Controls.Add(SizeEdit);
            Flow.Dock = DockStyle.Fill;
            Flow.Location = new System.Drawing.Point(0, 0);
            Flow.Name = "Flow";
            Flow.Padding = new Padding(4);
            Flow.Size = new System.Drawing.Size(400, 30);
            Flow.TabIndex = 1;
            Flow.WrapContents = false;

            ShapeEdit.Location = new System.Drawing.Point(5, 5);
            ShapeEdit.Margin = new Padding(1);
            ShapeEdit.Name = "ShapeEdit";
            ShapeEdit.Properties.AllowFocused = false;
            ShapeEdit.Properties.AutoComplete = false;
            ShapeEdit.Properties.Buttons.AddRange(new [] { new EditorButton(ButtonPredefines.Combo) });
            ShapeEdit.Properties.SmallImages = ShapeImages;
            ShapeEdit.Size = new System.Drawing.Size(71, 20);
            ShapeEdit.TabIndex = 9;
            ShapeEdit.EditValueChanged += new System.EventHandler(this.ShapeEdit_EditValueChanged);
            
            BoxEdit.Location = new System.Drawing.Point(78, 5);
            BoxEdit.Margin = new Padding(1);
            BoxEdit.Name = "BoxEdit";
            BoxEdit.Properties.AllowFocused = false;
            BoxEdit.Properties.Caption = "Box";
            BoxEdit.Size = new System.Drawing.Size(100, 19);
            BoxEdit.TabIndex = 11;
            BoxEdit.CheckedChanged += new System.EventHandler(BoxEdit_CheckedChanged);

            SizeEdit.Location = new System.Drawing.Point(180, 5);
            SizeEdit.Margin = new Padding(1);
            SizeEdit.Name = "SizeEdit";
            SizeEdit.Properties.AllowFocused = false;
            SizeEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            SizeEdit.Properties.Buttons.AddRange(new[] { new EditorButton(ButtonPredefines.Combo) });
            SizeEdit.Properties.EditFormat.FormatType = FormatType.Numeric;
            SizeEdit.Size = new System.Drawing.Size(53, 20);
            SizeEdit.TabIndex = 10;
            SizeEdit.EditValueChanged += new System.EventHandler(this.SizeEdit_EditValueChanged);
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(400, 30);
            Controls.Add(Flow);
            this.Name = "CheckSmartElementsBar";
            this.Controls.SetChildIndex(this.Flow, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ShapeImages)).EndInit();
            Flow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ShapeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeEdit.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
