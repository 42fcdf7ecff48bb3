/*
 * Holds a semicolon-separated adjustments string as a fix option and builds its display text from
 * it. Items prefixed with '!' are point lengths, shown in the user's chosen unit, and the other
 * items are shown as plain numbers.
 */
using System.Collections.Generic;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class AdjustmentFixOption : FixOption {
		public string Adjustments { get; private set; }

		public AdjustmentFixOption(string adjustments, bool autoFix)
			: base(null, autoFix) {
			this.Adjustments = adjustments;
		}

		public override string ToString() {
			var adjs = new List<string>();
			// Each item yields at most one display part. An item is dropped when ParseDecimal
			// returns the decimal.MinValue default, or when a point item meets a unit other than
			// cm, in or pt. For example, '0.5;!72' under unit 'pt' gives a two-decimal number and
			// a one-decimal ' pt' value, joined by ' / '.
			foreach (var a in this.Adjustments.Split(';')) {
				// A lone '!' has length 1, so it falls to the plain-number branch.
				if (a.Length > 1 && a.StartsWith("!")) {
					var ptVal = FileHelpers.ParseDecimal(a.Substring(1), decimal.MinValue);
					if (ptVal == decimal.MinValue) {
						continue;
					}

					switch (UiHelpers.UnitOfMeasurement) {
						case "cm":
							adjs.Add(string.Format("{0:f2} cm", PowerPointHelpers.ConvertUnit(ptVal, "pt", "cm")));
							break;
						case "in":
							adjs.Add(string.Format("{0:f2} in", PowerPointHelpers.ConvertUnit(ptVal, "pt", "in")));
							break;
						case "pt":
							adjs.Add(string.Format("{0:f1} pt", ptVal));
							break;
						default:
							continue;
					}
				} else {
					var val = FileHelpers.ParseDecimal(a, decimal.MinValue);
					if (val != decimal.MinValue) {
						adjs.Add(string.Format("{0:f2}", val));
					}
				}
			}

			return string.Join(" / ", adjs);
		}
	}
}
