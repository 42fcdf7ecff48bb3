/*
 * Shows a borderless modal dialog that starts a sync over a named pipe and displays the replies.
 * The constructor fills the texts from resources and picks the admin-mode variants where they
 * exist. On Shown the form subscribes to the pipe client's message, error and disconnect events
 * and pushes the start command; on FormClosed it unsubscribes. Pipe callbacks are marshalled onto
 * the UI thread before they touch any control. A "Success" reply sets the OK result that the
 * caller reads after ShowDialog returns, while every other reply leaves the dialog open with a
 * status text until the user closes it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using NamedPipeWrapper;

namespace telteZo.Sync
{
    public class SyncForm : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Sync.SyncForm));

        private NamedPipeClient<string, string> client;
        /// <summary>
        /// Set once in the constructor; it selects both the resource texts and which start command
        /// SyncForm_Shown sends.
        /// </summary>
        private bool adminMode;

        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        public LabelControl Welcome;
        private LabelControl Info;
        private MarqueeProgressBarControl Progress;
        private LabelControl ProgressInfo;

        public SyncForm(NamedPipeClient<string, string> client, bool adminMode)
        {
            this.client = client;
            this.adminMode = adminMode;

            InitializeComponent();

            Text = resources.GetString("Form_Text");
            CloseButton.Text = adminMode ? resources.GetString("CloseButton_Text_AdminMode") : resources.GetString("CloseButton_Text");
            Welcome.Text = resources.GetString("Welcome_Text");
            Info.Text = adminMode ? resources.GetString("Info_Text_AdminMode") : resources.GetString("Info_Text");
            // Sized after the text is set so the button fits whichever caption was chosen; the
            // RightToLeft panel keeps it against the right edge.
            CloseButton.Size = CloseButton.CalcBestSize();
        }

        /// <summary>
        /// The pipe client calls this off the UI thread; Invoke re-enters the method on the UI
        /// thread, where the marquee stops and a disconnect message replaces the status.
        /// </summary>
        private void Client_Disconnected(NamedPipeConnection<string, string> connection)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<NamedPipeConnection<string, string>>(Client_Disconnected), new object[] { connection });
            }
            else
            {
                Progress.Visible = false;
                ProgressInfo.Text = resources.GetString("ProgressInfo_Text_Disconnected");
            }
        }

        private void Client_Error(Exception exception)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<Exception>(Client_Error), new object[] { exception });
            }
            else
            {
                UiHelpers.LogError(exception);
                Progress.Visible = false;
                ProgressInfo.Text = resources.GetString("ProgressInfo_Text_ClientError");
            }
        }

        private void Client_ServerMessage(NamedPipeConnection<string, string> connection, string message)
        {
            // Replies that arrive before the window handle exists or after disposal are dropped,
            // because Invoke needs a live handle.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new Action<NamedPipeConnection<string, string>, string>(Client_ServerMessage), new object[] { connection, message });
            }
            else
            {
                // Replies have the form type=value and are split at the first '=' only, so
                // "Progress=step a=b" gives type "Progress" and value "step a=b"; a reply with no
                // '=' gets an empty value.
                string[] parts = message.Split(new[] { '=' }, 2);
                string type = parts[0];
                string value = parts.Length > 1 ? parts[1] : "";

                switch (type)
                {
                    // Busy, Cancelled and Error stop the marquee because no further progress
                    // follows; the form stays open for the user to close.
                    case "Busy":
                        Progress.Visible = false;
                        ProgressInfo.Text = resources.GetString("ProgressInfo_Text_Busy");
                        break;
                    case "Cancelled":
                        Progress.Visible = false;
                        ProgressInfo.Text = resources.GetString("ProgressInfo_Text_Cancelled");
                        break;
                    case "Error":
                        Progress.Visible = false;
                        // The server's own text is shown as is, not a resource string.
                        ProgressInfo.Text = value;
                        break;
                    case "Success":
                        // OK is the only result that ShowSyncForm in SyncManager counts as
                        // success.
                        DialogResult = DialogResult.OK;
                        Hide();
                        break;
                    // Progress keeps the marquee running and only swaps the status text; unknown
                    // types fall to the default case and are ignored.
                    case "Progress":
                        ProgressInfo.Text = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Closing the dialog through its result (not OK, so the caller treats this as no
        /// success) raises FormClosed, which unsubscribes from the pipe client; hiding does not.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handlers are attached before the start command is pushed, so no early reply is missed;
        /// removing them in SyncForm_FormClosed stops the client from calling into this form after
        /// it closes.
        /// </summary>
        private void SyncForm_Shown(object sender, EventArgs e)
        {
            client.ServerMessage += Client_ServerMessage;
            client.Error += Client_Error;
            client.Disconnected += Client_Disconnected;

            if (adminMode)
            {
                client.PushMessage("StartSyncAdminMode");
            }
            else
            {
                client.PushMessage("StartSync");
            }
        }

        private void SyncForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            client.ServerMessage -= Client_ServerMessage;
            client.Error -= Client_Error;
            client.Disconnected -= Client_Disconnected;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Welcome, Info and Close texts set here are replaced by resource
        /// strings in the constructor. With no border and no control box, the Close button is the
        /// visible way to dismiss the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResources = new System.ComponentModel.ComponentResourceManager(typeof(SyncForm));
            this.Welcome = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.Info = new DevExpress.XtraEditors.LabelControl();
            this.Progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.ProgressInfo = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // Welcome
            // 
            this.Welcome.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Welcome.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.Welcome.Appearance.Options.UseBackColor = true;
            this.Welcome.Appearance.Options.UseFont = true;
            this.Welcome.Appearance.Options.UseTextOptions = true;
            this.Welcome.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.Welcome.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Welcome.Location = new System.Drawing.Point(61, 19);
            this.Welcome.Margin = new System.Windows.Forms.Padding(10, 10, 0, 2);
            this.Welcome.Name = "Welcome";
            this.Welcome.Size = new System.Drawing.Size(304, 32);
            this.Welcome.TabIndex = 17;
            this.Welcome.Text = "Contoso Replicator";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(20, 224);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(345, 23);
            this.ButtonPanel.TabIndex = 7;
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(289, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 23);
            this.CloseButton.TabIndex = 9;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // Info
            // 
            this.Info.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info.Appearance.Options.UseFont = true;
            this.Info.Appearance.Options.UseTextOptions = true;
            this.Info.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.Info.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.Info.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.Info.Location = new System.Drawing.Point(20, 62);
            this.Info.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Info.Name = "Info";
            this.Info.Size = new System.Drawing.Size(345, 100);
            this.Info.TabIndex = 33;
            this.Info.Text = componentResources.GetString("Info.Text");
            // 
            // Progress
            // 
            this.Progress.EditValue = 0;
            this.Progress.Location = new System.Drawing.Point(20, 190);
            this.Progress.Name = "Progress";
            this.Progress.Properties.EndColor = System.Drawing.Color.Empty;
            this.Progress.Properties.MarqueeAnimationSpeed = 50;
            this.Progress.Properties.ProgressAnimationMode = DevExpress.Utils.Drawing.ProgressAnimationMode.Cycle;
            this.Progress.Properties.StartColor = System.Drawing.Color.Empty;
            this.Progress.Size = new System.Drawing.Size(345, 18);
            this.Progress.TabIndex = 56;
            // 
            // ProgressInfo
            // 
            this.ProgressInfo.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressInfo.Appearance.Options.UseFont = true;
            this.ProgressInfo.Appearance.Options.UseTextOptions = true;
            this.ProgressInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.ProgressInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ProgressInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.ProgressInfo.Location = new System.Drawing.Point(20, 174);
            this.ProgressInfo.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.ProgressInfo.Name = "ProgressInfo";
            this.ProgressInfo.Size = new System.Drawing.Size(345, 39);
            this.ProgressInfo.TabIndex = 57;
            // 
            // SyncForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = telteZo.Resources.Forms.Activation.Background_SmallLogo;
            this.ClientSize = new System.Drawing.Size(424, 259);
            this.ControlBox = false;
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.Info);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Welcome);
            this.Controls.Add(this.ProgressInfo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SyncForm_FormClosed);
            this.Shown += new System.EventHandler(this.SyncForm_Shown);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private enum State { Initial, Sync, Error, Complete };
    }
}
