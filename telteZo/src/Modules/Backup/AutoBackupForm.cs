/*
 * A dialog for configuring automatic backups: whether they are on, the target folder and how many
 * to keep. It also lists the backups found in that folder, grouped by machine, and creates or
 * restores a backup on a background worker. Each edit is written to Settings straight away by its
 * EditValueChanged handler. Create and restore share one pattern: the click handler asks for
 * confirmation, shows the marquee, disables the controls and starts a worker. The worker calls
 * AutoBackup, and the completion handler restores the UI, reloads the list and reports the
 * outcome. Closing is refused while either worker is busy.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telteZo.Modules.Backup
{
	public class AutoBackupForm : XtraForm
	{
		/// <summary>
		/// Static, so every instance of the dialog shares one resource manager, and all visible
		/// text is looked up by key from it.
		/// </summary>
		private static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.Backup.AutoBackupForm));

		/// <summary>
		/// Creating and restoring use separate workers, and FormClosing checks both of them.
		/// </summary>
		private readonly BackgroundWorker backupWorker = new BackgroundWorker();
		private readonly BackgroundWorker restoreWorker = new BackgroundWorker();

		private IContainer components;
		private PictureBox Logo;
		private LabelControl Heading;
		private FlowLayoutPanel ButtonPanel;
		private SimpleButton CloseButton;
		private CheckEdit EnableAutoBackupCheck;
		private LabelControl BackupPathLabel;
		private TextEdit BackupPathEdit;
		private SimpleButton BackupPathButton;
		private LabelControl KeepBackupsLabel;
		private SpinEdit KeepBackupsEdit;
		private SimpleButton CreateBackupButton;
		private FlowLayoutPanel CreateBackupPanel;
		private LabelControl PreviousBackupsLabel;
		private DevExpress.XtraTreeList.TreeList PreviousBackupsTree;
		private DevExpress.XtraTreeList.Columns.TreeListColumn FilenameColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn CompressedSizeColumn;
		private FlowLayoutPanel RestoreBackupPanel;
		private SimpleButton RestoreBackupButton;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SortColumn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn PathColumn;
		private MarqueeProgressBarControl ProgressBar;
		private DevExpress.XtraTreeList.Columns.TreeListColumn DateColumn;

		public AutoBackupForm()
		{
			InitializeComponent();
			Logo.Image = UiHelpers.GetLogo(Handle, false);
			backupWorker.DoWork += BackupWorker_DoWork;
			backupWorker.RunWorkerCompleted += BackupWorker_RunWorkerCompleted;
			restoreWorker.DoWork += RestoreWorker_DoWork;
			restoreWorker.RunWorkerCompleted += RestoreWorker_RunWorkerCompleted;

			// <resources>
			Text = resources.GetString("Form_Text");

			Heading.Text = resources.GetString("Heading_Text");
			EnableAutoBackupCheck.Text = resources.GetString("EnableAutoBackupCheck_Text");
			CreateBackupButton.Text = resources.GetString("CreateBackupButton_Text");
			BackupPathLabel.Text = resources.GetString("BackupPathLabel_Text");
			KeepBackupsLabel.Text = resources.GetString("KeepBackupsLabel_Text");
			PreviousBackupsLabel.Text = resources.GetString("PreviousBackupsLabel_Text");
			RestoreBackupButton.Text = resources.GetString("RestoreBackupButton_Text");

			FilenameColumn.Caption = resources.GetString("FilenameColumn_Caption");
			DateColumn.Caption = resources.GetString("DateColumn_Caption");
			CompressedSizeColumn.Caption = resources.GetString("CompressedSizeColumn_Caption");

			CloseButton.Text = resources.GetString("CloseButton_Text");
			// </resources>

			// Fix spacing
			EnableAutoBackupCheck.Width = EnableAutoBackupCheck.CalcBestSize().Width;
			CreateBackupButton.Width = CreateBackupButton.CalcBestSize().Width + 10;
			RestoreBackupButton.Width = RestoreBackupButton.CalcBestSize().Width + 10;
			CloseButton.Width = CloseButton.CalcBestSize().Width + 10;

			EnableAutoBackupCheck.Checked = AutoBackup.Enabled;
			BackupPathEdit.Text = AutoBackup.Path;
			KeepBackupsEdit.EditValue = AutoBackup.Count;
			// With no stored path, the checkbox is forced off and locked. This runs before the
			// handlers below are attached, so the forced value is not written back to Settings.
			if (AutoBackup.Path == "")
			{
				EnableAutoBackupCheck.Checked = false;
				EnableAutoBackupCheck.Enabled = false;
			}
			// Handlers are attached only after the stored values are loaded into the editors.
			// Otherwise loading would fire EditValueChanged and write every value straight back.
			EnableAutoBackupCheck.EditValueChanged += EnableAutoBackupCheck_EditValueChanged;
			BackupPathEdit.EditValueChanged += BackupPathEdit_EditValueChanged;
			KeepBackupsEdit.EditValueChanged += KeepBackupsEdit_EditValueChanged;

			// The same three policy keys are checked again in EditOrDisableControls, so that
			// re-enabling after a create or restore does not unlock these controls.
			if (Settings.IsPolicy("autoBackupEnabled"))
			{
				EnableAutoBackupCheck.Enabled = false;
			}
			if (Settings.IsPolicy("autoBackupPath"))
			{
				BackupPathEdit.Enabled = false;
				BackupPathButton.Enabled = false;
			}
			if (Settings.IsPolicy("autoBackupCount"))
			{
				KeepBackupsEdit.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds the tree from the folder named in the text box. Each subfolder whose name ends
		/// in " [Windows]" or " [macOS]" becomes a top-level node, and each .zip file in it becomes
		/// a child node. For example, on machine PC1 the folder "PC1 [Windows]" has its suffix
		/// replaced by the localized this-machine text and gets sort value 1, so it lists above
		/// other machines under the descending SortColumn. A 3,250,000-byte file shows as
		/// 3250000/1024/1024 ≈ 3.099, rounded to "3.1 MB".
		/// </summary>
		private void PopulateTree()
		{
			PreviousBackupsTree.ClearNodes();
			// If the folder does not exist, the tree is simply left empty.
			if (Directory.Exists(BackupPathEdit.Text))
			{
				foreach (string subDirectoryPath in Directory.GetDirectories(BackupPathEdit.Text))
				{
					DirectoryInfo subDirectory = new DirectoryInfo(subDirectoryPath);
					if (subDirectoryPath.EndsWith(" [Windows]", StringComparison.Ordinal) || subDirectoryPath.EndsWith(" [macOS]", StringComparison.Ordinal))
					{
						bool thisMachine = subDirectory.Name == Environment.MachineName + " [Windows]";
						TreeListNode subDirectoryNode = PreviousBackupsTree.Nodes.Add();
						subDirectoryNode[FilenameColumn] = thisMachine ? subDirectory.Name.Replace(" [Windows]", resources.GetString("PopulateTree_ThisMachine")) : subDirectory.Name;
						subDirectoryNode[SortColumn] = thisMachine ? 1 : 0;
						foreach (string filePath in Directory.GetFiles(subDirectoryPath, "*.zip"))
						{
							FileInfo file = new FileInfo(filePath);
							TreeListNode fileNode = subDirectoryNode.Nodes.Add();
							fileNode[FilenameColumn] = Path.GetFileNameWithoutExtension(file.Name);
							fileNode[DateColumn] = file.LastWriteTime;
							fileNode[CompressedSizeColumn] = string.Format("{0} MB", Math.Round((decimal)file.Length / 1024 / 1024, 1));
							// Files sort by UTC write time in descending order, so the newest
							// backup comes first. The hidden PathColumn keeps the full path for
							// restoring.
							fileNode[SortColumn] = file.LastWriteTimeUtc;
							fileNode[PathColumn] = filePath;
						}
					}
				}
				// This walks backwards because RemoveAt shifts later indexes. Machine folders that
				// contain no .zip files are dropped.
				for (int i = PreviousBackupsTree.Nodes.Count - 1; i >= 0; i--)
				{
					TreeListNode node = PreviousBackupsTree.Nodes[i];
					if (!node.HasChildren)
					{
						PreviousBackupsTree.Nodes.RemoveAt(i);
						continue;
					}
					node.Expanded = true;
				}
				if (PreviousBackupsTree.Nodes.Count > 0)
				{
					// Index 0 is a machine node at level 0, so the restore button stays disabled
					// until the user focuses a file node.
					PreviousBackupsTree.FocusedNode = PreviousBackupsTree.GetNodeByVisibleIndex(0);
				}
			}
		}

		private void CreateBackupButton_Click(object sender, EventArgs e)
		{
			// The check is on the stored AutoBackup.Path, not on the text box.
			if (AutoBackup.Path == "")
			{
				UiHelpers.ShowWarning(resources.GetString("CreateBackup_InvalidPathWarning"), FormLocation.NearCursor);
				return;
			}

			// If a backup is already running, the click is ignored without a message.
			if (AutoBackup.IsRunning())
			{
				return;
			}

			// Button2, "No", is the default, so pressing Enter does not start a backup.
			if (UiHelpers.AskQuestion(resources.GetString("Create_Confirm"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.Center, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ProgressBar.Visible = true;
				EnableOrDisableControls(false);
				CreateBackupButton.Text = resources.GetString("CreateBackupButton_Text_InProgress");
				// Fix spacing
				CreateBackupButton.Width = CreateBackupButton.CalcBestSize().Width + 10;
				backupWorker.RunWorkerAsync();
			}
		}

		private void BackupWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// This runs on the worker thread, which gets the same look and feel and UI culture
				// as the dialog.
				UiHelpers.SetLookAndFeel();
				UiHelpers.SetThreadUICulture();
				e.Result = AutoBackup.Create();
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed, so e.Result stays null. The completion
				// handler's bool pattern treats null as failure.
				UiHelpers.LogError(ex);
			}
		}

		private void BackupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ProgressBar.Visible = false;
			EnableOrDisableControls(true);
			CreateBackupButton.Text = resources.GetString("CreateBackupButton_Text");
			// Fix spacing
			CreateBackupButton.Width = CreateBackupButton.CalcBestSize().Width + 10;
			// Reloading the tree makes the new archive appear.
			PopulateTree();

			if (e.Result is bool created && created)
			{
				UiHelpers.ShowInformation(resources.GetString("CreateBackup_Success"), FormLocation.NearCursor, false);
			}
			else
			{
				UiHelpers.ShowError(resources.GetString("CreateBackup_UnexpectedError"), FormLocation.NearCursor);
			}
		}

		private void BackupPathButton_Click(object sender, EventArgs e)
		{
			// Removes surrounding spaces and trailing backslashes before the folder is used as the
			// dialog's start folder. For example, " D:\Backups\ " becomes "D:\Backups".
			BackupPathEdit.Text = BackupPathEdit.Text.Trim().TrimEnd('\\').Trim();
			FolderSelectDialog dialog = new FolderSelectDialog(resources.GetString("SelectBackupPathDialog_Title"));
			if (Directory.Exists(BackupPathEdit.Text))
			{
				dialog.InitialDirectory = BackupPathEdit.Text;
			}
			if (dialog.Show(Handle))
			{
				// Setting Text fires BackupPathEdit_EditValueChanged, which saves the path and
				// reloads the tree.
				BackupPathEdit.Text = dialog.FileName;
			}
		}

		private void RestoreBackupButton_Click(object sender, EventArgs e)
		{
			// Only file nodes have a PathColumn value. A focused machine node holds nothing there,
			// so the pattern fails and nothing happens.
			if (PreviousBackupsTree.FocusedNode[PathColumn] is string backupPath)
			{
				if (AutoBackup.IsRunning())
				{
					return;
				}

				if (UiHelpers.AskQuestion(resources.GetString("Restore_Confirm"), MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, FormLocation.Center, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					ProgressBar.Visible = true;
					EnableOrDisableControls(false);
					RestoreBackupButton.Text = resources.GetString("RestoreBackupButton_Text_InProgress");
					// Fix spacing
					RestoreBackupButton.Width = RestoreBackupButton.CalcBestSize().Width + 10;
					// The path is handed over as the worker argument, and RestoreWorker_DoWork
					// reads it back from e.Argument.
					restoreWorker.RunWorkerAsync(backupPath);
				}
			}
		}

		private void RestoreWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			UiHelpers.SetLookAndFeel();
			UiHelpers.SetThreadUICulture();
			string backupPath = (string)e.Argument;
			e.Result = AutoBackup.Restore(backupPath);
		}

		private void RestoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ProgressBar.Visible = false;
			EnableOrDisableControls(true);
			RestoreBackupButton.Text = resources.GetString("RestoreBackupButton_Text");
			// Fix spacing
			RestoreBackupButton.Width = RestoreBackupButton.CalcBestSize().Width + 10;
			PopulateTree();

			if ((bool)e.Result)
			{
				// User data is reloaded only after a successful restore, and this runs on the UI
				// thread.
				AutoBackup.ReloadUserData();
				UiHelpers.ShowInformation(resources.GetString("RestoreBackup_Success"), FormLocation.NearCursor, false);
			}
			else
			{
				UiHelpers.ShowError(resources.GetString("RestoreBackup_UnexpectedError"), FormLocation.NearCursor);
			}
		}

		private void EnableOrDisableControls(bool enabled)
		{
			// Only top-level controls are visited. The buttons inside the three flow panels are
			// switched through their panel, which also disables Close while a worker runs.
			foreach (Control control in Controls)
			{
				// Settings locked by policy are never enabled again, whatever the value of enabled.
				// Other controls follow the value of enabled.
				if ((control == EnableAutoBackupCheck && Settings.IsPolicy("autoBackupEnabled")) ||
					((control == BackupPathEdit || control == BackupPathButton) && Settings.IsPolicy("autoBackupPath")) ||
					(control == KeepBackupsEdit && Settings.IsPolicy("autoBackupCount")))
				{
					control.Enabled = false;
					continue;
				}
				control.Enabled = enabled;
			}
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void AutoBackupForm_Shown(object sender, EventArgs e)
		{
			PopulateTree();
		}

		private void AutoBackupForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (backupWorker.IsBusy || restoreWorker.IsBusy)
			{
				// Prevent the user from closing this window while the worker is running (otherwise, backing up or restoring user data might get interrupted)
				e.Cancel = true;
			}
		}

		private void PreviousBackupsTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			// Level 1 means a file node. A machine node, or no focused node at all (null is not
			// equal to 1), disables restore.
			RestoreBackupButton.Enabled = (PreviousBackupsTree.FocusedNode?.Level == 1);
		}

		private void BackupPathEdit_EditValueChanged(object sender, EventArgs e)
		{
			// The trimmed value is what gets saved, while the text box keeps whatever the user
			// typed.
			string path = BackupPathEdit.Text.Trim().TrimEnd('\\').Trim();
			// Unchecking the box here fires its own handler, which writes autoBackupEnabled as
			// false.
			EnableAutoBackupCheck.Enabled = (!string.IsNullOrEmpty(path) && !Settings.IsPolicy("autoBackupEnabled"));
			if (path == "")
			{
				EnableAutoBackupCheck.Checked = false;
			}
			Settings.Write("autoBackupPath", path);
			// The list follows every change to the path, so it empties while the text names no
			// existing folder.
			PopulateTree();
		}

		private void KeepBackupsEdit_EditValueChanged(object sender, EventArgs e)
		{
			// The spin editor limits this to 1–100 with no decimals (mask "n0"), and the value is
			// stored as an int.
			Settings.Write("autoBackupCount", (int)KeepBackupsEdit.Value);
		}

		private void EnableAutoBackupCheck_EditValueChanged(object sender, EventArgs e)
		{
			Settings.Write("autoBackupEnabled", EnableAutoBackupCheck.Checked);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the controls and their layout. The texts set here are replaced from resources in
		/// the constructor. SortColumn and PathColumn are never made visible: SortColumn only
		/// orders rows, in descending order, and PathColumn carries the archive path.
		/// RestoreBackupButton starts disabled, and the marquee starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			Logo = new PictureBox();
			Heading = new LabelControl();
			ButtonPanel = new FlowLayoutPanel();
			CloseButton = new SimpleButton();
			EnableAutoBackupCheck = new CheckEdit();
			BackupPathLabel = new LabelControl();
			BackupPathEdit = new TextEdit();
			BackupPathButton = new SimpleButton();
			KeepBackupsLabel = new LabelControl();
			KeepBackupsEdit = new SpinEdit();
			CreateBackupButton = new SimpleButton();
			CreateBackupPanel = new FlowLayoutPanel();
			PreviousBackupsLabel = new LabelControl();
			PreviousBackupsTree = new DevExpress.XtraTreeList.TreeList();
			FilenameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			CompressedSizeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			SortColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			PathColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			RestoreBackupPanel = new FlowLayoutPanel();
			RestoreBackupButton = new SimpleButton();
			ProgressBar = new MarqueeProgressBarControl();
			DateColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((ISupportInitialize)Logo).BeginInit();
			ButtonPanel.SuspendLayout();
			((ISupportInitialize)EnableAutoBackupCheck.Properties).BeginInit();
			((ISupportInitialize)BackupPathEdit.Properties).BeginInit();
			((ISupportInitialize)KeepBackupsEdit.Properties).BeginInit();
			CreateBackupPanel.SuspendLayout();
			((ISupportInitialize)PreviousBackupsTree).BeginInit();
			RestoreBackupPanel.SuspendLayout();
			((ISupportInitialize)ProgressBar.Properties).BeginInit();
			SuspendLayout();
			//
			// Logo
			//
			Logo.Image = telteZo.Properties.Resources.Logo32;
			Logo.Location = new Point(9, 9);
			Logo.Margin = new Padding(0);
			Logo.Name = "Logo";
			Logo.Size = new Size(32, 32);
			Logo.SizeMode = PictureBoxSizeMode.StretchImage;
			Logo.TabIndex = 4;
			Logo.TabStop = false;
			//
			// Heading
			//
			Heading.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Heading.Appearance.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
			Heading.Appearance.Options.UseFont = true;
			Heading.Appearance.Options.UseTextOptions = true;
			Heading.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			Heading.AutoSizeMode = LabelAutoSizeMode.None;
			Heading.Location = new Point(51, 9);
			Heading.Margin = new Padding(10, 0, 0, 0);
			Heading.Name = "Heading";
			Heading.Size = new Size(500, 32);
			Heading.TabIndex = 5;
			Heading.Text = "Northwind Slides can create daily backups of your user data for you, including My Elements, keyboard shortcuts, etc.";
			//
			// ButtonPanel
			//
			ButtonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ButtonPanel.BackColor = Color.Transparent;
			ButtonPanel.Controls.Add(CloseButton);
			ButtonPanel.FlowDirection = FlowDirection.RightToLeft;
			ButtonPanel.Location = new Point(297, 387);
			ButtonPanel.Margin = new Padding(0, 10, 0, 0);
			ButtonPanel.Name = "ButtonPanel";
			ButtonPanel.Size = new Size(254, 23);
			ButtonPanel.TabIndex = 11;
			//
			// CloseButton
			//
			CloseButton.DialogResult = DialogResult.Cancel;
			CloseButton.Location = new Point(192, 0);
			CloseButton.Margin = new Padding(10, 0, 0, 0);
			CloseButton.Name = "CloseButton";
			CloseButton.Size = new Size(62, 23);
			CloseButton.TabIndex = 8;
			CloseButton.Text = "&Close";
			CloseButton.Click += CloseButton_Click;
			//
			// EnableAutoBackupCheck
			//
			EnableAutoBackupCheck.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			EnableAutoBackupCheck.Location = new Point(51, 53);
			EnableAutoBackupCheck.Name = "EnableAutoBackupCheck";
			EnableAutoBackupCheck.Properties.Caption = "Enable automatic daily backups";
			EnableAutoBackupCheck.Size = new Size(200, 19);
			EnableAutoBackupCheck.TabIndex = 12;
			//
			// BackupPathLabel
			//
			BackupPathLabel.Location = new Point(51, 84);
			BackupPathLabel.Name = "BackupPathLabel";
			BackupPathLabel.Size = new Size(254, 13);
			BackupPathLabel.TabIndex = 13;
			BackupPathLabel.Text = "Backup path (e.g. OneDrive, Google Drive, Dropbox)";
			//
			// BackupPathEdit
			//
			BackupPathEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			BackupPathEdit.Location = new Point(51, 104);
			BackupPathEdit.Name = "BackupPathEdit";
			BackupPathEdit.Size = new Size(463, 20);
			BackupPathEdit.TabIndex = 14;
			//
			// BackupPathButton
			//
			BackupPathButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			BackupPathButton.Location = new Point(515, 104);
			BackupPathButton.Name = "BackupPathButton";
			BackupPathButton.Size = new Size(36, 20);
			BackupPathButton.TabIndex = 15;
			BackupPathButton.Text = "...";
			BackupPathButton.Click += BackupPathButton_Click;
			//
			// KeepBackupsLabel
			//
			KeepBackupsLabel.Location = new Point(51, 130);
			KeepBackupsLabel.Name = "KeepBackupsLabel";
			KeepBackupsLabel.Size = new Size(200, 13);
			KeepBackupsLabel.TabIndex = 13;
			KeepBackupsLabel.Text = "Number of backups to keep (per machine)";
			//
			// KeepBackupsEdit
			//
			KeepBackupsEdit.EditValue = new decimal(2);
			KeepBackupsEdit.Location = new Point(51, 149);
			KeepBackupsEdit.Name = "KeepBackupsEdit";
			KeepBackupsEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
			KeepBackupsEdit.Properties.Mask.EditMask = "n0";
			KeepBackupsEdit.Properties.MaxValue = new decimal(100);
			KeepBackupsEdit.Properties.MinValue = new decimal(1);
			KeepBackupsEdit.Size = new Size(45, 20);
			KeepBackupsEdit.TabIndex = 16;
			//
			// CreateBackupButton
			//
			CreateBackupButton.Location = new Point(142, 0);
			CreateBackupButton.Margin = new Padding(0);
			CreateBackupButton.Name = "CreateBackupButton";
			CreateBackupButton.Size = new Size(124, 23);
			CreateBackupButton.TabIndex = 17;
			CreateBackupButton.Text = "Create Backup &Now";
			CreateBackupButton.Click += CreateBackupButton_Click;
			//
			// CreateBackupPanel
			//
			CreateBackupPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			CreateBackupPanel.Controls.Add(CreateBackupButton);
			CreateBackupPanel.FlowDirection = FlowDirection.RightToLeft;
			CreateBackupPanel.Location = new Point(285, 51);
			CreateBackupPanel.Margin = new Padding(0);
			CreateBackupPanel.Name = "CreateBackupPanel";
			CreateBackupPanel.Size = new Size(266, 23);
			CreateBackupPanel.TabIndex = 18;
			//
			// PreviousBackupsLabel
			//
			PreviousBackupsLabel.Location = new Point(51, 184);
			PreviousBackupsLabel.Name = "PreviousBackupsLabel";
			PreviousBackupsLabel.Size = new Size(83, 13);
			PreviousBackupsLabel.TabIndex = 13;
			PreviousBackupsLabel.Text = "Previous backups";
			//
			// PreviousBackupsTree
			//
			PreviousBackupsTree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			PreviousBackupsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { FilenameColumn, DateColumn, CompressedSizeColumn, SortColumn, PathColumn });
			PreviousBackupsTree.Cursor = Cursors.Default;
			PreviousBackupsTree.Location = new Point(51, 204);
			PreviousBackupsTree.Name = "PreviousBackupsTree";
			PreviousBackupsTree.OptionsBehavior.Editable = false;
			PreviousBackupsTree.OptionsBehavior.ReadOnly = true;
			PreviousBackupsTree.OptionsCustomization.AllowFilter = false;
			PreviousBackupsTree.OptionsSelection.EnableAppearanceFocusedCell = false;
			PreviousBackupsTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
			PreviousBackupsTree.OptionsView.ShowHorzLines = false;
			PreviousBackupsTree.OptionsView.ShowIndicator = false;
			PreviousBackupsTree.OptionsView.ShowVertLines = false;
			PreviousBackupsTree.Size = new Size(500, 135);
			PreviousBackupsTree.TabIndex = 19;
			PreviousBackupsTree.FocusedNodeChanged += PreviousBackupsTree_FocusedNodeChanged;
			//
			// FilenameColumn
			//
			FilenameColumn.Caption = "Filename";
			FilenameColumn.FieldName = "Filename";
			FilenameColumn.Name = "FileNameColumn";
			FilenameColumn.Visible = true;
			FilenameColumn.VisibleIndex = 0;
			FilenameColumn.Width = 257;
			//
			// CompressedSizeColumn
			//
			CompressedSizeColumn.AppearanceCell.Options.UseTextOptions = true;
			CompressedSizeColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			CompressedSizeColumn.AppearanceHeader.Options.UseTextOptions = true;
			CompressedSizeColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			CompressedSizeColumn.Caption = "Compressed Size";
			CompressedSizeColumn.FieldName = "Compressed Size";
			CompressedSizeColumn.Name = "CompressedSizeColumn";
			CompressedSizeColumn.Visible = true;
			CompressedSizeColumn.VisibleIndex = 2;
			CompressedSizeColumn.Width = 128;
			//
			// SortColumn
			//
			SortColumn.Caption = "Sort";
			SortColumn.FieldName = "Sort";
			SortColumn.Name = "SortColumn";
			SortColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			SortColumn.SortOrder = SortOrder.Descending;
			//
			// PathColumn
			//
			PathColumn.Caption = "Path";
			PathColumn.FieldName = "Path";
			PathColumn.Name = "PathColumn";
			//
			// RestoreBackupPanel
			//
			RestoreBackupPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			RestoreBackupPanel.Controls.Add(RestoreBackupButton);
			RestoreBackupPanel.FlowDirection = FlowDirection.RightToLeft;
			RestoreBackupPanel.Location = new Point(51, 342);
			RestoreBackupPanel.Margin = new Padding(0);
			RestoreBackupPanel.Name = "RestoreBackupPanel";
			RestoreBackupPanel.Size = new Size(500, 23);
			RestoreBackupPanel.TabIndex = 18;
			//
			// RestoreBackupButton
			//
			RestoreBackupButton.Enabled = false;
			RestoreBackupButton.Location = new Point(337, 0);
			RestoreBackupButton.Margin = new Padding(0);
			RestoreBackupButton.Name = "RestoreBackupButton";
			RestoreBackupButton.Size = new Size(163, 23);
			RestoreBackupButton.TabIndex = 17;
			RestoreBackupButton.Text = "&Restore Backup";
			RestoreBackupButton.Click += RestoreBackupButton_Click;
			//
			// ProgressBar
			//
			ProgressBar.EditValue = 0;
			ProgressBar.Location = new Point(51, 392);
			ProgressBar.Name = "ProgressBar";
			ProgressBar.Size = new Size(224, 18);
			ProgressBar.TabIndex = 20;
			ProgressBar.Visible = false;
			//
			// DateColumn
			//
			DateColumn.Caption = "Date";
			DateColumn.FieldName = "Date";
			DateColumn.Format.FormatString = "d";
			DateColumn.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
			DateColumn.Name = "DateColumn";
			DateColumn.Visible = true;
			DateColumn.VisibleIndex = 1;
			DateColumn.Width = 113;
			//
			// AutoBackupForm
			//
			Appearance.BackColor = Color.White;
			Appearance.Options.UseBackColor = true;
			AutoScaleDimensions = new SizeF(96f, 96f);
			AutoScaleMode = AutoScaleMode.Dpi;
			CancelButton = CloseButton;
			ClientSize = new Size(563, 423);
			Controls.Add(ProgressBar);
			Controls.Add(PreviousBackupsTree);
			Controls.Add(RestoreBackupPanel);
			Controls.Add(KeepBackupsEdit);
			Controls.Add(BackupPathButton);
			Controls.Add(BackupPathEdit);
			Controls.Add(PreviousBackupsLabel);
			Controls.Add(KeepBackupsLabel);
			Controls.Add(BackupPathLabel);
			Controls.Add(EnableAutoBackupCheck);
			Controls.Add(ButtonPanel);
			Controls.Add(Heading);
			Controls.Add(Logo);
			Controls.Add(CreateBackupPanel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = telteZo.Properties.Resources.Logo;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AutoBackupForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Automatic Backups";
			FormClosing += AutoBackupForm_FormClosing;
			Shown += AutoBackupForm_Shown;
			((ISupportInitialize)Logo).EndInit();
			ButtonPanel.ResumeLayout(false);
			((ISupportInitialize)EnableAutoBackupCheck.Properties).EndInit();
			((ISupportInitialize)BackupPathEdit.Properties).EndInit();
			((ISupportInitialize)KeepBackupsEdit.Properties).EndInit();
			CreateBackupPanel.ResumeLayout(false);
			((ISupportInitialize)PreviousBackupsTree).EndInit();
			RestoreBackupPanel.ResumeLayout(false);
			((ISupportInitialize)ProgressBar.Properties).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
