/*
 * Shows a payload as a QR code in a fixed dialog that sizes itself to the image. The constructor
 * renders the code once, with error correction level Q and the 64-pixel logo drawn in the middle.
 * The closed handler disposes that bitmap, so the image lives only as long as the form.
 */
using System.Drawing;
using System.Windows.Forms;
using QRCoder;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Properties;

namespace telteZo.Forms
{
    public partial class QR : XtraForm
    {
        /// <summary>
        /// Pixels per QR module before the value passes through UiHelpers.Zoom with this window's
        /// handle.
        /// </summary>
        private const int PIXELS_PER_MODULE = 4;
        private const int LOGO_SIZE = 15;

        public QR(string payload)
        {
            InitializeComponent();

            using (var qrGenerator = new QRCodeGenerator())
            using (var qrCodeData = qrGenerator.CreateQrCode(payload, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default))
            using (var qrCode = new QRCode(qrCodeData))
            {
                QRPictureBox.Image = qrCode.GetGraphic(UiHelpers.Zoom(PIXELS_PER_MODULE, Handle), Color.Black, Color.White, Properties.Resources.Logo64, LOGO_SIZE, 0, true);

                // The image's left offset is added on both sides, so a 200-pixel image at Left 13
                // gives a 226-pixel square client area.
                var size = QRPictureBox.Width + 2 * QRPictureBox.Left;
                ClientSize = new Size(size, size);
            }
        }

        private void QR_FormClosed(object sender, FormClosedEventArgs e)
        {
            QRPictureBox.Image.Dispose();
        }
    }
}
