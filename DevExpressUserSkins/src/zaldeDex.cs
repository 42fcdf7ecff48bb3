/*
 * Supplies two skin entries, each as a new two-element string array on every read: a name, then
 * its lowercase form ending in a period.
 */
namespace DevExpress.UserSkins {
    public class zaldeDex {
        public zaldeDex() {
        }
        public string[] SkinInfo1 {
            get { return new string[] { "Efficient Elements", "efficient elements." }; }
        }
        public string[] SkinInfo2 {
            get { return new string[] { "Efficient Elements Borderless", "efficient elements borderless." }; }
        }
    }
}
