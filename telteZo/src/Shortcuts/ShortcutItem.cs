/*
 * Holds one shortcut entry with its ID, parent ID, image index, label and an optional Shortcut.
 * Two entries compare equal when their IDs match.
 */
namespace telteZo.Shortcuts {
    public class ShortcutItem {
        public string ID { get; set; }
        public string ParentID { get; set; }
        public int ImageIndex { get; set; }
        public string Label { get; set; }
        public Shortcut Shortcut { get; set; }

        public string Keys {
            get {
                // Keys is the empty string when no Shortcut is set, as for the "PPT" and "EE" ids.
                if (Shortcut == null) return "";
                return Shortcut.Text;
            }
        }

        public ShortcutItem(string id, string parentId, int imageIndex, string label, Shortcut shortcut = null) {
            ID = id;
            ParentID = parentId;
            ImageIndex = imageIndex;
            Label = label;

            if (shortcut != null) {
                Shortcut = shortcut;
            } else {
                // With no shortcut passed in, one is built from the id. The ids "PPT" and "EE" are
                // the exception and keep a null Shortcut.
                if (id != "PPT" && id != "EE") Shortcut = new Shortcut(id);
            }
        }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            if (obj == this) return true;
            // The exact runtime type must match, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) return false;

            return Equals(obj as ShortcutItem);
        }

        public bool Equals(ShortcutItem other) {
            if (other == null) return false;

            // Only ID is compared. Label, image and shortcut play no part.
            return other.ID == ID;
        }
    }
}
