// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemPopupGalleryEdit: the settings of a PopupGalleryEdit and its gallery.
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupGalleryEdit : RepositoryItemButtonEdit
    {
        public BaseGallery Gallery { get; } = new BaseGallery();

        public event QueryDisplayTextEventHandler QueryDisplayText;

        /// <summary>The text shown for a value: the handlers' text, else the captions of its gallery items.</summary>
        public string GetDisplayText(object editValue, string defaultText)
        {
            var e = new QueryDisplayTextEventArgs(editValue, defaultText);
            QueryDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }
    }
}
