/*
 * Swaps the picture with the pointer. The logo shows at rest, a close image shows while the
 * pointer hovers and after a button is released, and a pressed image shows while a button is held
 * down. Each handler calls Refresh so the new image paints at once.
 */
namespace telteZo.Modules.SmartElements.Controls
{
    public class LogoPictureBox : System.Windows.Forms.PictureBox
    {
        public LogoPictureBox()
        {
            Image = Properties.Resources.Logo20;

            MouseEnter += LogoEdit_MouseEnter;
            MouseLeave += LogoEdit_MouseLeave;
            MouseDown += LogoEdit_MouseDown;
            MouseUp += LogoEdit_MouseUp;
        }

        /// <summary>
        /// A release restores the hover image rather than the logo; the logo returns only on
        /// MouseLeave.
        /// </summary>
        private void LogoEdit_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Image = Resources.Modules.SmartElements.SmartElements.Close;
            Refresh();
        }

        private void LogoEdit_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Image = Resources.Modules.SmartElements.SmartElements.Close_Clicked;
            Refresh();
        }

        private void LogoEdit_MouseLeave(object sender, System.EventArgs e)
        {
            Image = Properties.Resources.Logo20;
            Refresh();
        }

        private void LogoEdit_MouseEnter(object sender, System.EventArgs e)
        {
            Image = Resources.Modules.SmartElements.SmartElements.Close;
            Refresh();
        }
    }
}
