/*
 * Shows a borderless dialog that offers to fetch an application update now or postpone it, copies
 * or downloads the update package into a temp folder, and then hands off to a separate updater
 * process. A private State value drives the single button. UpdateState sets the state and relabels
 * the controls, and Button_Click picks its action from the current state. HTTP links go through an
 * asynchronous web client and UNC paths through a background thread with a copy callback. Their
 * progress handlers marshal back to the UI thread, poll for Cancelled, and move the dialog to
 * Complete or Error.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;

namespace telteZo.Forms
{
    public class Update : XtraForm
    {
        /// <summary>
        /// Transitions run Initial to Downloading, then to one of Error, Cancelled or Complete.
        /// Cancelled is only set from the button while Downloading, and the transfer callbacks poll
        /// for it.
        /// </summary>
        private enum State
        {
            Initial,
            Downloading,
            Error,
            Cancelled,
            Complete
        }

        private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof (Resources.Forms.Update));
        /// <summary>
        /// link is the update source; target is the local file it lands in, built from
        /// UpdateManager.TempFolder plus the file name of link, with no separator added in between.
        /// </summary>
        private string link;
        private string target;

        /// <summary>
        /// Written only through UpdateState on the UI thread, but read from web client events and
        /// from the copy thread's callback.
        /// </summary>
        private State state;

        private IContainer components;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton Button;
        public LabelControl Welcome;
        private LabelControl Info;
        public telteZo.Controls.ComboBoxAutoWidth Reminder;
        private ProgressBarControl Progress;
        private CheckEdit ClosePowerPoint;
        private CheckEdit ContinueWorking;

        /// <summary>
        /// UpdateState(Initial) runs before the texts are set and supplies the button and info
        /// texts itself.
        /// </summary>
        public Update(string link)
        {
            InitializeComponent();
            this.link = link;
            target = UpdateManager.TempFolder + Path.GetFileName(link);
            UpdateState(State.Initial);

            Text = resources.GetString("Form_Text");
            DialogResult = DialogResult.None;
            Welcome.Text = resources.GetString("Welcome_Text");
            ClosePowerPoint.Text = resources.GetString("ClosePowerPoint_Text");
            ContinueWorking.Text = resources.GetString("ContinueWorking_Text");

            // Populate combo box
            Reminder.Properties.Items.Add(resources.GetString("Reminder_DownloadNow"));
            // The "download now" entry is always added first, so index 0, selected below, means
            // download. The postpone entries appear only when their setting is enabled, defaulting
            // to enabled.
            if (Settings.Read("autoUpdateReminderTomorrow", true)) {
                Reminder.Properties.Items.Add(resources.GetString("Reminder_Tomorrow"));
            }
            if (Settings.Read("autoUpdateReminderOneWeek", true)) {
                Reminder.Properties.Items.Add(resources.GetString("Reminder_OneWeek"));
            }
            if (Settings.Read("autoUpdateReminderThreeMonths", true)) {
                Reminder.Properties.Items.Add(resources.GetString("Reminder_ThreeMonths"));
            }
            Reminder.SelectedIndex = 0;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            switch (state) {
                case State.Initial:
                    switch (Reminder.SelectedIndex) {
                        case 0:
                            // Stores today as a whole OLE Automation day number; the int cast
                            // drops the time of day, so noon on any day maps to that day's
                            // integer.
                            Settings.Write("lastAutoUpdate", (int)DateTime.Now.ToOADate());
                            UpdateState(State.Downloading);
                            DownloadUpdate();
                            break;
                        case 1:
                            // Postpone until tomorrow
                            Settings.Write("lastAutoUpdate", (int)DateTime.Now.ToOADate());
                            Close();
                            break;
                        case 2:
                            // Postpone for 7 days
                            Settings.Write("lastAutoUpdate", (int)DateTime.Now.AddDays(7).ToOADate());
                            Close();
                            break;
                        case 3:
                            // Postpone for 90 days
                            Settings.Write("lastAutoUpdate", (int)DateTime.Now.AddDays(90).ToOADate());
                            Close();
                            break;
                    }
                    break;
                // Only flags the cancellation. The transfer stops at its next progress callback,
                // which checks this state.
                case State.Downloading:
                    UpdateState(State.Cancelled);
                    break;
                case State.Error:
                case State.Cancelled:
                    Close();
                    break;
                // The target path is written to the updater's settings file before UpdatePending
                // is set and the updater is started. If writing fails, the updater is not started
                // and only a warning is reported, but the dialog closes anyway.
                case State.Complete:
                    // Store the target folder in the settings file of the updater application (multi user-safe)
                    try {
                        using (var w = File.CreateText(UpdateManager.SettingsPath)) {
                            w.Write(target);
                        }
                        UpdateManager.UpdatePending = true;
                        StartUpdate();
                    } catch (Exception ex) {
                        UiHelpers.ReportError(ex, EventLogEntryType.Warning);
                    }
                    Close();

                    // ClosePowerPoint and ContinueWorking are radio buttons in one group. Only the
                    // first triggers the host's FileExit command, and a failure falls back to
                    // asking the user to close it manually.
                    if (ClosePowerPoint.Checked) {
                        var commandBars = PowerPointHelpers.PptApp.CommandBars;
                        try {
                            commandBars.ExecuteMso("FileExit");
                        } catch (Exception ex) {
                            UiHelpers.LogError(ex);
                            UiHelpers.ShowInformation(resources.GetString("Button_ClosePowerPointManually"), FormLocation.NearCursor, false);
                        }
                        // Releases the runtime callable wrapper for the CommandBars COM object
                        // obtained above, whether or not FileExit succeeded.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(commandBars);
                    }
                    break;
            }
        }

        /// <summary>
        /// Safe to call from worker threads: it re-enters itself synchronously on the UI thread
        /// through Invoke before touching state or controls.
        /// </summary>
        private void UpdateState(State state)
        {
            if (InvokeRequired) {
                Invoke(new Action<State>(UpdateState), new object[]
                { state });
            } else {
                this.state = state;
                switch (state) {
                    case State.Initial:
                        Button.Text = resources.GetString("Button_Text_OK");
                        Info.Text = resources.GetString("Info_Text_Initial");
                        break;
                    case State.Downloading:
                        // Reminder and Progress share the same position, so one replaces the
                        // other.
                        Reminder.Visible = false;
                        Progress.Visible = true;
                        Button.Text = resources.GetString("Button_Text_Cancel");
                        Info.Text = resources.GetString("Info_Text_Downloading");
                        break;
                    case State.Error:
                        Progress.Visible = false;
                        Button.Text = resources.GetString("Button_Text_OK");
                        Info.Text = resources.GetString("Info_Text_Error");
                        break;
                    case State.Cancelled:
                        Progress.Visible = false;
                        Button.Text = resources.GetString("Button_Text_OK");
                        Info.Text = resources.GetString("Info_Text_Cancelled");
                        break;
                    case State.Complete:
                        // The two radio buttons also occupy the area where Progress was, which is
                        // hidden here.
                        ContinueWorking.Visible = true;
                        ClosePowerPoint.Visible = true;
                        Progress.Visible = false;
                        Button.Text = resources.GetString("Button_Text_OK");
                        Info.Text = resources.GetString("Info_Text_Complete");
                        break;
                }
                // Resizes the button to fit its new text, e.g. "OK" versus "Cancel".
                SuspendLayout();
                Button.Size = Button.CalcBestSize();
                ResumeLayout();
            }
        }

        /// <summary>
        /// Chooses the transport by the link prefix. "http" (which also matches "https") uses the
        /// web client, a leading double backslash means a UNC path copied on a thread, and anything
        /// else goes to Error. The outer catch covers directory creation and failures while
        /// starting a transfer, and removes any partial target.
        /// </summary>
        public void DownloadUpdate()
        {
            try {
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (link.StartsWith("http", StringComparison.Ordinal)) {
                    // Download the update via HTTP
                    using (var wc = new TimeoutWebClient()) {
                        wc.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                        wc.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                        // Returns at once; completion and progress arrive later through the two
                        // handlers attached above.
                        wc.DownloadFileAsync(new Uri(link), target);
                    }
                } else if (link.StartsWith("\\\\", StringComparison.Ordinal)) {
                    // Copy from the network path
                    // Start the copy action in a background thread to prevent the UI from freezing
                    new Thread(new ThreadStart(() => {
                        // A new thread has its own UI culture, so the helpers are applied before
                        // any work runs on it.
                        UiHelpers.SetLookAndFeel();
                        UiHelpers.SetThreadUICulture();

                        try {
                            // Blocks this thread until the copy ends, calling
                            // CopyFileProgressChanged as bytes are transferred.
                            FileCopyHelpers.CopyFile(new FileInfo(link), new FileInfo(target), CopyFileOptions.None, CopyFileProgressChanged);
                            // The CopyFileProgressChanged method will detect when we are done and set the state to Complete
                        } catch (Exception ex) {
                            UiHelpers.LogError(ex);
                            UpdateState(State.Error);
                            if (File.Exists(target)) {
                                File.Delete(target);
                            }
                        }
                    })).Start();
                } else {
                    // For example, a local drive path such as one starting with a drive letter
                    // lands here.
                    UiHelpers.LogError("Invalid update link format: " + link);
                    UpdateState(State.Error);
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
                UpdateState(State.Error);
                if (File.Exists(target)) {
                    File.Delete(target);
                }
            }
        }

        /// <summary>
        /// A cancelled download does not switch to Error, because the state is already Cancelled.
        /// The partial file is removed on either cancellation or error, and a failed delete is only
        /// logged.
        /// </summary>
        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Report any error
            if (!e.Cancelled && (e.Error != null)) {
                UiHelpers.LogError(e.Error);
                UpdateState(State.Error);
            }

            // Remove file if there was an error or the user cancelled the download
            if (e.Cancelled || e.Error != null) {
                if (File.Exists(target)) {
                    try {
                        File.Delete(target);
                    } catch (Exception ex) {
                        UiHelpers.LogError(ex);
                    }
                }
            }

            // Display success dialog
            if (!e.Cancelled && e.Error == null) {
                UpdateState(State.Complete);
            }
        }

        /// <summary>
        /// Cancelling through CancelAsync makes the completion handler run with Cancelled set, and
        /// that handler does the cleanup.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SetProgress(e.ProgressPercentage);

            // Cancel download if the user closed the dialog
            if (state == State.Cancelled) {
                TimeoutWebClient wc = sender as TimeoutWebClient;
                if (wc != null) {
                    wc.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Multiplying before dividing keeps whole-percent precision in long arithmetic: 2,500,000
        /// of 10,000,000 bytes gives 250,000,000 / 10,000,000 = 25.
        /// </summary>
        private CopyFileCallbackAction CopyFileProgressChanged(FileInfo source, FileInfo destination, object status, long totalFileSize, long totalBytesTransferred)
        {
            SetProgress((int)((totalBytesTransferred * 100) / totalFileSize));

            // Cancel download if the user closed the dialog
            if (state == State.Cancelled && totalBytesTransferred < totalFileSize) {
                return CopyFileCallbackAction.Cancel;
            }

            // Display success dialog if the file is completely copied
            if (totalBytesTransferred == totalFileSize) {
                UpdateState(State.Complete);
            }

            return CopyFileCallbackAction.Continue;
        }

        /// <summary>
        /// Called from both the web client events and the copy thread; it re-invokes itself on the
        /// control's thread when needed.
        /// </summary>
        private void SetProgress(int percent)
        {
            if (Progress.InvokeRequired) {
                Progress.Invoke(new Action<int>(SetProgress), new object[]
                { percent });
            } else {
                Progress.Position = percent;
            }
        }

        private void StartUpdate()
        {
            // Launches the updater without a console window only when no process with that name is
            // running. On failure, it shows an error, and if auto update is enabled it disables
            // the setting and adds a note saying so to the message.
            try {
                // Prevent multiple updater instances, e.g. when the add-in is running for different users
                if (Process.GetProcessesByName("zallaLor").Length == 0) {
                    // Start the patcher application in a new process
                    Process.Start(new ProcessStartInfo(UpdateManager.UpdaterPath) { CreateNoWindow = true, UseShellExecute = false }); // Hide command prompt window
                }
            } catch (Exception ex) {
                UiHelpers.LogError(ex);
                var msg = resources.GetString("StartUpdate_Error");
                if (Settings.Read("autoUpdate", true)) {
                    msg += Environment.NewLine + resources.GetString("StartUpdate_Disabled");
                    Settings.Write("autoUpdate", false);
                }
                UiHelpers.ShowError(msg, FormLocation.NearCursor);
            }
        }

        /// <summary>
        /// Disposes designer-created components before the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reminder, Progress and ClosePowerPoint sit at the same vertical position, and
        /// UpdateState toggles which one is visible. With no control box or border, the single
        /// button, also set as AcceptButton for Enter, is the only built-in way to close the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.Welcome = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Button = new DevExpress.XtraEditors.SimpleButton();
            this.Info = new DevExpress.XtraEditors.LabelControl();
            this.Progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.ClosePowerPoint = new DevExpress.XtraEditors.CheckEdit();
            this.ContinueWorking = new DevExpress.XtraEditors.CheckEdit();
            this.Reminder = new telteZo.Controls.ComboBoxAutoWidth();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClosePowerPoint.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContinueWorking.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Reminder.Properties)).BeginInit();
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
            this.Welcome.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.Welcome.Location = new System.Drawing.Point(61, 19);
            this.Welcome.Margin = new System.Windows.Forms.Padding(10, 10, 0, 2);
            this.Welcome.Name = "Welcome";
            this.Welcome.Size = new System.Drawing.Size(304, 32);
            this.Welcome.TabIndex = 17;
            this.Welcome.Text = "Fabrikam Update";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.Button);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(20, 224);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(345, 23);
            this.ButtonPanel.TabIndex = 7;
            // 
            // Button
            // 
            this.Button.Location = new System.Drawing.Point(289, 0);
            this.Button.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Button.Name = "Button";
            this.Button.Size = new System.Drawing.Size(56, 23);
            this.Button.TabIndex = 9;
            this.Button.Text = "&OK";
            this.Button.Click += new System.EventHandler(this.Button_Click);
            // 
            // Info
            // 
            this.Info.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info.Appearance.Options.UseFont = true;
            this.Info.Appearance.Options.UseTextOptions = true;
            this.Info.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.Info.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.Info.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.Info.Location = new System.Drawing.Point(20, 62);
            this.Info.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Info.Name = "Info";
            this.Info.Size = new System.Drawing.Size(345, 112);
            this.Info.TabIndex = 33;
            // 
            // Progress
            // 
            this.Progress.Location = new System.Drawing.Point(20, 174);
            this.Progress.Name = "Progress";
            this.Progress.Properties.EndColor = System.Drawing.Color.Empty;
            this.Progress.Properties.StartColor = System.Drawing.Color.Empty;
            this.Progress.ShowProgressInTaskBar = true;
            this.Progress.Size = new System.Drawing.Size(345, 18);
            this.Progress.TabIndex = 56;
            this.Progress.Visible = false;
            // 
            // ClosePowerPoint
            // 
            this.ClosePowerPoint.EditValue = true;
            this.ClosePowerPoint.Location = new System.Drawing.Point(18, 174);
            this.ClosePowerPoint.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ClosePowerPoint.Name = "ClosePowerPoint";
            this.ClosePowerPoint.Properties.Caption = "Close PowerPoint and install the update now (recommended)";
            this.ClosePowerPoint.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClosePowerPoint.Properties.RadioGroupIndex = 0;
            this.ClosePowerPoint.Size = new System.Drawing.Size(347, 19);
            this.ClosePowerPoint.TabIndex = 57;
            this.ClosePowerPoint.Visible = false;
            // 
            // ContinueWorking
            // 
            this.ContinueWorking.Location = new System.Drawing.Point(18, 193);
            this.ContinueWorking.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ContinueWorking.Name = "ContinueWorking";
            this.ContinueWorking.Properties.Caption = "Continue working and install the update on closing PowerPoint";
            this.ContinueWorking.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ContinueWorking.Properties.RadioGroupIndex = 0;
            this.ContinueWorking.Size = new System.Drawing.Size(347, 19);
            this.ContinueWorking.TabIndex = 58;
            this.ContinueWorking.TabStop = false;
            this.ContinueWorking.Visible = false;
            // 
            // Reminder
            // 
            this.Reminder.Location = new System.Drawing.Point(20, 174);
            this.Reminder.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Reminder.Name = "Reminder";
            this.Reminder.Properties.AllowFocused = false;
            this.Reminder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.Reminder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.Reminder.Size = new System.Drawing.Size(345, 20);
            this.Reminder.TabIndex = 55;
            // 
            // Update
            // 
            this.AcceptButton = this.Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackgroundImageLayoutStore = System.Windows.Forms.ImageLayout.Stretch;
            this.BackgroundImageStore = telteZo.Resources.Forms.Activation.Background_SmallLogo;
            this.ClientSize = new System.Drawing.Size(424, 259);
            this.ControlBox = false;
            this.Controls.Add(this.ContinueWorking);
            this.Controls.Add(this.ClosePowerPoint);
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.Reminder);
            this.Controls.Add(this.Info);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Welcome);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = telteZo.Properties.Resources.Logo;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Update";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClosePowerPoint.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContinueWorking.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Reminder.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
