using System.Windows.Forms;
using DevExpress.XtraEditors;
using eePointShortcuts;
using DevExpress.XtraBars;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using eeNETcore;
using DevExpress.LookAndFeel;
using eeNETskin;
using talraNex;
using telteZo.Properties;
using eeNETshapes;
using telteZo.Shortcuts;
using eeShared.Api.v2;
using Aspose.Slides;
using System.Web;
using eeShared;
using eeShared.Api.Data.v2;
using telteZo.Modules.SmartConnector;
using telteZo.Modules.Review.Controls;
using DevExpress.XtraEditors.Repository;
using telteZo.Modules.Review;

namespace telteZo.Modules.Review
{
    /// <summary>
    /// No explicit values: Comments is 0 and so is the default.
    /// </summary>
    public enum ReviewType
    {
        Comments,
        Stickers
    }
}
