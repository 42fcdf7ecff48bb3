using DevExpress.XtraEditors.Repository;

namespace telteZo.Controls
{
    /// <summary>
    /// In-grid editor that shows only its drop button and opens the popup container that its
    /// QueryPopUp handler assigns.
    /// </summary>
    public class RepositoryItemDropButtonEdit : RepositoryItemPopupContainerEdit
    {
    }
}
