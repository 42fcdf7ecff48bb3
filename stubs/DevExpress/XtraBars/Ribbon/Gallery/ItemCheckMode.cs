// Stands in for DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode: how clicking checks gallery items.
namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public enum ItemCheckMode { None, SingleCheck, SingleRadio, Multiple, SingleCheckInGroup, SingleRadioInGroup, MultipleInGroup }
}
