/*
 * Fix option pairing a captured shape format with a target position, size and rotated flag, all
 * fixed at construction. It displays its Label.
 */
using telteZo.Modules.DesignChecker.Model;

namespace telteZo.Modules.DesignChecker.FixOptions {
	public class ShapeFormatAndPositionFixOption : FixOption {
		public PowerPointShapeFormat Format { get; private set; }
		public float Left { get; private set; }
		public float Top { get; private set; }
		public float Width { get; private set; }
		public float Height { get; private set; }
		public bool Rotated { get; private set; }

		/// <summary>
		/// rotated defaults to true when callers omit it.
		/// </summary>
		public ShapeFormatAndPositionFixOption(string label, bool autoFix, PowerPointShapeFormat format, float left, float top, float width, float height, bool rotated = true)
			: base(label, autoFix) {
			this.Format = format;
			this.Left = left;
			this.Top = top;
			this.Width = width;
			this.Height = height;
			this.Rotated = rotated;
		}

		public override string ToString() {
			return this.Label;
		}
	}
}
