/*
 * A small popup control that asks whether to switch to a new style or keep the old one, and where
 * to apply that choice. Initialize must be called after construction; it fills in the resource
 * texts, sizes the control to its content and builds the apply menu. A click on the button or on a
 * menu item raises StyleSelected with the chosen scope and whether the old style was kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;

namespace telteZo.Modules.SmartElements.Controls
{
    public class StyleSelector : UserControl
    {
        private DXPopupMenu ApplyMenu;
        private DXMenuItem ApplyToSelection;
        private DXMenuItem ApplyToSlide;
        private DXMenuItem ApplyToPresentation;
        private System.ComponentModel.IContainer components = null;
        private DropDownButton ApplyButton;
        private CheckEdit OldStyleCheck;
        private CheckEdit NewStyleCheck;
        private LabelControl Heading;

        public StyleSelector()
        {
            InitializeComponent();
        }

        public delegate void StyleSelectedEventHandler(object sender, StyleSelectedEventArgs e);
        public event StyleSelectedEventHandler StyleSelected;

        /// <summary>
        /// With exactly one old style its name is shown. With several, the "MultipleStyles" text is
        /// shown and the tooltip lists them all. An empty list also shows "MultipleStyles", but
        /// without a tooltip.
        /// </summary>
        public void Initialize(List<String> oldStyles, String newStyle, Boolean onlyToSelection = false)
        {
            String oldStyle = oldStyles.Count == 1 ? oldStyles[0] : resources.GetString("MultipleStyles");

            if (oldStyles.Count > 1)
            {
                this.OldStyleCheck.ToolTip = String.Join(", ", oldStyles);
            }

            this.NewStyleCheck.Text = String.Format(resources.GetString("NewStyleCheck_Text"), newStyle);
            this.OldStyleCheck.Text = String.Format(resources.GetString("OldStyleCheck_Text"), oldStyle);
            this.Heading.Text = resources.GetString("Heading_Text");
            this.ApplyButton.Text = resources.GetString("ApplyButton_Text");

            // Widths follow the localized text; the button gets 10 extra pixels beyond its best
            // size.
            this.ApplyButton.Width = this.ApplyButton.CalcBestSize().Width + 10;
            this.NewStyleCheck.Width = this.NewStyleCheck.CalcBestSize().Width;
            this.OldStyleCheck.Width = this.OldStyleCheck.CalcBestSize().Width;

            // The control is as wide as the rightmost child plus 5. For example, right edges of
            // 190, 150, 160 and 170 give a width of 195.
            this.Width = new int[] { this.Heading.Right, this.ApplyButton.Right, this.NewStyleCheck.Right, this.OldStyleCheck.Right}.Max() + 5;
            this.Height = this.ApplyButton.Bottom + 4;

            this.Location = new System.Drawing.Point(1, 1);

            this.ApplyToSelection = new DXMenuItem(resources.GetString("ApplyToSelection_Caption"));
            this.ApplyToSelection.Click += ApplyToSelection_Click;

            this.ApplyToSlide = new DXMenuItem(resources.GetString("ApplyToSlide_Caption"));
            this.ApplyToSlide.Click += ApplyToSlide_Click;

            this.ApplyToPresentation = new DXMenuItem(resources.GetString("ApplyToPresentation_Caption"));
            this.ApplyToPresentation.Click += ApplyToPresentation_Click;

            this.ApplyMenu = new DXPopupMenu();
            this.ApplyMenu.Items.Add(this.ApplyToSelection);
            // With onlyToSelection the menu holds just the selection item.
            if (!onlyToSelection)
            {
                this.ApplyMenu.Items.Add(this.ApplyToSlide);
                this.ApplyMenu.Items.Add(this.ApplyToPresentation);
            }
            else
            {
                this.ApplyButton.DropDownArrowStyle = DropDownArrowStyle.Show;
            }

            this.ApplyButton.DropDownControl = ApplyMenu;
        }

        private void ApplyToSelection_Click(object sender, EventArgs e)
        {
            this.Apply(StyleSelectorMode.Selection);
        }

        private void ApplyToSlide_Click(object sender, EventArgs e)
        {
            this.Apply(StyleSelectorMode.Slide);
        }

        private void ApplyToPresentation_Click(object sender, EventArgs e)
        {
            this.Apply(StyleSelectorMode.Presentation);
        }

        /// <summary>
        /// Both radio checks share RadioGroupIndex 1, so only one of them is checked. NewStyleCheck
        /// starts checked, which makes KeepStyle false unless the user picks the old style.
        /// </summary>
        private void Apply(StyleSelectorMode mode)
        {
            if (this.StyleSelected != null)
            {
                this.StyleSelected(this, new telteZo.Modules.SmartElements.Controls.StyleSelectedEventArgs(mode, this.OldStyleCheck.Checked));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ApplyButton = new DevExpress.XtraEditors.DropDownButton();
            this.OldStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NewStyleCheck = new DevExpress.XtraEditors.CheckEdit();
            this.Heading = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // ApplyButton
            // 
            this.ApplyButton.AllowFocus = false;
            this.ApplyButton.Location = new System.Drawing.Point(4, 57);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(135, 23);
            this.ApplyButton.TabIndex = 24;
            this.ApplyButton.Text = "Apply to Selection";
            this.ApplyButton.Click += new System.EventHandler(this.ApplyToSelection_Click);
            // 
            // OldStyleCheck
            // 
            this.OldStyleCheck.Location = new System.Drawing.Point(3, 35);
            this.OldStyleCheck.Margin = new System.Windows.Forms.Padding(0);
            this.OldStyleCheck.Name = "OldStyleCheck";
            this.OldStyleCheck.Properties.AllowFocused = false;
            this.OldStyleCheck.Properties.Caption = "Old Style (Current)";
            this.OldStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.OldStyleCheck.Properties.RadioGroupIndex = 1;
            this.OldStyleCheck.Size = new System.Drawing.Size(137, 19);
            this.OldStyleCheck.TabIndex = 22;
            this.OldStyleCheck.TabStop = false;
            // 
            // NewStyleCheck
            // 
            this.NewStyleCheck.EditValue = true;
            this.NewStyleCheck.Location = new System.Drawing.Point(3, 16);
            this.NewStyleCheck.Margin = new System.Windows.Forms.Padding(0);
            this.NewStyleCheck.Name = "NewStyleCheck";
            this.NewStyleCheck.Properties.AllowFocused = false;
            this.NewStyleCheck.Properties.Caption = "New Style";
            this.NewStyleCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.NewStyleCheck.Properties.RadioGroupIndex = 1;
            this.NewStyleCheck.Size = new System.Drawing.Size(137, 19);
            this.NewStyleCheck.TabIndex = 21;
            // 
            // Heading
            // 
            this.Heading.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.Heading.Location = new System.Drawing.Point(2, 1);
            this.Heading.Name = "Heading";
            this.Heading.Size = new System.Drawing.Size(187, 13);
            this.Heading.TabIndex = 23;
            this.Heading.Text = "Please select a Smart Elements style:";
            // 
            // StyleSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ApplyButton);
            this.Controls.Add(this.OldStyleCheck);
            this.Controls.Add(this.NewStyleCheck);
            this.Controls.Add(this.Heading);
            this.Name = "StyleSelector";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(238, 86);
            ((System.ComponentModel.ISupportInitialize)(this.OldStyleCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NewStyleCheck.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shared by all instances; localized texts are looked up by key from this resource type.
        /// </summary>
        private static global::telteZo.Resources.CustomizableResourceManager resources = new global::telteZo.Resources.CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.SmartElements.Controls.StyleSelector));
    }

    /// <summary>
    /// Carries the apply scope and, in KeepStyle, whether the old style option was selected at the
    /// moment of the click.
    /// </summary>
    public class StyleSelectedEventArgs : EventArgs
    {
        public StyleSelectorMode Mode { get; private set; }
        public Boolean KeepStyle { get; private set; }

        public StyleSelectedEventArgs(StyleSelectorMode mode, Boolean keepStyle)
        {
            this.Mode = mode;
            this.KeepStyle = keepStyle;
        }
    }
}
