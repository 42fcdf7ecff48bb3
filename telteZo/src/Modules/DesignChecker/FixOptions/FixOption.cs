/*
 * Base fix option holding a label shown by ToString, an auto-fix flag, a delete flag and the
 * findings it applies to. Subclasses add their own payload and often their own display text.
 */
using System.Collections.Generic;
using telteZo.Modules.DesignChecker.Findings;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class FixOption {
		public string Label { get; private set; }
		public bool AutoFix { get; set; }
		public List<Finding> Findings { get; set; }
		public object Value { get; private set; }
		public bool Delete { get; private set; }

		public FixOption(string label = "", bool autoFix = true, bool delete = false) {
			this.Label = label;
			this.AutoFix = autoFix;
			this.Delete = delete;
		}

		public override string ToString() {
			return this.Label;
		}
	}
}
