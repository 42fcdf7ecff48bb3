// Stands in for DevExpress.XtraSplashScreen.SplashScreenManager: shows a wait form over its parent and passes it
// caption and description; shows overlays over controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager : Component
    {
        private readonly Form parent;
        private readonly Type formType;

        public SplashScreenManager() { }

        /// <summary>
        /// The fade flags are ignored here, so no fade-in or fade-out is shown, unlike DevExpress.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            parent = parentForm;
            formType = splashFormType;
        }

        /// <summary>The manager whose form is shown now.</summary>
        public static SplashScreenManager Default { get; private set; }

        public int ClosingDelay { get; set; }

        public Form ActiveSplashForm { get; private set; }
        public bool IsSplashFormVisible => ActiveSplashForm != null && ActiveSplashForm.Visible;

        public void ShowWaitForm()
        {
            if (IsSplashFormVisible || formType == null) return;
            ActiveSplashForm = (Form)Activator.CreateInstance(formType);
            if (parent != null) { ActiveSplashForm.StartPosition = FormStartPosition.CenterParent; ActiveSplashForm.Show(parent); }
            else ActiveSplashForm.Show();
            Default = this;
        }

        public void CloseWaitForm()
        {
            ActiveSplashForm?.Close();
            ActiveSplashForm = null;
            if (Default == this) Default = null;
        }

        public void SetWaitFormCaption(string caption) { (ActiveSplashForm as WaitForm)?.SetCaption(caption); }

        public void SetWaitFormDescription(string description) { (ActiveSplashForm as WaitForm)?.SetDescription(description); }

        public void SendCommand(Enum cmd, object arg) { (ActiveSplashForm as WaitForm)?.ProcessCommand(cmd, arg); }

        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened, SplashFormStartPosition startPosition, Point location, ParentFormState parentFormState)
        {
            if (Default != null && Default.IsSplashFormVisible) { if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("A splash form is already shown."); return; }
            var m = new SplashScreenManager(parentForm, formType, useFadeIn, useFadeOut);
            m.ShowWaitForm();
            if (startPosition == SplashFormStartPosition.Manual) m.ActiveSplashForm.Location = location;
        }

        public static void ShowForm(Type formType) => ShowForm(null, formType, false, false, false, SplashFormStartPosition.Default, Point.Empty, ParentFormState.Unlocked);

        public static void CloseForm() { Default?.CloseWaitForm(); }

        /// <summary>
        /// The flag is ignored here, whereas DevExpress throws when it is true and no form is open.
        /// </summary>
        public static void CloseForm(bool throwExceptionIfAlreadyClosed) { CloseForm(); }

        /// <summary>Covers the control with a panel the painter draws on, until the handle is closed.</summary>
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, bool? fadeIn = null, bool? fadeOut = null, Color? backColor = null, Color? foreColor = null, int? opacity = null, Image image = null, OverlayWindowPainterBase customPainter = null)
        {
            // Only the owner and painter are used; colors, opacity, image and fades are ignored,
            // unlike DevExpress.
            var handle = new OverlayHandle(owner, customPainter);
            return handle;
        }

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle) { handle?.Close(); }

        private class OverlayHandle : IOverlaySplashScreenHandle
        {
            private readonly Panel panel;

            public OverlayHandle(Control owner, OverlayWindowPainterBase painter)
            {
                panel = new Panel { Bounds = owner.Bounds, BackColor = owner.BackColor };
                panel.Paint += (s, e) => painter?.DrawOverlay(new OverlayWindowCustomDrawContext(new DevExpress.Utils.Drawing.GraphicsCache(e.Graphics), panel.ClientRectangle));
                if (owner.Parent != null) { owner.Parent.Controls.Add(panel); panel.BringToFront(); }
            }

            public void Close()
            {
                panel.Parent?.Controls.Remove(panel);
                panel.Dispose();
            }
        }
    }
}
