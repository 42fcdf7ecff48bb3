/*
 * A tile that shows one downloaded image file with a checkbox, built either from a WebView2
 * download operation or from an existing file path. Every constructor first shows a loading
 * picture scaled to the picture box width. Assigning DownloadOperation either renders the file at
 * once when the download is complete, or sets the progress bar percentage. UpdateImage must be
 * called once FilePath points at the finished file; it scales the image, resizes the control and
 * replaces the progress bar with the checkbox. Hovering shows the file name, size and pixel
 * dimensions.
 */
using Alphaleonis.Win32.Filesystem;
using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace telteZo.Modules.ImageWizard {
	public class ImageWizardDownload : UserControl {
		/// <summary>
		/// Tiles built from a plain file path have no operation, so they report Completed.
		/// </summary>
		public CoreWebView2DownloadState State => DownloadOperation?.State ?? CoreWebView2DownloadState.Completed;
		public string FilePath { get; private set; }
		public string FileName => Path.GetFileName(FilePath);
		public CoreWebView2DownloadOperation DownloadOperation {
			private get => downloadOperation;
			set {
				downloadOperation = value;
				if( downloadOperation.State == CoreWebView2DownloadState.Completed ) {
					UpdateImage();
				} else {
					if( downloadOperation.TotalBytesToReceive is ulong total and > 0
						) {
						// Multiplying before dividing keeps the integer percentage from truncating
						// to zero, e.g. 512 of 2048 bytes gives 51200 / 2048 = 25.
						progress.EditValue = (ulong)(downloadOperation.BytesReceived * 100) / total;
					} else {
						// A null or zero total means the size is unknown, so no percentage can be
						// shown.
						progress.Visible = false;
					}
				}
			}
		}
		public void UpdateImage() {
			// Now that the file path is final, show the file
			int width = image.Width;
			int height;
			if( FilePath.ToLowerInvariant().EndsWith(".svg") ) {
				// SVG
				using Stream stream = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				// SVG files have no pixel size, so the dimensions label stays hidden.
				dimensions = null;
				var svg = Svg.SvgDocument.Open<Svg.SvgDocument>(stream);
				// Height keeps the aspect ratio: a 100 px wide box and a 200 x 150 SVG give 75.
				height = (int)(image.Width * svg.Height / svg.Width);
				image.Image = svg.Draw(width, height);
			} else {
				// Bitmap
				using Image origImage = Image.FromFile(FilePath);
				dimensions = $"{origImage.Width} x {origImage.Height}";
				// Integer division truncates: width 100 and a 1920 x 1080 bitmap give 108000 /
				// 1920 = 56.
				height = image.Width * origImage.Height / origImage.Width;
				// A scaled copy is drawn so the original, which Image.FromFile keeps locked, can
				// be disposed.
				Image newImage = new Bitmap(width, height);
				using( Graphics graphics = Graphics.FromImage(newImage) ) {
					graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					graphics.DrawImage(origImage, 0, 0, width, height);
				}
				image.Image = newImage;
			}
			dimensionsLabel.Visible = dimensions != null;
			dimensionsLabel.Text = dimensions;
			image.Height = height;
			// Height is the vertical padding plus the image, plus the label only when it is shown.
			ClientSize = new Size(ClientSize.Width, Padding.Top + height + Padding.Bottom + (dimensions != null ? dimensionsLabel.Height : 0) );
			// Move the check button to the new center of the image
			check.Top = ClientSize.Height / 2 - check.Height / 2;
			// Swap out progress bar for check
			progress.Visible = false;
			check.Visible = true;
		}
		public bool Checked {
			get => check.Checked;
			set {
				check.Checked = value;
			}
		}
		public ImageWizardDownload()
			: base() {
			InitializeComponent();
			// Show loading image
			using 
			Image origImage = telteZo.Resources.Modules.ImageWizard.ImageWizardForm.Loading;
			// The loading picture is drawn as a square as wide as the picture box.
			Image newImage = new Bitmap(image.Width, image.Width);
			using( Graphics graphics = Graphics.FromImage(newImage) ) {
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.DrawImage(origImage, 0, 0, image.Width, image.Width);
			}
			image.Image = newImage;
			ClientSize = new Size(ClientSize.Width, Padding.Top + image.Width + Padding.Bottom);
		}
		public ImageWizardDownload( CoreWebView2DownloadOperation item )
			: this() {
			// The path is set before the operation, because a completed operation renders the file
			// at once.
			FilePath = item.ResultFilePath;
			this.DownloadOperation = item;
		}
		public ImageWizardDownload( string filePath )
			: this() {
			// The image is not rendered here; the caller must call UpdateImage.
			this.FilePath = filePath;
		}
		/// <summary>
		/// Only file names are compared, ignoring folders and letter case.
		/// </summary>
		public bool FileNameEquals( string path ) => Path.GetFileName(path).Equals(FileName, StringComparison.OrdinalIgnoreCase);

		private void Image_Paint( object sender, PaintEventArgs e ) {
			// Border around the image (helps for transparent images)
			e.Graphics.DrawRectangle(Pens.White, 0, 0, image.Width - 1, image.Height - 1);
		}
		private void Image_MouseDown( object sender, MouseEventArgs e ) {
			check.Checked = !check.Checked;
		}

		ToolTip tooltip;
		private void Image_MouseHover( object sender, EventArgs e ) {
			// The previous tooltip is disposed so repeated hovers do not pile up instances.
			tooltip?.Dispose();
			tooltip = new ToolTip();
			tooltip.BackColor = Color.LightGray;
			string size = null;
			if( downloadOperation?.TotalBytesToReceive is ulong total and > 0 ) {
				// Bytes become megabytes rounded to one decimal, e.g. 1572864 gives 1.5 MB.
				string totalText = String.Format("{0} MB", Math.Round(total / 1024m / 1024m, 1));
				string receivedText = String.Format("{0} MB", Math.Round(downloadOperation.BytesReceived/ 1024m / 1024m, 1));
				size = downloadOperation.State == CoreWebView2DownloadState.Completed ? totalText : $"{receivedText} / {totalText}";
			}
			// Empty parts are dropped, so a finished SVG from a file path shows only its name.
			tooltip.SetToolTip(image, string.Join(Environment.NewLine, new string[] { FileName, size, dimensions }.Where(s => !string.IsNullOrEmpty(s))));

		}

		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private PictureBox image;
		private DevExpress.XtraEditors.CheckEdit check;
		private DevExpress.XtraEditors.ProgressBarControl progress;
		private DevExpress.XtraEditors.LabelControl dimensionsLabel;

		private IContainer components = null;
		private CoreWebView2DownloadOperation downloadOperation;
		private string dimensions;

		private void InitializeComponent() {
			this.image = new PictureBox();
			this.check = new DevExpress.XtraEditors.CheckEdit();
			this.progress = new DevExpress.XtraEditors.ProgressBarControl();
			this.dimensionsLabel = new DevExpress.XtraEditors.LabelControl();
			( (ISupportInitialize)(this.image) ).BeginInit();
			( (ISupportInitialize)(this.check.Properties) ).BeginInit();
			( (ISupportInitialize)(this.progress.Properties) ).BeginInit();
			this.SuspendLayout();
			// 
			// image
			// 
			this.image.Dock = DockStyle.Top;
			this.image.Location = new Point(25, 3);
			this.image.Name = "image";
			this.image.Size = new Size(100, 84);
			this.image.SizeMode = PictureBoxSizeMode.Zoom;
			this.image.TabIndex = 1;
			this.image.TabStop = false;
			this.image.Paint += Image_Paint;
			this.image.MouseDown += Image_MouseDown;
			this.image.MouseHover += Image_MouseHover;
			// 
			// check
			// 
			this.check.EditValue = true;
			this.check.Location = new Point(6, 47);
			this.check.Name = "check";
			this.check.Properties.Caption = "";
			this.check.Size = new Size(19, 19);
			this.check.TabIndex = 2;
			this.check.Visible = false;
			// 
			// progress
			// 
			this.progress.Dock = DockStyle.Bottom;
			this.progress.Location = new Point(25, 93);
			this.progress.Name = "progress";
			this.progress.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.progress.Size = new Size(100, 10);
			this.progress.TabIndex = 3;
			// 
			// dimensionsLabel
			// 
			this.dimensionsLabel.Appearance.Options.UseTextOptions = true;
			this.dimensionsLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.dimensionsLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.dimensionsLabel.Dock = DockStyle.Bottom;
			this.dimensionsLabel.Location = new Point(25, 80);
			this.dimensionsLabel.Name = "dimensionsLabel";
			this.dimensionsLabel.Size = new Size(100, 13);
			this.dimensionsLabel.TabIndex = 4;
			this.dimensionsLabel.Visible = false;
			// 
			// ImageWizardDownload
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.dimensionsLabel);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.image);
			this.Controls.Add(this.check);
			this.Name = "ImageWizardDownload";
			this.Padding = new Padding(25, 3, 3, 3);
			this.Size = new Size(128, 106);
			( (ISupportInitialize)(this.image) ).EndInit();
			( (ISupportInitialize)(this.check.Properties) ).EndInit();
			( (ISupportInitialize)(this.progress.Properties) ).EndInit();
			this.ResumeLayout(false);

		}

	}
}
