using System.Windows.Forms;
using telteZo.Core;
using Tests.Start;
using Xunit;

namespace Tests.Ribbon
{
    /// <summary>
    /// The ribbon's style and layout controls: the deck's style name, shortened on the button,
    /// and the layout hint.
    /// </summary>
    [Collection("AddIn")]
    public class RibbonTests
    {
        private readonly AddInHost host;

        public RibbonTests(AddInHost host)
        {
            this.host = host;
            AddInHost.SetLicenseStatus(LicenseManager.Status.LicenseValid);
        }

        [Fact]
        public void TheStyleNameIsShortenedOnTheButtonAndWholeInItsTip()
        {
            var pres = host.App.Presentations.Add();
            pres.Tags.Add("RENDAVO_STYLE_NAME", "CorporateDesignLong");
            var control = new AddInHost.RibbonControl("telteZo.Ribbon.StyleInfo-1", "", host.App.ActiveWindow);
            // "CorporateDesignLong" has 19 characters. The label keeps the first 13 and adds an
            // ellipsis, while the screentip keeps the whole name.
            Assert.Equal("CorporateDesi…", host.AddIn.GetLabel(control));
            Assert.Equal("CorporateDesignLong", host.AddIn.GetScreentip(control));
            // With no window on the control, the label reads "Protected" instead of a style name.
            Assert.Equal("Protected", host.AddIn.GetLabel(new AddInHost.RibbonControl("telteZo.Ribbon.StyleInfo-1", "", null)));
        }

        [Fact]
        public void TheLayoutButtonExplainsItself()
        {
            host.App.Presentations.Add();
            string shown = null;
            AddInHost.WhenFormOpens<telteZo.Forms.Message>(message =>
            {
                shown = message.Controls.Find("TextLabel", true)[0].Text;
                // A dialog result closes the modal message, so the click can return.
                message.DialogResult = DialogResult.OK;
            });
            host.Click("telteZo.Ribbon.LayoutInfo-1");
            // The label shows the text key LayoutInfo_ToolTipText as it stands.
            Assert.Equal("LayoutInfo_ToolTipText", shown);
        }
    }
}
