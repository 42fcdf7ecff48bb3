// Stands in for DevExpress.XtraEditors.Registrator.EditorRegistrationInfo: the registry editors look their parts up in.
namespace DevExpress.XtraEditors.Registrator
{
    public class EditorRegistrationInfo
    {
        public static EditorRegistrationInfo Default { get; } = new EditorRegistrationInfo();

        public EditorClassInfoCollection Editors { get; } = new EditorClassInfoCollection();
    }
}
