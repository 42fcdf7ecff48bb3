/*
 * Declares ReviewType with implicit values Comments = 0 and Stickers = 1, so default(ReviewType)
 * and an unset field both read as Comments.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using PPT = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;
using DevExpress.LookAndFeel;
using talraNex;
using telteZo.Properties;
using telteZo.Shortcuts;
using System.Web;
using DevExpress.XtraEditors.Repository;
using telteZo.Modules.Review;

namespace telteZo.Modules.Review
{
    public enum ReviewType
    {
        Comments,
        Stickers
    }
}
