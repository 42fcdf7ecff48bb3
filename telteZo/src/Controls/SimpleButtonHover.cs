/*
 * A DevExpress SimpleButton that shows one of three assigned images, chosen by its hover and press
 * state.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace telteZo.Controls
{
    [System.ComponentModel.ToolboxItem(true)]
    public class SimpleButtonHover : SimpleButton
    {
        public Image ImageNormal { get; set; }
        public Image ImageHover { get; set; }
        public Image ImagePressed { get; set; }

        /// <summary>
        /// The custom view info is what makes the images swap, because its UpdateObjectState
        /// assigns them.
        /// </summary>
        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new SimpleButtonHoverViewInfo(this);
        }
    }

    public class SimpleButtonHoverViewInfo : SimpleButtonViewInfo
    {
        public SimpleButtonHoverViewInfo(SimpleButton owner) : base(owner) { }

        /// <summary>
        /// After the base class computes State, the matching image is copied to Image. Normal or
        /// Selected uses ImageNormal, Hot with or without Selected uses ImageHover, and
        /// Hot|Pressed|Selected uses ImagePressed. Any other combination leaves the previous image
        /// in place.
        /// </summary>
        protected override bool UpdateObjectState()
        {
            bool result = base.UpdateObjectState();

            SimpleButtonHover hover = (SimpleButtonHover)OwnerControl;

            if (State == DevExpress.Utils.Drawing.ObjectState.Normal || State == DevExpress.Utils.Drawing.ObjectState.Selected)
                hover.Image = hover.ImageNormal;
            else if (State == DevExpress.Utils.Drawing.ObjectState.Hot || State == (DevExpress.Utils.Drawing.ObjectState.Hot | DevExpress.Utils.Drawing.ObjectState.Selected))
                hover.Image = hover.ImageHover;
            else if (State == (DevExpress.Utils.Drawing.ObjectState.Hot | DevExpress.Utils.Drawing.ObjectState.Pressed | DevExpress.Utils.Drawing.ObjectState.Selected))
                hover.Image = hover.ImagePressed;

            return result;
        }
    }
}
