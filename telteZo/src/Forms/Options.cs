/*
 * Shows a tabbed settings dialog that loads stored user settings into controls and writes the
 * editable ones back when OK is clicked. The constructor localizes captions and decides which tabs
 * are visible, based on settings, loaded modules and the sync setup. Populate runs from the Shown
 * event. It fills in the values and disables controls for keys that are set by policy.
 * OkButton_Click then writes only the enabled controls, so it depends on Populate having run
 * first. In sync-only mode the dialog shows just the Sync tab, and OK starts a sync instead of
 * saving. UpdateSyncAdminMode keeps the admin-mode button, countdown label and timer in step with
 * SyncManager; the constructor, the admin button and each timer tick all call it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using talraNex.Exceptions;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Sync;
using Alphaleonis.Win32.Filesystem;

namespace telteZo.Forms
{
    /// <summary>
    /// Options dialog. It reads and writes user settings and can trigger a sync or toggle sync
    /// admin mode.
    /// </summary>
    public class Options : XtraForm
    {
        /// <summary>
        /// Shared by all instances. Each GetString key used in the constructor and in
        /// UpdateSyncAdminMode must match a resource name exactly. The captions assigned in
        /// InitializeComponent are only defaults until these calls replace them.
        /// </summary>
        private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Forms.Options));
        /// <summary>
        /// Sync mode as read from SyncSettings: 1 selects SharePoint and 2 selects network drive.
        /// Other values leave both radios unchecked.
        /// </summary>
        private int sync;
        /// <summary>
        /// Filled by Populate from SyncSettings and displayed in SyncAddressEdit. The designer
        /// disables that editor and both sync radios, and OkButton_Click writes no sync setting, so
        /// the Sync tab only displays the mode and address.
        /// </summary>
        private string syncAddress;
        /// <summary>
        /// Set once in the constructor. It decides the OK caption, whether Sync Now is visible,
        /// which tabs are shown, and whether OkButton_Click saves or syncs.
        /// </summary>
        private bool syncOnly;
        /// <summary>
        /// InitializeComponent creates SyncAdminTimer inside this container, and Dispose releases
        /// the container and the timer together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTab.XtraTabPage SyncTab;
        private DevExpress.XtraTab.XtraTabPage GeneralTab;
        private FlowLayoutPanel ButtonPanel;
        private SimpleButton CloseButton;
        private SimpleButton OkButton;
        private PictureBox Logo;
        private FlowLayoutPanel GeneralPanel;
        private CheckEdit NoExpirationReminderCheck;
        private FlowLayoutPanel SyncPanel;
        private DevExpress.XtraEditors.LabelControl SyncMethodLabel;
        private CheckEdit SharePointSyncRadio;
        private CheckEdit NetworkSyncRadio;
        private DevExpress.XtraEditors.LabelControl SyncAddressLabel;
        private DevExpress.XtraEditors.TextEdit SyncAddressEdit;
        private DevExpress.XtraEditors.LabelControl NotificationsLabel;
        private SimpleButton SyncNowButton;
        private CheckEdit TaskPaneAutoShowCheck;
        private DevExpress.XtraEditors.LabelControl TaskPaneLabel;
        private DevExpress.XtraEditors.ComboBoxEdit TaskPanePostionEdit;
        private TableLayoutPanel TaskPanePanel;
        private DevExpress.XtraEditors.LabelControl TaskPanePostionLabel;
        private DevExpress.XtraEditors.LabelControl SmartElementsLabel;
        private CheckEdit SmartElementsDeactivateForShapesCheck;
        private DevExpress.XtraEditors.LabelControl UnitLabel;
        private DevExpress.XtraEditors.ComboBoxEdit UnitEdit;
        private DevExpress.XtraTab.XtraTabControl Tabs;
        private DevExpress.XtraTab.XtraTabPage AdvancedTab;
        private FlowLayoutPanel AdvancedPanel;
        private DevExpress.XtraEditors.LabelControl ClipboardLabel;
        private CheckEdit ClipboardRestoreAllRadio;
        private CheckEdit ClipboardRestoreTextRadio;
        private CheckEdit ClipboardRestoreNoneRadio;
        private DevExpress.XtraEditors.LabelControl ClipboardHint;
        private FlowLayoutPanel SyncButtonPanel;
        private SimpleButton SyncAdminButton;
        private DevExpress.XtraEditors.LabelControl TimeoutLabel;
        /// <summary>
        /// InitializeComponent sets no Interval, so the timer ticks at the Windows Forms default of
        /// 100 ms and refreshes the countdown several times a second. Only UpdateSyncAdminMode
        /// starts or stops it.
        /// </summary>
        private Timer SyncAdminTimer;
        private DevExpress.XtraEditors.LabelControl InsertAsPicturesLabel;
        private CheckEdit InsertAsPicturesPngRadio;
        private CheckEdit InsertAsPicturesJpegRadio;
        private FlowLayoutPanel InsertAsPicturesWidthPanel;
        private DevExpress.XtraEditors.LabelControl InsertAsPicturesWidthLabel;
        private DevExpress.XtraEditors.ComboBoxEdit InsertAsPicturesWidthEdit;
        private FlowLayoutPanel InsertAsPicturesPanel;
        private DevExpress.XtraEditors.LabelControl InsertAsPicturesPxLabel;
        private CheckEdit NoHiddenShapesWarningCheck;
        private DevExpress.XtraEditors.LabelControl DeactivateSmartToolbarsLabel;
        private CheckEdit SmartElementsDeactivateForTablesCheck;
        private CheckEdit DeactivateSmartZoomsCheck;

        public Options(bool syncOnly = false)
        {
            // This call must come first. It creates every control field used below, and touching a
            // control before it throws NullReferenceException.
            this.InitializeComponent();

            // Stored before the OK caption and the tab loop below read it.
            this.syncOnly = syncOnly;

            // Replaces the designer caption with the localized one. Every control caption below
            // follows the same pattern.
            this.Text = resources.GetString("Form_Text");

            GeneralTab.Text = resources.GetString("GeneralTab_Text");
            TaskPaneLabel.Text = resources.GetString("TaskPaneLabel_Text");
            TaskPanePostionLabel.Text = resources.GetString("TaskPanePositionLabel_Text");
            TaskPaneAutoShowCheck.Text = resources.GetString("TaskPaneAutoShowCheck_Text");
            SmartElementsLabel.Text = resources.GetString("SmartElementsLabel_Text");
            DeactivateSmartToolbarsLabel.Text = resources.GetString("DeactivateSmartToolbarsLabel_Text");
            SmartElementsDeactivateForShapesCheck.Text = resources.GetString("SmartElementsDeactivateForShapesCheck_Text");
            SmartElementsDeactivateForTablesCheck.Text = resources.GetString("SmartElementsDeactivateForTablesCheck_Text");
            DeactivateSmartZoomsCheck.Text = resources.GetString("DeactivateSmartZoomsCheck_Text");
            // The Smart Zoom option is shown only when a "Zoom" module is loaded.
            DeactivateSmartZoomsCheck.Visible = Globals.AllModules.ContainsKey("Zoom");
            UnitLabel.Text = resources.GetString("UnitLabel_Text");
            NotificationsLabel.Text = resources.GetString("NotificationsLabel_Text");
            NoExpirationReminderCheck.Text = resources.GetString("NoExpirationReminderCheck_Text");
            NoHiddenShapesWarningCheck.Text = resources.GetString("NoHiddenShapesWarningCheck_Text");

            // When "hideAdvancedSettings" is set, the Advanced tab is hidden and its captions are
            // not localized.
            if (Settings.Read("hideAdvancedSettings", false) == false)
            {
                AdvancedTab.Text = resources.GetString("AdvancvedTab_Text");
                ClipboardLabel.Text = resources.GetString("ClipboardLabel_Text");
                ClipboardHint.Text = resources.GetString("ClipboardHint_Text");
                ClipboardRestoreAllRadio.Text = resources.GetString("ClipboardRestoreAllRadio_Text");
                ClipboardRestoreTextRadio.Text = resources.GetString("ClipboardRestoreTextRadio_Text");
                ClipboardRestoreNoneRadio.Text = resources.GetString("ClipboardRestoreNoneRadio_Text");
                InsertAsPicturesLabel.Text = resources.GetString("InsertAsPicturesLabel_Text");
                InsertAsPicturesWidthLabel.Text = resources.GetString("InsertAsPicturesWidthLabel_Text");
                InsertAsPicturesPngRadio.Text = resources.GetString("InsertAsPicturesPngRadio_Text");
                InsertAsPicturesJpegRadio.Text = resources.GetString("InsertAsPicturesJpegRadio_Text");
            }
            else AdvancedTab.PageVisible = false;
            // The Sync tab appears only when the sync executable exists, the customization folder
            // is writable, and at least one of three settings opts in: the user flag "showSync", a
            // non-"0" program-level "sync", or a non-zero user-level "sync". In every other case
            // the tab is hidden.
            if (File.Exists(SyncManager.SyncExePath) && Paths.IsCustomizationWritable && (Settings.Read("showSync", false) || Settings.ReadProgram("sync", "0", false) != "0" || Settings.Read("sync", 0) != 0))
            {
                SyncTab.Text = resources.GetString("SyncTab_Text");
                SyncMethodLabel.Text = resources.GetString("SyncMethodLabel_Text");
                SharePointSyncRadio.Text = resources.GetString("SharePointSyncRadio_Text");
                NetworkSyncRadio.Text = resources.GetString("NetworkSyncRadio_Text");
                SyncAddressLabel.Text = resources.GetString("SyncAddressLabel_Text");
                SyncNowButton.Text = resources.GetString("SyncNowButton_Text");
                // Called once here so that, if admin mode is already active when the dialog opens,
                // the timer starts and the Stop caption shows at once. When the tab is hidden this
                // call is skipped and the timer never starts.
                UpdateSyncAdminMode();
            }
            else SyncTab.PageVisible = false;

            CloseButton.Text = resources.GetString("CloseButton_Text");
            // In sync-only mode OK reuses the Sync Now caption, because OK then runs the sync.
            OkButton.Text = syncOnly ? resources.GetString("SyncNowButton_Text") : resources.GetString("OkButton_Text");

            // Button widths are recomputed after the localized captions are set, so translated
            // text fits. The extra 10 px gives some margin around the text.
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            SyncNowButton.Width = SyncNowButton.CalcBestSize().Width + 10;
            SyncAdminButton.Width = SyncAdminButton.CalcBestSize().Width + 10;

            // Visibility is set after the width is measured. When the button is visible,
            // UpdateSyncAdminMode still controls whether it is enabled.
            SyncNowButton.Visible = !syncOnly;

            // In sync-only mode every tab except Sync is hidden. The OK button then starts a sync
            // instead of saving (see OkButton_Click), and SyncNowButton is hidden above so there
            // are not two sync buttons.
            if (syncOnly == true) foreach (DevExpress.XtraTab.XtraTabPage t in Tabs.TabPages) if (t != SyncTab) t.PageVisible = false;
        }

        /// <summary>
        /// Settings are loaded when the form is shown rather than in the constructor, so the values
        /// are read at the moment the dialog opens.
        /// </summary>
        private void Options_Shown(object sender, EventArgs e)
        {
            // Populate must run before OK is clicked, because OkButton_Click decides what to write
            // from the Enabled states set there.
            this.Populate();
        }

        /// <summary>
        /// Fills each control from Settings, using a default for any missing key, then disables the
        /// controls whose key IsPolicy reports. For grouped radios, checking one clears the others
        /// in the same RadioGroupIndex, so only the chosen one is set.
        /// </summary>
        private void Populate()
        {
            this.TaskPaneAutoShowCheck.Checked = Settings.Read("taskPaneAutoShow", true);
            this.SmartElementsDeactivateForShapesCheck.Checked = Settings.Read("smartElementsDeactivateForShapes", false);
            this.SmartElementsDeactivateForTablesCheck.Checked = Settings.Read("smartElementsDeactivateForTables", false);
            this.DeactivateSmartZoomsCheck.Checked = Settings.Read("disableSmartZoom", false);
            // The unit comes from UiHelpers rather than Settings.Read, but OkButton_Click saves it
            // under "unitOfMeasurement". UnitEdit lists cm, in and pt and cannot be typed into.
            this.UnitEdit.Text = UiHelpers.UnitOfMeasurement;
            this.NoExpirationReminderCheck.Checked = Settings.Read("noExpirationReminder", false);
            this.NoHiddenShapesWarningCheck.Checked = Settings.Read("noHiddenShapesWarning", false);

            // Controls whose key is fixed by policy are shown read-only. The save step relies on
            // this Enabled state.
            TaskPaneAutoShowCheck.Enabled = !Settings.IsPolicy("taskPaneAutoShow");
            SmartElementsDeactivateForShapesCheck.Enabled = !Settings.IsPolicy("smartElementsDeactivateForShapes");
            SmartElementsDeactivateForTablesCheck.Enabled = !Settings.IsPolicy("smartElementsDeactivateForTables");
            DeactivateSmartZoomsCheck.Enabled = !Settings.IsPolicy("disableSmartZoom");
            UnitEdit.Enabled = !Settings.IsPolicy("unitOfMeasurement");
            NoExpirationReminderCheck.Enabled = !Settings.IsPolicy("noExpirationReminder");
            NoHiddenShapesWarningCheck.Enabled = !Settings.IsPolicy("noHiddenShapesWarning");

            ClipboardRestoreAllRadio.Enabled = !Settings.IsPolicy("restoreClipboard");
            // The three clipboard radios share one policy key, so they are enabled or disabled
            // together. The All radio's state stands for the whole group.
            ClipboardRestoreTextRadio.Enabled = ClipboardRestoreAllRadio.Enabled;
            ClipboardRestoreNoneRadio.Enabled = ClipboardRestoreAllRadio.Enabled;

            // Stored values are 0 for none, 2 for text only, and anything else for all. A missing
            // value reads as 2, so Text is selected by default. For example, a stored 1 or 7
            // checks All.
            int restore = Settings.Read("restoreClipboard", 2);
            switch (restore)
            {
                case 0:
                    ClipboardRestoreNoneRadio.Checked = true;
                    break;
                case 2:
                    ClipboardRestoreTextRadio.Checked = true;
                    break;
                default:
                    ClipboardRestoreAllRadio.Checked = true;
                    break;
            }

            // The picture export options are offered only when the ExpertTools command
            // "InsertSelectedSlidesAsPictures" exists. OkButton_Click uses the same condition
            // to decide whether to save them.
            if (Globals.AllCommands.Any(c => c.Class == "ExpertTools" && c.Id == "InsertSelectedSlidesAsPictures"))
            {
                // The filter is stored as the string "PNG" or "JPG". Any value other than "PNG"
                // selects JPEG.
                InsertAsPicturesPngRadio.Checked = Settings.Read<string>("insertSelectedSlidesAsPicturesFilter", "PNG", false) == "PNG";
                // Only the PNG radio's Enabled is derived from policy. The JPEG radio copies it,
                // and OkButton_Click checks only the PNG radio.
                InsertAsPicturesPngRadio.Enabled = !Settings.IsPolicy("insertSelectedSlidesAsPicturesFilter");
                InsertAsPicturesJpegRadio.Checked = !InsertAsPicturesPngRadio.Checked;
                InsertAsPicturesJpegRadio.Enabled = InsertAsPicturesPngRadio.Enabled;

                // The width is kept as a string, for example "640". The editor cannot be typed
                // into, so the user can pick only one of the listed widths.
                InsertAsPicturesWidthEdit.EditValue = Settings.Read<string>("insertSelectedSlidesAsPicturesWidth", "640", false);
                InsertAsPicturesWidthEdit.Enabled = !Settings.IsPolicy("insertSelectedSlidesAsPicturesWidth");
                // The panel is hidden rather than cleared, so when the command is missing its
                // controls keep their designer values. OkButton_Click skips them under the same
                // condition.
                InsertAsPicturesPanel.Visible = true;
            }
            else InsertAsPicturesPanel.Visible = false;

            // The sync mode and address are loaded only when customization is writable, which is
            // the same precondition the constructor uses to show the Sync tab.
            if (Paths.IsCustomizationWritable)
            {
                // Re-read on each Populate. When customization is not writable, these fields keep
                // 0 and null, and the radios and address keep their designer state.
                sync = SyncSettings.Mode;
                syncAddress = SyncSettings.AddressRaw;

                switch (sync)
                {
                    case 1:
                        SharePointSyncRadio.Checked = true;
                        // For SharePoint mode, a "location" attribute on the provider element
                        // takes precedence over the raw sync address. If there is no provider or
                        // element, the raw address is kept.
                        if (SyncSettings.Provider?.SelectSingleNode("./provider") is System.Xml.XmlElement syncProvider) syncAddress = syncProvider.GetAttribute("location");
                        break;
                    case 2:
                        NetworkSyncRadio.Checked = true;
                        break;
                }

                // For example, mode 1 with a provider location shows that location, while mode 2,
                // or any other mode, shows AddressRaw unchanged.
                SyncAddressEdit.Text = syncAddress;
            }
        }

        /// <summary>
        /// Writes each editable setting, then closes. Nothing is validated, because every value
        /// comes from a check state, a radio state or a fixed list.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // In sync-only mode nothing is saved. The dialog closes first and only then does the
            // sync run, so the dialog is gone while SyncManager.Sync works.
            if (syncOnly == true)
            {
                this.Close();
                SyncManager.Sync(false);
                return;
            }

            // Each setting is written only when its control is enabled. Populate disables the
            // controls whose key is set by policy, so values fixed by policy are never
            // overwritten.
            if (TaskPaneAutoShowCheck.Enabled) Settings.Write("taskPaneAutoShow", TaskPaneAutoShowCheck.Checked);
            if (SmartElementsDeactivateForShapesCheck.Enabled) Settings.Write("smartElementsDeactivateForShapes", SmartElementsDeactivateForShapesCheck.Checked);
            if (SmartElementsDeactivateForTablesCheck.Enabled) Settings.Write("smartElementsDeactivateForTables", SmartElementsDeactivateForTablesCheck.Checked);
            // Smart Zoom is also skipped when the checkbox is hidden, that is, when no "Zoom"
            // module is loaded.
            if (Globals.AllModules.ContainsKey("Zoom") && DeactivateSmartZoomsCheck.Enabled) Settings.Write("disableSmartZoom", DeactivateSmartZoomsCheck.Checked);
            // Saved as the editor's displayed text.
            if (UnitEdit.Enabled) Settings.Write("unitOfMeasurement", UnitEdit.Text);
            if (NoExpirationReminderCheck.Enabled) Settings.Write("noExpirationReminder", NoExpirationReminderCheck.Checked);
            if (NoHiddenShapesWarningCheck.Enabled) Settings.Write("noHiddenShapesWarning", NoHiddenShapesWarningCheck.Checked);

            // Checking only the All radio is enough, because Populate gives all three clipboard
            // radios the same Enabled value.
            if (ClipboardRestoreAllRadio.Enabled)
            {
                int restore;

                // This is the reverse of the mapping in Populate: None gives 0, All gives 1, Text
                // gives 2.
                if (ClipboardRestoreNoneRadio.Checked) restore = 0;
                else if (ClipboardRestoreAllRadio.Checked) restore = 1;
                else restore = 2;

                // Storing 1 for All round-trips: Populate's default branch maps 1 back to All, and
                // Text's 2 maps back to Text.
                Settings.Write("restoreClipboard", restore);
            }

            // This is the same test Populate uses. When the command is missing, the hidden picture
            // controls are never written.
            if (Globals.AllCommands.Any(c => c.Class == "ExpertTools" && c.Id == "InsertSelectedSlidesAsPictures"))
            {
                if (InsertAsPicturesPngRadio.Enabled)
                {
                    // An unchecked PNG radio means JPEG, since the two radios share
                    // RadioGroupIndex 2. For example, choosing JPEG writes "JPG", which Populate
                    // reads back as JPEG.
                    Settings.Write("insertSelectedSlidesAsPicturesFilter", InsertAsPicturesPngRadio.Checked ? "PNG" : "JPG");
                }
                if (InsertAsPicturesWidthEdit.Enabled)
                {
                    // EditValue is stored with ToString, so it keeps the string form it was loaded
                    // with, for example "1024".
                    Settings.Write("insertSelectedSlidesAsPicturesWidth", InsertAsPicturesWidthEdit.EditValue.ToString());
                }
            }

            // Reached only after every write. If Settings.Write throws, the dialog stays open.
            this.Close();
        }

        /// <summary>
        /// The wait cursor is reset in finally, even if the sync throws.
        /// </summary>
        private void SyncNowButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Makes the same Sync(false) call as the sync-only OK path, but the dialog stays
                // open. UpdateSyncAdminMode disables this button while admin mode is active.
                SyncManager.Sync(false);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Closes without writing anything. The designer also gives this button
            // DialogResult.Cancel.
            this.Close();
        }

        /// <summary>
        /// A plain Escape closes without saving. Escape with a modifier, and all other keys, go to
        /// the default handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Returning true marks the key as handled, so the base class never receives a plain
            // Escape.
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                this.Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Toggles admin mode. Connection, busy and permission failures become warnings shown near
        /// the cursor. A cancelled sign-in is ignored without a message.
        /// </summary>
        private void SyncAdminButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // The current AdminMode decides the direction: if it is active the click stops it,
                // otherwise the click starts it.
                if (SyncManager.AdminMode) SyncManager.StopAdminMode();
                else SyncManager.StartAdminMode();
            }
            catch (ConnectionException)
            {
                // Only these four exception types are handled. Any other exception propagates
                // after the finally block has refreshed the state and reset the cursor.
                Helpers.UiHelpers.ShowWarning(Resources.Sync.SyncManager.Sync_Offline_Warning, Helpers.FormLocation.NearCursor);
            }
            catch (BusyException)
            {
                Helpers.UiHelpers.ShowWarning(Resources.Sync.SyncManager.Sync_Busy_Warning, Helpers.FormLocation.NearCursor);
            }
            catch (ForbiddenException)
            {
                Helpers.UiHelpers.ShowWarning(Resources.Sync.SyncManager.Sync_UnauthorizedWrite_Warning, Helpers.FormLocation.NearCursor);
            }
            catch (AuthenticationCanceledException)
            {
            }
            finally
            {
                // The state is refreshed in finally, so the button text and timer match the real
                // mode even after a failure.
                UpdateSyncAdminMode();
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Each tick recomputes the countdown. Once SyncManager.AdminMode turns false, the same
        /// call stops the timer.
        /// </summary>
        private void SyncAdminTimer_Tick(object sender, EventArgs e)
        {
            UpdateSyncAdminMode();
        }

        /// <summary>
        /// Refreshes the admin-mode part of the Sync tab. While admin mode is active the timer runs
        /// and the label shows the remaining time. For example, 1 h 5 min 3 s left shows as
        /// "01:05:03". Sync Now is disabled in admin mode. When admin mode ends, the timer stops
        /// and the label is cleared.
        /// </summary>
        private void UpdateSyncAdminMode()
        {
            // Both branches set the label, the button caption and Sync Now's state, so each call
            // leaves the UI matching SyncManager.AdminMode, however often it runs.
            if (SyncManager.AdminMode)
            {
                if (!SyncAdminTimer.Enabled) SyncAdminTimer.Start();

                // The hh format shows only the hours part of the remaining time.
                TimeSpan timeout = SyncManager.AdminModeTimeout - DateTime.Now;

                // The colons are escaped so they print as literals. Hours wrap at one day: 26 h 0
                // min 0 s left shows "02:00:00". Custom TimeSpan formats omit the sign, so a
                // deadline already 5 s past shows "00:00:05".
                TimeoutLabel.Text = timeout.ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture);
                SyncAdminButton.Text = resources.GetString("SyncAdminButton_Text_Stop");

                // The guard avoids reassigning Enabled on every tick when it already has the
                // wanted value, as the timer guard above does for Start.
                if (SyncNowButton.Enabled) SyncNowButton.Enabled = false;
            }
            else
            {
                if (SyncAdminTimer.Enabled) SyncAdminTimer.Stop();

                // Clearing the text empties the countdown. The designer gives the label no text
                // and a width of 0.
                TimeoutLabel.Text = "";
                SyncAdminButton.Text = resources.GetString("SyncAdminButton_Text_Start");

                if (!SyncNowButton.Enabled) SyncNowButton.Enabled = true;
            }
        }


        /// <summary>
        /// Disposes the designer container, and with it SyncAdminTimer, before the base class
        /// disposes the form and its controls.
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
        /// Builds the control tree, suspending layout and beginning initialization while properties
        /// are set, then ends initialization and resumes layout. It also wires the Click handlers,
        /// Shown and the timer's Tick. The captions set here are replaced with localized text by
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Tabs = new DevExpress.XtraTab.XtraTabControl();
            this.GeneralTab = new DevExpress.XtraTab.XtraTabPage();
            this.GeneralPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TaskPaneLabel = new DevExpress.XtraEditors.LabelControl();
            this.TaskPaneAutoShowCheck = new DevExpress.XtraEditors.CheckEdit();
            this.TaskPanePanel = new System.Windows.Forms.TableLayoutPanel();
            this.TaskPanePostionLabel = new DevExpress.XtraEditors.LabelControl();
            this.TaskPanePostionEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.SmartElementsLabel = new DevExpress.XtraEditors.LabelControl();
            this.DeactivateSmartToolbarsLabel = new DevExpress.XtraEditors.LabelControl();
            this.SmartElementsDeactivateForShapesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.SmartElementsDeactivateForTablesCheck = new DevExpress.XtraEditors.CheckEdit();
            this.DeactivateSmartZoomsCheck = new DevExpress.XtraEditors.CheckEdit();
            this.UnitLabel = new DevExpress.XtraEditors.LabelControl();
            this.UnitEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.NotificationsLabel = new DevExpress.XtraEditors.LabelControl();
            this.NoExpirationReminderCheck = new DevExpress.XtraEditors.CheckEdit();
            this.NoHiddenShapesWarningCheck = new DevExpress.XtraEditors.CheckEdit();
            this.AdvancedTab = new DevExpress.XtraTab.XtraTabPage();
            this.AdvancedPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.ClipboardLabel = new DevExpress.XtraEditors.LabelControl();
            this.ClipboardHint = new DevExpress.XtraEditors.LabelControl();
            this.ClipboardRestoreNoneRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ClipboardRestoreTextRadio = new DevExpress.XtraEditors.CheckEdit();
            this.ClipboardRestoreAllRadio = new DevExpress.XtraEditors.CheckEdit();
            this.InsertAsPicturesPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.InsertAsPicturesLabel = new DevExpress.XtraEditors.LabelControl();
            this.InsertAsPicturesWidthPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.InsertAsPicturesWidthLabel = new DevExpress.XtraEditors.LabelControl();
            this.InsertAsPicturesWidthEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this.InsertAsPicturesPxLabel = new DevExpress.XtraEditors.LabelControl();
            this.InsertAsPicturesPngRadio = new DevExpress.XtraEditors.CheckEdit();
            this.InsertAsPicturesJpegRadio = new DevExpress.XtraEditors.CheckEdit();
            this.SyncTab = new DevExpress.XtraTab.XtraTabPage();
            this.SyncPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SyncMethodLabel = new DevExpress.XtraEditors.LabelControl();
            this.SharePointSyncRadio = new DevExpress.XtraEditors.CheckEdit();
            this.NetworkSyncRadio = new DevExpress.XtraEditors.CheckEdit();
            this.SyncAddressLabel = new DevExpress.XtraEditors.LabelControl();
            this.SyncAddressEdit = new DevExpress.XtraEditors.TextEdit();
            this.SyncButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SyncNowButton = new DevExpress.XtraEditors.SimpleButton();
            this.SyncAdminButton = new DevExpress.XtraEditors.SimpleButton();
            this.TimeoutLabel = new DevExpress.XtraEditors.LabelControl();
            this.ButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.CloseButton = new DevExpress.XtraEditors.SimpleButton();
            this.OkButton = new DevExpress.XtraEditors.SimpleButton();
            this.Logo = new System.Windows.Forms.PictureBox();
            this.SyncAdminTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).BeginInit();
            this.Tabs.SuspendLayout();
            this.GeneralTab.SuspendLayout();
            this.GeneralPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskPaneAutoShowCheck.Properties)).BeginInit();
            this.TaskPanePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskPanePostionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartElementsDeactivateForShapesCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartElementsDeactivateForTablesCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeactivateSmartZoomsCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoExpirationReminderCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoHiddenShapesWarningCheck.Properties)).BeginInit();
            this.AdvancedTab.SuspendLayout();
            this.AdvancedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreNoneRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreTextRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreAllRadio.Properties)).BeginInit();
            this.InsertAsPicturesPanel.SuspendLayout();
            this.InsertAsPicturesWidthPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesWidthEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesPngRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesJpegRadio.Properties)).BeginInit();
            this.SyncTab.SuspendLayout();
            this.SyncPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharePointSyncRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NetworkSyncRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SyncAddressEdit.Properties)).BeginInit();
            this.SyncButtonPanel.SuspendLayout();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).BeginInit();
            this.SuspendLayout();
            // 
            // Tabs
            // 
            this.Tabs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Tabs.Location = new System.Drawing.Point(10, 10);
            this.Tabs.Margin = new System.Windows.Forms.Padding(0);
            this.Tabs.Name = "Tabs";
            this.Tabs.SelectedTabPage = this.GeneralTab;
            this.Tabs.Size = new System.Drawing.Size(491, 362);
            this.Tabs.TabIndex = 0;
            this.Tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.GeneralTab,
            this.AdvancedTab,
            this.SyncTab});
            // 
            // GeneralTab
            // 
            this.GeneralTab.Controls.Add(this.GeneralPanel);
            this.GeneralTab.Name = "GeneralTab";
            this.GeneralTab.Padding = new System.Windows.Forms.Padding(10);
            this.GeneralTab.Size = new System.Drawing.Size(485, 334);
            this.GeneralTab.Text = "General";
            // 
            // GeneralPanel
            // 
            this.GeneralPanel.Controls.Add(this.TaskPaneLabel);
            this.GeneralPanel.Controls.Add(this.TaskPaneAutoShowCheck);
            this.GeneralPanel.Controls.Add(this.TaskPanePanel);
            this.GeneralPanel.Controls.Add(this.SmartElementsLabel);
            this.GeneralPanel.Controls.Add(this.DeactivateSmartToolbarsLabel);
            this.GeneralPanel.Controls.Add(this.SmartElementsDeactivateForShapesCheck);
            this.GeneralPanel.Controls.Add(this.SmartElementsDeactivateForTablesCheck);
            this.GeneralPanel.Controls.Add(this.DeactivateSmartZoomsCheck);
            this.GeneralPanel.Controls.Add(this.UnitLabel);
            this.GeneralPanel.Controls.Add(this.UnitEdit);
            this.GeneralPanel.Controls.Add(this.NotificationsLabel);
            this.GeneralPanel.Controls.Add(this.NoExpirationReminderCheck);
            this.GeneralPanel.Controls.Add(this.NoHiddenShapesWarningCheck);
            this.GeneralPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GeneralPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.GeneralPanel.Location = new System.Drawing.Point(10, 10);
            this.GeneralPanel.Name = "GeneralPanel";
            this.GeneralPanel.Size = new System.Drawing.Size(465, 314);
            this.GeneralPanel.TabIndex = 1;
            // 
            // TaskPaneLabel
            // 
            this.TaskPaneLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TaskPaneLabel.Appearance.Options.UseFont = true;
            this.TaskPaneLabel.Location = new System.Drawing.Point(3, 3);
            this.TaskPaneLabel.Name = "TaskPaneLabel";
            this.TaskPaneLabel.Size = new System.Drawing.Size(52, 13);
            this.TaskPaneLabel.TabIndex = 4;
            this.TaskPaneLabel.Text = "Task Pane";
            // 
            // TaskPaneAutoShowCheck
            // 
            this.TaskPaneAutoShowCheck.EditValue = true;
            this.TaskPaneAutoShowCheck.Location = new System.Drawing.Point(3, 22);
            this.TaskPaneAutoShowCheck.Name = "TaskPaneAutoShowCheck";
            this.TaskPaneAutoShowCheck.Properties.Caption = "Show Task Pane automatically when opening presentations";
            this.TaskPaneAutoShowCheck.Size = new System.Drawing.Size(459, 19);
            this.TaskPaneAutoShowCheck.TabIndex = 0;
            // 
            // TaskPanePanel
            // 
            this.TaskPanePanel.ColumnCount = 3;
            this.TaskPanePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TaskPanePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TaskPanePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TaskPanePanel.Controls.Add(this.TaskPanePostionLabel, 0, 0);
            this.TaskPanePanel.Controls.Add(this.TaskPanePostionEdit, 1, 0);
            this.TaskPanePanel.Location = new System.Drawing.Point(0, 44);
            this.TaskPanePanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.TaskPanePanel.Name = "TaskPanePanel";
            this.TaskPanePanel.RowCount = 1;
            this.TaskPanePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TaskPanePanel.Size = new System.Drawing.Size(435, 22);
            this.TaskPanePanel.TabIndex = 7;
            this.TaskPanePanel.Visible = false;
            // 
            // TaskPanePostionLabel
            // 
            this.TaskPanePostionLabel.Location = new System.Drawing.Point(6, 3);
            this.TaskPanePostionLabel.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.TaskPanePostionLabel.Name = "TaskPanePostionLabel";
            this.TaskPanePostionLabel.Size = new System.Drawing.Size(37, 13);
            this.TaskPanePostionLabel.TabIndex = 6;
            this.TaskPanePostionLabel.Text = "Position";
            // 
            // TaskPanePostionEdit
            // 
            this.TaskPanePostionEdit.Location = new System.Drawing.Point(56, 0);
            this.TaskPanePostionEdit.Margin = new System.Windows.Forms.Padding(10, 0, 3, 3);
            this.TaskPanePostionEdit.Name = "TaskPanePostionEdit";
            this.TaskPanePostionEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
            this.TaskPanePostionEdit.Size = new System.Drawing.Size(132, 20);
            this.TaskPanePostionEdit.TabIndex = 5;
            // 
            // SmartElementsLabel
            // 
            this.SmartElementsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SmartElementsLabel.Appearance.Options.UseFont = true;
            this.SmartElementsLabel.Location = new System.Drawing.Point(3, 75);
            this.SmartElementsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.SmartElementsLabel.Name = "SmartElementsLabel";
            this.SmartElementsLabel.Size = new System.Drawing.Size(80, 13);
            this.SmartElementsLabel.TabIndex = 4;
            this.SmartElementsLabel.Text = "Smart Elements";
            // 
            // DeactivateSmartToolbarsLabel
            // 
            this.DeactivateSmartToolbarsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DeactivateSmartToolbarsLabel.Appearance.Options.UseFont = true;
            this.DeactivateSmartToolbarsLabel.Location = new System.Drawing.Point(3, 91);
            this.DeactivateSmartToolbarsLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.DeactivateSmartToolbarsLabel.Name = "DeactivateSmartToolbarsLabel";
            this.DeactivateSmartToolbarsLabel.Size = new System.Drawing.Size(53, 13);
            this.DeactivateSmartToolbarsLabel.TabIndex = 4;
            this.DeactivateSmartToolbarsLabel.Text = "Deactivate";
            // 
            // SmartElementsDeactivateForShapesCheck
            // 
            this.SmartElementsDeactivateForShapesCheck.EditValue = true;
            this.SmartElementsDeactivateForShapesCheck.Location = new System.Drawing.Point(3, 107);
            this.SmartElementsDeactivateForShapesCheck.Name = "SmartElementsDeactivateForShapesCheck";
            this.SmartElementsDeactivateForShapesCheck.Properties.Caption = "Smart Toolbars for regular shapes (e.g. connectors, arrows)";
            this.SmartElementsDeactivateForShapesCheck.Size = new System.Drawing.Size(459, 19);
            this.SmartElementsDeactivateForShapesCheck.TabIndex = 0;
            // 
            // SmartElementsDeactivateForTablesCheck
            // 
            this.SmartElementsDeactivateForTablesCheck.EditValue = true;
            this.SmartElementsDeactivateForTablesCheck.Location = new System.Drawing.Point(3, 132);
            this.SmartElementsDeactivateForTablesCheck.Name = "SmartElementsDeactivateForTablesCheck";
            this.SmartElementsDeactivateForTablesCheck.Properties.Caption = "Smart Toolbars for tables";
            this.SmartElementsDeactivateForTablesCheck.Size = new System.Drawing.Size(459, 19);
            this.SmartElementsDeactivateForTablesCheck.TabIndex = 0;
            // 
            // DeactivateSmartZoomsCheck
            // 
            this.DeactivateSmartZoomsCheck.EditValue = true;
            this.DeactivateSmartZoomsCheck.Location = new System.Drawing.Point(3, 157);
            this.DeactivateSmartZoomsCheck.Name = "DeactivateSmartZooms";
            this.DeactivateSmartZoomsCheck.Properties.Caption = "Smart Zooms";
            this.DeactivateSmartZoomsCheck.Size = new System.Drawing.Size(459, 19);
            this.DeactivateSmartZoomsCheck.TabIndex = 0;
            // 
            // UnitLabel
            // 
            this.UnitLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnitLabel.Appearance.Options.UseFont = true;
            this.UnitLabel.Location = new System.Drawing.Point(3, 185);
            this.UnitLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.UnitLabel.Name = "UnitLabel";
            this.UnitLabel.Size = new System.Drawing.Size(111, 13);
            this.UnitLabel.TabIndex = 4;
            this.UnitLabel.Text = "Unit of Measurement";
            // 
            // UnitEdit
            // 
            this.UnitEdit.EditValue = "cm";
            this.UnitEdit.Location = new System.Drawing.Point(3, 201);
            this.UnitEdit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.UnitEdit.Name = "UnitEdit";
            this.UnitEdit.Properties.AllowFocused = false;
            this.UnitEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnitEdit.Properties.Appearance.Options.UseFont = true;
            this.UnitEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.UnitEdit.Properties.Items.AddRange(new object[] {
            "cm",
            "in",
            "pt"});
            this.UnitEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.UnitEdit.Size = new System.Drawing.Size(40, 20);
            this.UnitEdit.TabIndex = 21;
            // 
            // NotificationsLabel
            // 
            this.NotificationsLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NotificationsLabel.Appearance.Options.UseFont = true;
            this.NotificationsLabel.Location = new System.Drawing.Point(3, 230);
            this.NotificationsLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.NotificationsLabel.Name = "NotificationsLabel";
            this.NotificationsLabel.Size = new System.Drawing.Size(67, 13);
            this.NotificationsLabel.TabIndex = 4;
            this.NotificationsLabel.Text = "Notifications";
            // 
            // NoExpirationReminderCheck
            // 
            this.NoExpirationReminderCheck.Location = new System.Drawing.Point(3, 249);
            this.NoExpirationReminderCheck.Name = "NoExpirationReminderCheck";
            this.NoExpirationReminderCheck.Properties.Caption = "Don\'t remind me of license expiration (30 days before expiration)";
            this.NoExpirationReminderCheck.Size = new System.Drawing.Size(432, 19);
            this.NoExpirationReminderCheck.TabIndex = 0;
            // 
            // NoHiddenShapesWarningCheck
            // 
            this.NoHiddenShapesWarningCheck.Location = new System.Drawing.Point(3, 274);
            this.NoHiddenShapesWarningCheck.Name = "NoHiddenShapesWarningCheck";
            this.NoHiddenShapesWarningCheck.Properties.Caption = "Don\'t check for hidden objects upon saving";
            this.NoHiddenShapesWarningCheck.Size = new System.Drawing.Size(432, 19);
            this.NoHiddenShapesWarningCheck.TabIndex = 0;
            // 
            // AdvancedTab
            // 
            this.AdvancedTab.Controls.Add(this.AdvancedPanel);
            this.AdvancedTab.Name = "AdvancedTab";
            this.AdvancedTab.Padding = new System.Windows.Forms.Padding(10);
            this.AdvancedTab.Size = new System.Drawing.Size(485, 334);
            this.AdvancedTab.Text = "Advanced";
            // 
            // AdvancedPanel
            // 
            this.AdvancedPanel.Controls.Add(this.ClipboardLabel);
            this.AdvancedPanel.Controls.Add(this.ClipboardHint);
            this.AdvancedPanel.Controls.Add(this.ClipboardRestoreNoneRadio);
            this.AdvancedPanel.Controls.Add(this.ClipboardRestoreTextRadio);
            this.AdvancedPanel.Controls.Add(this.ClipboardRestoreAllRadio);
            this.AdvancedPanel.Controls.Add(this.InsertAsPicturesPanel);
            this.AdvancedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvancedPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.AdvancedPanel.Location = new System.Drawing.Point(10, 10);
            this.AdvancedPanel.Name = "AdvancedPanel";
            this.AdvancedPanel.Size = new System.Drawing.Size(465, 314);
            this.AdvancedPanel.TabIndex = 2;
            // 
            // ClipboardLabel
            // 
            this.ClipboardLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ClipboardLabel.Appearance.Options.UseFont = true;
            this.ClipboardLabel.Location = new System.Drawing.Point(3, 6);
            this.ClipboardLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ClipboardLabel.Name = "ClipboardLabel";
            this.ClipboardLabel.Size = new System.Drawing.Size(120, 13);
            this.ClipboardLabel.TabIndex = 23;
            this.ClipboardLabel.Text = "Restore Clipboard Data";
            // 
            // ClipboardHint
            // 
            this.ClipboardHint.Appearance.Options.UseTextOptions = true;
            this.ClipboardHint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.ClipboardHint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.ClipboardHint.Location = new System.Drawing.Point(3, 25);
            this.ClipboardHint.Name = "ClipboardHint";
            this.ClipboardHint.Size = new System.Drawing.Size(420, 39);
            this.ClipboardHint.TabIndex = 27;
            this.ClipboardHint.Text = "TellaNix uses the Windows clipboard for certain features, e.g. for inser" +
    "ting contents from the Element Wizard. TellaNix can try to restore the" +
    " previous contents of the clipboard.";
            // 
            // ClipboardRestoreNoneRadio
            // 
            this.ClipboardRestoreNoneRadio.Location = new System.Drawing.Point(3, 67);
            this.ClipboardRestoreNoneRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ClipboardRestoreNoneRadio.Name = "ClipboardRestoreNoneRadio";
            this.ClipboardRestoreNoneRadio.Properties.Caption = "None";
            this.ClipboardRestoreNoneRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClipboardRestoreNoneRadio.Properties.RadioGroupIndex = 1;
            this.ClipboardRestoreNoneRadio.Size = new System.Drawing.Size(459, 19);
            this.ClipboardRestoreNoneRadio.TabIndex = 24;
            this.ClipboardRestoreNoneRadio.TabStop = false;
            // 
            // ClipboardRestoreTextRadio
            // 
            this.ClipboardRestoreTextRadio.EditValue = true;
            this.ClipboardRestoreTextRadio.Location = new System.Drawing.Point(3, 86);
            this.ClipboardRestoreTextRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.ClipboardRestoreTextRadio.Name = "ClipboardRestoreTextRadio";
            this.ClipboardRestoreTextRadio.Properties.Caption = "Text";
            this.ClipboardRestoreTextRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClipboardRestoreTextRadio.Properties.RadioGroupIndex = 1;
            this.ClipboardRestoreTextRadio.Size = new System.Drawing.Size(459, 19);
            this.ClipboardRestoreTextRadio.TabIndex = 25;
            // 
            // ClipboardRestoreAllRadio
            // 
            this.ClipboardRestoreAllRadio.Location = new System.Drawing.Point(3, 105);
            this.ClipboardRestoreAllRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ClipboardRestoreAllRadio.Name = "ClipboardRestoreAllRadio";
            this.ClipboardRestoreAllRadio.Properties.Caption = "All (may lead to instability in rare cases)";
            this.ClipboardRestoreAllRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.ClipboardRestoreAllRadio.Properties.RadioGroupIndex = 1;
            this.ClipboardRestoreAllRadio.Size = new System.Drawing.Size(459, 19);
            this.ClipboardRestoreAllRadio.TabIndex = 26;
            this.ClipboardRestoreAllRadio.TabStop = false;
            // 
            // InsertAsPicturesPanel
            // 
            this.InsertAsPicturesPanel.Controls.Add(this.InsertAsPicturesLabel);
            this.InsertAsPicturesPanel.Controls.Add(this.InsertAsPicturesWidthPanel);
            this.InsertAsPicturesPanel.Controls.Add(this.InsertAsPicturesPngRadio);
            this.InsertAsPicturesPanel.Controls.Add(this.InsertAsPicturesJpegRadio);
            this.InsertAsPicturesPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.InsertAsPicturesPanel.Location = new System.Drawing.Point(0, 127);
            this.InsertAsPicturesPanel.Margin = new System.Windows.Forms.Padding(0);
            this.InsertAsPicturesPanel.Name = "InsertAsPicturesPanel";
            this.InsertAsPicturesPanel.Size = new System.Drawing.Size(465, 81);
            this.InsertAsPicturesPanel.TabIndex = 32;
            // 
            // InsertAsPicturesLabel
            // 
            this.InsertAsPicturesLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InsertAsPicturesLabel.Appearance.Options.UseFont = true;
            this.InsertAsPicturesLabel.Location = new System.Drawing.Point(3, 6);
            this.InsertAsPicturesLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.InsertAsPicturesLabel.Name = "InsertAsPicturesLabel";
            this.InsertAsPicturesLabel.Size = new System.Drawing.Size(166, 13);
            this.InsertAsPicturesLabel.TabIndex = 23;
            this.InsertAsPicturesLabel.Text = "Insert Selected Slides as Pictures";
            // 
            // InsertAsPicturesWidthPanel
            // 
            this.InsertAsPicturesWidthPanel.Controls.Add(this.InsertAsPicturesWidthLabel);
            this.InsertAsPicturesWidthPanel.Controls.Add(this.InsertAsPicturesWidthEdit);
            this.InsertAsPicturesWidthPanel.Controls.Add(this.InsertAsPicturesPxLabel);
            this.InsertAsPicturesWidthPanel.Location = new System.Drawing.Point(0, 22);
            this.InsertAsPicturesWidthPanel.Margin = new System.Windows.Forms.Padding(0);
            this.InsertAsPicturesWidthPanel.Name = "InsertAsPicturesWidthPanel";
            this.InsertAsPicturesWidthPanel.Size = new System.Drawing.Size(465, 22);
            this.InsertAsPicturesWidthPanel.TabIndex = 31;
            // 
            // InsertAsPicturesWidthLabel
            // 
            this.InsertAsPicturesWidthLabel.Location = new System.Drawing.Point(3, 3);
            this.InsertAsPicturesWidthLabel.Name = "InsertAsPicturesWidthLabel";
            this.InsertAsPicturesWidthLabel.Size = new System.Drawing.Size(32, 13);
            this.InsertAsPicturesWidthLabel.TabIndex = 31;
            this.InsertAsPicturesWidthLabel.Text = "Width:";
            // 
            // InsertAsPicturesWidthEdit
            // 
            this.InsertAsPicturesWidthEdit.EditValue = "640";
            this.InsertAsPicturesWidthEdit.Location = new System.Drawing.Point(41, 0);
            this.InsertAsPicturesWidthEdit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.InsertAsPicturesWidthEdit.Name = "InsertAsPicturesWidthEdit";
            this.InsertAsPicturesWidthEdit.Properties.AllowFocused = false;
            this.InsertAsPicturesWidthEdit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InsertAsPicturesWidthEdit.Properties.Appearance.Options.UseFont = true;
            this.InsertAsPicturesWidthEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.InsertAsPicturesWidthEdit.Properties.Items.AddRange(new object[] {
            "80",
            "160",
            "320",
            "640",
            "800",
            "1024",
            "1280",
            "1360",
            "1440",
            "1600",
            "1680",
            "1920"});
            this.InsertAsPicturesWidthEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.InsertAsPicturesWidthEdit.Size = new System.Drawing.Size(55, 20);
            this.InsertAsPicturesWidthEdit.TabIndex = 30;
            // 
            // InsertAsPicturesPxLabel
            // 
            this.InsertAsPicturesPxLabel.Location = new System.Drawing.Point(99, 3);
            this.InsertAsPicturesPxLabel.Name = "InsertAsPicturesPxLabel";
            this.InsertAsPicturesPxLabel.Size = new System.Drawing.Size(12, 13);
            this.InsertAsPicturesPxLabel.TabIndex = 31;
            this.InsertAsPicturesPxLabel.Text = "px";
            // 
            // InsertAsPicturesPngRadio
            // 
            this.InsertAsPicturesPngRadio.EditValue = true;
            this.InsertAsPicturesPngRadio.Location = new System.Drawing.Point(3, 44);
            this.InsertAsPicturesPngRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.InsertAsPicturesPngRadio.Name = "InsertAsPicturesPngRadio";
            this.InsertAsPicturesPngRadio.Properties.Caption = "PNG (higher quality, larger file size)";
            this.InsertAsPicturesPngRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.InsertAsPicturesPngRadio.Properties.RadioGroupIndex = 2;
            this.InsertAsPicturesPngRadio.Size = new System.Drawing.Size(459, 19);
            this.InsertAsPicturesPngRadio.TabIndex = 28;
            // 
            // InsertAsPicturesJpegRadio
            // 
            this.InsertAsPicturesJpegRadio.Location = new System.Drawing.Point(468, 0);
            this.InsertAsPicturesJpegRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.InsertAsPicturesJpegRadio.Name = "InsertAsPicturesJpegRadio";
            this.InsertAsPicturesJpegRadio.Properties.Caption = "JPEG (lower quality, smaller file size)";
            this.InsertAsPicturesJpegRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.InsertAsPicturesJpegRadio.Properties.RadioGroupIndex = 2;
            this.InsertAsPicturesJpegRadio.Size = new System.Drawing.Size(459, 19);
            this.InsertAsPicturesJpegRadio.TabIndex = 29;
            this.InsertAsPicturesJpegRadio.TabStop = false;
            // 
            // SyncTab
            // 
            this.SyncTab.Controls.Add(this.SyncPanel);
            this.SyncTab.Name = "SyncTab";
            this.SyncTab.Padding = new System.Windows.Forms.Padding(10);
            this.SyncTab.Size = new System.Drawing.Size(485, 334);
            this.SyncTab.Text = "TellaNix Sync";
            // 
            // SyncPanel
            // 
            this.SyncPanel.Controls.Add(this.SyncMethodLabel);
            this.SyncPanel.Controls.Add(this.SharePointSyncRadio);
            this.SyncPanel.Controls.Add(this.NetworkSyncRadio);
            this.SyncPanel.Controls.Add(this.SyncAddressLabel);
            this.SyncPanel.Controls.Add(this.SyncAddressEdit);
            this.SyncPanel.Controls.Add(this.SyncButtonPanel);
            this.SyncPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SyncPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.SyncPanel.Location = new System.Drawing.Point(10, 10);
            this.SyncPanel.Name = "SyncPanel";
            this.SyncPanel.Size = new System.Drawing.Size(465, 314);
            this.SyncPanel.TabIndex = 0;
            // 
            // SyncMethodLabel
            // 
            this.SyncMethodLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SyncMethodLabel.Appearance.Options.UseFont = true;
            this.SyncMethodLabel.Location = new System.Drawing.Point(3, 3);
            this.SyncMethodLabel.Name = "SyncMethodLabel";
            this.SyncMethodLabel.Size = new System.Drawing.Size(129, 13);
            this.SyncMethodLabel.TabIndex = 3;
            this.SyncMethodLabel.Text = "Synchronization Method";
            // 
            // SharePointSyncRadio
            // 
            this.SharePointSyncRadio.Enabled = false;
            this.SharePointSyncRadio.Location = new System.Drawing.Point(3, 19);
            this.SharePointSyncRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.SharePointSyncRadio.Name = "SharePointSyncRadio";
            this.SharePointSyncRadio.Properties.Caption = "Microsoft SharePoint 2010 / 2013";
            this.SharePointSyncRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.SharePointSyncRadio.Properties.RadioGroupIndex = 1;
            this.SharePointSyncRadio.Size = new System.Drawing.Size(432, 19);
            this.SharePointSyncRadio.TabIndex = 1;
            this.SharePointSyncRadio.TabStop = false;
            // 
            // NetworkSyncRadio
            // 
            this.NetworkSyncRadio.Enabled = false;
            this.NetworkSyncRadio.Location = new System.Drawing.Point(3, 38);
            this.NetworkSyncRadio.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.NetworkSyncRadio.Name = "NetworkSyncRadio";
            this.NetworkSyncRadio.Properties.Caption = "Shared Network Drive";
            this.NetworkSyncRadio.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.NetworkSyncRadio.Properties.RadioGroupIndex = 1;
            this.NetworkSyncRadio.Size = new System.Drawing.Size(432, 19);
            this.NetworkSyncRadio.TabIndex = 1;
            this.NetworkSyncRadio.TabStop = false;
            // 
            // SyncAddressLabel
            // 
            this.SyncAddressLabel.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SyncAddressLabel.Appearance.Options.UseFont = true;
            this.SyncAddressLabel.Location = new System.Drawing.Point(3, 66);
            this.SyncAddressLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.SyncAddressLabel.Name = "SyncAddressLabel";
            this.SyncAddressLabel.Size = new System.Drawing.Size(77, 13);
            this.SyncAddressLabel.TabIndex = 3;
            this.SyncAddressLabel.Text = "Server Address";
            // 
            // SyncAddressEdit
            // 
            this.SyncAddressEdit.Enabled = false;
            this.SyncAddressEdit.Location = new System.Drawing.Point(3, 85);
            this.SyncAddressEdit.Name = "SyncAddressEdit";
            this.SyncAddressEdit.Size = new System.Drawing.Size(432, 20);
            this.SyncAddressEdit.TabIndex = 2;
            // 
            // SyncButtonPanel
            // 
            this.SyncButtonPanel.Controls.Add(this.SyncNowButton);
            this.SyncButtonPanel.Controls.Add(this.SyncAdminButton);
            this.SyncButtonPanel.Controls.Add(this.TimeoutLabel);
            this.SyncButtonPanel.Location = new System.Drawing.Point(0, 108);
            this.SyncButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.SyncButtonPanel.Name = "SyncButtonPanel";
            this.SyncButtonPanel.Size = new System.Drawing.Size(435, 44);
            this.SyncButtonPanel.TabIndex = 6;
            // 
            // SyncNowButton
            // 
            this.SyncNowButton.Location = new System.Drawing.Point(3, 12);
            this.SyncNowButton.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
            this.SyncNowButton.Name = "SyncNowButton";
            this.SyncNowButton.Size = new System.Drawing.Size(97, 23);
            this.SyncNowButton.TabIndex = 5;
            this.SyncNowButton.Text = "&Synchronize Now";
            this.SyncNowButton.Click += new System.EventHandler(this.SyncNowButton_Click);
            // 
            // SyncAdminButton
            // 
            this.SyncAdminButton.Location = new System.Drawing.Point(123, 12);
            this.SyncAdminButton.Margin = new System.Windows.Forms.Padding(20, 12, 3, 3);
            this.SyncAdminButton.Name = "SyncAdminButton";
            this.SyncAdminButton.Size = new System.Drawing.Size(97, 23);
            this.SyncAdminButton.TabIndex = 5;
            this.SyncAdminButton.Text = "Start &Admin Mode";
            this.SyncAdminButton.Click += new System.EventHandler(this.SyncAdminButton_Click);
            // 
            // TimeoutLabel
            // 
            this.TimeoutLabel.Location = new System.Drawing.Point(226, 17);
            this.TimeoutLabel.Margin = new System.Windows.Forms.Padding(3, 17, 3, 3);
            this.TimeoutLabel.Name = "TimeoutLabel";
            this.TimeoutLabel.Size = new System.Drawing.Size(0, 13);
            this.TimeoutLabel.TabIndex = 3;
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonPanel.Controls.Add(this.CloseButton);
            this.ButtonPanel.Controls.Add(this.OkButton);
            this.ButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.ButtonPanel.Location = new System.Drawing.Point(10, 380);
            this.ButtonPanel.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.ButtonPanel.Name = "ButtonPanel";
            this.ButtonPanel.Size = new System.Drawing.Size(491, 23);
            this.ButtonPanel.TabIndex = 13;
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(429, 0);
            this.CloseButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(62, 23);
            this.CloseButton.TabIndex = 8;
            this.CloseButton.Text = "&Cancel";
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // OkButton
            // 
            this.OkButton.Location = new System.Drawing.Point(319, 0);
            this.OkButton.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(100, 23);
            this.OkButton.TabIndex = 7;
            this.OkButton.Text = "&Apply";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // Logo
            // 
            this.Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Logo.Image = global::telteZo.Properties.Resources.Logo32;
            this.Logo.Location = new System.Drawing.Point(458, 44);
            this.Logo.Margin = new System.Windows.Forms.Padding(0);
            this.Logo.Name = "Logo";
            this.Logo.Size = new System.Drawing.Size(32, 32);
            this.Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Logo.TabIndex = 45;
            this.Logo.TabStop = false;
            // 
            // SyncAdminTimer
            // 
            this.SyncAdminTimer.Tick += new System.EventHandler(this.SyncAdminTimer_Tick);
            // 
            // Options
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(512, 414);
            this.Controls.Add(this.Logo);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.Tabs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "Options";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Shown += new System.EventHandler(this.Options_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.Tabs)).EndInit();
            this.Tabs.ResumeLayout(false);
            this.GeneralTab.ResumeLayout(false);
            this.GeneralPanel.ResumeLayout(false);
            this.GeneralPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskPaneAutoShowCheck.Properties)).EndInit();
            this.TaskPanePanel.ResumeLayout(false);
            this.TaskPanePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaskPanePostionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartElementsDeactivateForShapesCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SmartElementsDeactivateForTablesCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeactivateSmartZoomsCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoExpirationReminderCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoHiddenShapesWarningCheck.Properties)).EndInit();
            this.AdvancedTab.ResumeLayout(false);
            this.AdvancedPanel.ResumeLayout(false);
            this.AdvancedPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreNoneRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreTextRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClipboardRestoreAllRadio.Properties)).EndInit();
            this.InsertAsPicturesPanel.ResumeLayout(false);
            this.InsertAsPicturesPanel.PerformLayout();
            this.InsertAsPicturesWidthPanel.ResumeLayout(false);
            this.InsertAsPicturesWidthPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesWidthEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesPngRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InsertAsPicturesJpegRadio.Properties)).EndInit();
            this.SyncTab.ResumeLayout(false);
            this.SyncPanel.ResumeLayout(false);
            this.SyncPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharePointSyncRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NetworkSyncRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SyncAddressEdit.Properties)).EndInit();
            this.SyncButtonPanel.ResumeLayout(false);
            this.SyncButtonPanel.PerformLayout();
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Logo)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
