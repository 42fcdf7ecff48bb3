namespace telteZo.Modules.AlignPosition
{
	partial class SwitchObjects
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.PictureBox Logo;
		private DevExpress.XtraEditors.LabelControl Heading;
		private System.Windows.Forms.FlowLayoutPanel ButtonPanel;
		private DevExpress.XtraEditors.SimpleButton CloseButton;
		private DevExpress.XtraEditors.SimpleButton OkButton;
		private DevExpress.XtraEditors.CheckEdit RadioLeft;
		private DevExpress.XtraEditors.CheckEdit RadioCenter;
		private DevExpress.XtraEditors.CheckEdit RadioRight;
		private DevExpress.XtraEditors.CheckEdit RadioBottom;
		private DevExpress.XtraEditors.CheckEdit RadioTop;
		private DevExpress.XtraEditors.CheckEdit RadioMiddle;
		private DevExpress.XtraEditors.CheckEdit CheckZ;
		private DevExpress.XtraEditors.CheckEdit CheckY;
		private DevExpress.XtraEditors.CheckEdit CheckX;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.PictureBox SwapHorizontallyImage;
		private System.Windows.Forms.PictureBox SwapVerticallyImage;
		private System.Windows.Forms.PictureBox SwapLayerImage;
	}
}
