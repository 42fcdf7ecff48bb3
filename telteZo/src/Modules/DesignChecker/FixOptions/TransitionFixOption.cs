/*
 * Fix option for a slide transition entry effect, displayed by using the enum member's name as a
 * localized resource key.
 */
using Microsoft.Office.Interop.PowerPoint;
using static telteZo.Resources.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class TransitionFixOption : FixOption {
		public PpEntryEffect EntryEffect { get; private set; }

		public TransitionFixOption(string label, bool autoFix, PpEntryEffect entryEffect)
			: base(label, autoFix) {
			this.EntryEffect = entryEffect;
		}

		public override string ToString() {
			return ResourceManager.GetString(this.EntryEffect.ToString());
		}
	}
}
