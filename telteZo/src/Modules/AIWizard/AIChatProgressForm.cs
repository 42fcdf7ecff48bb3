/*
 * Shows a fixed-size DevExpress wait dialog while AI text is generated. InitializeComponent builds
 * the controls with English defaults, then the constructor replaces the logo and every visible
 * text with resource strings. SetCaption and SetDescription let the wait-form host update the
 * progress panel while the dialog is open. On a confirmed Cancel, the click handler signals the
 * shared static token source.
 */
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.AIWizard;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace telteZo.Modules.AIWizard
{
    /// <summary>
    /// Wait form shown while AI text is generated. Its Cancel button cancels the shared static
    /// token source.
    /// </summary>
    public class AIChatProgressForm : DevExpress.XtraWaitForm.WaitForm
    {
        /// <summary>
        /// Shared by all instances. It must be assigned before the user can press Cancel, because
        /// the click handler uses it without a null check.
        /// </summary>
        public static CancellationTokenSource CancellationTokenSource;

        /// <summary>
        /// One static manager serves all instances and reads from the resource class of the same
        /// name under Resources.Modules.AIWizard, not from this form's type.
        /// </summary>
        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.AIWizard.AIChatProgressForm));

        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton CloseButton;
        private DevExpress.XtraEditors.LabelControl DisclaimerLabel;
        private PictureBox Logo;
        private DevExpress.XtraWaitForm.ProgressPanel ChatInProgressPanel;

        public AIChatProgressForm()
        {
            InitializeComponent();

            // Reading Handle creates the window handle if it does not exist yet.
            Logo.Image = UiHelpers.GetLogo(Handle, false);


            // These resource strings overwrite the designer defaults set in InitializeComponent,
            // so they must stay after that call or the English defaults would show.
            ChatInProgressPanel.Caption = resources.GetString("ChatInProgress_Text");
            ChatInProgressPanel.Description = resources.GetString("ChatInProgressDescription_Text");
            
            CloseButton.Text = resources.GetString("CloseButton_Text");
            CloseButton.ToolTip = resources.GetString("CloseButton_ToolTip");
            CloseButton.ToolTipTitle = resources.GetString("CloseButton_ToolTipTitle");

            DisclaimerLabel.Text = resources.GetString("DisclaimerLabel_Text");

            this.Text = resources.GetString("AIChatProgressForm_Text");
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Cancels only after the user confirms. The form does not close itself here.
            if (UiHelpers.ShowMessageBox(resources.GetString("ConfirmCancelChatMessage"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, FormLocation.NearCursor, false) == DialogResult.OK)
                CancellationTokenSource.Cancel();

        }
        /// <summary>
        /// Both overrides send wait-form updates to the progress panel, which is the only control
        /// that shows caption and description.
        /// </summary>
        public override void SetCaption(string caption)
        {
            ChatInProgressPanel.Caption = caption;
        }

        public override void SetDescription(string description)
        {
            ChatInProgressPanel.Description = description;
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null here and only the base
        /// disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The equal 530×125 minimum and maximum sizes fix the dialog's size. ShowOnTopMode keeps
        /// it above its parent, and the manual start position leaves placement to whoever shows it.
        /// </summary>
        private void InitializeComponent()
        {
            DisclaimerLabel = new DevExpress.XtraEditors.LabelControl();
            CloseButton = new DevExpress.XtraEditors.SimpleButton();
            Logo = new PictureBox();
            ChatInProgressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            ((ISupportInitialize)Logo).BeginInit();
            this.SuspendLayout();

            // DisclaimerLabel
            DisclaimerLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            DisclaimerLabel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            DisclaimerLabel.Appearance.Options.UseForeColor = true;
            DisclaimerLabel.Appearance.Options.UseTextOptions = true;
            DisclaimerLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            DisclaimerLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            DisclaimerLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            DisclaimerLabel.Location = new System.Drawing.Point(13, 72);
            DisclaimerLabel.Name = "DisclaimerLabel";
            DisclaimerLabel.Size = new System.Drawing.Size(422, 38);
            DisclaimerLabel.TabIndex = 0;
            DisclaimerLabel.Text = "Contents generated or edited by AI may be incorrect.\r\nPlease check the results carefully.";

            // CloseButton
            CloseButton.Anchor = AnchorStyles.None;
            CloseButton.Location = new System.Drawing.Point(441, 92);
            CloseButton.Name = "CloseButton";
            CloseButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            CloseButton.Size = new System.Drawing.Size(79, 20);
            CloseButton.TabIndex = 14;
            CloseButton.Text = "Cancel";
            CloseButton.ToolTipTitle = "Translate";
            CloseButton.Click += new EventHandler(CloseButton_Click);

            // Logo
            Logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Logo.Image = Properties.Resources.Logo32;
            Logo.Location = new System.Drawing.Point(488, 10);
            Logo.Margin = new Padding(0);
            Logo.Name = "Logo";
            Logo.Size = new System.Drawing.Size(32, 32);
            Logo.SizeMode = PictureBoxSizeMode.StretchImage;
            Logo.TabIndex = 110;
            Logo.TabStop = false;

            // ChatInProgressPanel
            ChatInProgressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            ChatInProgressPanel.Appearance.ForeColor = System.Drawing.Color.FromArgb(192, 42, 38);
            ChatInProgressPanel.Appearance.Options.UseBackColor = true;
            ChatInProgressPanel.Appearance.Options.UseForeColor = true;
            ChatInProgressPanel.BarAnimationElementThickness = 2;
            ChatInProgressPanel.Caption = "Generation in progress";
            ChatInProgressPanel.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            ChatInProgressPanel.Description = "The prompt is being processed ...";
            ChatInProgressPanel.Location = new System.Drawing.Point(13, 13);
            ChatInProgressPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            ChatInProgressPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            ChatInProgressPanel.Name = "ChatInProgressPanel";
            ChatInProgressPanel.Size = new System.Drawing.Size(422, 53);
            ChatInProgressPanel.TabIndex = 16;
            ChatInProgressPanel.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Line;

            // AIChatProgressForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(530, 125);
            this.Controls.Add(DisclaimerLabel);
            this.Controls.Add(CloseButton);
            this.Controls.Add(Logo);
            this.Controls.Add(ChatInProgressPanel);
            this.Icon = Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(530, 125);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(530, 125);
            this.Name = "AIChatProgressForm";
            this.Padding = new Padding(10);
            this.ShowOnTopMode = DevExpress.XtraWaitForm.ShowFormOnTopMode.AboveParent;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "AI Translation Progress";
            ((ISupportInitialize)Logo).EndInit();
            this.ResumeLayout(false);
        }
    }
}
