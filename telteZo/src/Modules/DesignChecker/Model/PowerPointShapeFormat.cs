/*
 * Snapshots a PowerPoint shape's geometry and formatting into cached fields and sub-format
 * wrappers, then writes changes back through the same object. Scalar setters push a value to the
 * live COM shape only when it differs from the cache, and only then update the cache. Apply copies
 * this snapshot onto another instance through those setters and through the sub-formats' own
 * Apply. Equals, GetHashCode and GetDifferences compare the flips, the rotation and the
 * sub-formats, and two of them take an optional list of property names to ignore.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Resources;

namespace telteZo.Modules.DesignChecker.Model {
	public class PowerPointShapeFormat : IDisposable {
		private MsoAutoShapeType autoShapeType;
		private MsoTriState horizontalFlip;
		private float left;
		private float top;
		private float width;
		private float height;
		private float rotation;
		private MsoTriState verticalFlip;
		public Microsoft.Office.Interop.PowerPoint.Shape Shape { get; private set; }

		/// <summary>
		/// Left, Top, Width, Height and Rotation share one pattern. The COM shape is written first,
		/// so if that write throws, the cache keeps its old value.
		/// </summary>
		public float Left {
			get { return left; }

			set {
				if (value != left) {
					Shape.Left = value;
					left = value;
				}
			}
		}

		public float Top {
			get { return top; }

			set {
				if (value != top) {
					Shape.Top = value;
					top = value;
				}
			}
		}

		public float Width {
			get { return width; }

			set {
				if (value != width) {
					Shape.Width = value;
					width = value;
				}
			}
		}

		public float Height {
			get { return height; }

			set {
				if (value != height) {
					Shape.Height = value;
					height = value;
				}
			}
		}

		public MsoAutoShapeType AutoShapeType {
			get { return autoShapeType; }

			// If the shape rejects the type, the COM write throws. The exception is swallowed and
			// the cached type stays unchanged, so the setter silently does nothing.
			set {
				if (value != autoShapeType) {
					try {
						Shape.AutoShapeType = value;
						autoShapeType = value;
					} catch {
					}
				}
			}
		}

		public MsoShapeType Type { get; private set; }
		public PowerPointFillFormat Fill { get; private set; }
		public OfficeGlowFormat Glow { get; private set; }

		public MsoTriState HorizontalFlip {
			get { return horizontalFlip; }
			// Shape.Flip toggles the current state, so the setter flips only when the requested
			// state differs from the cache. For example, with msoFalse cached, setting msoTrue
			// flips once and caches msoTrue.
			set {
				if (value != horizontalFlip) {
					Shape.Flip(MsoFlipCmd.msoFlipHorizontal);
					horizontalFlip = value;
				}
			}
		}

		public PowerPointLineFormat Line { get; private set; }
		public OfficeReflectionFormat Reflection { get; private set; }

		public float Rotation {
			get { return rotation; }

			set {
				if (value != rotation) {
					Shape.Rotation = value;
					rotation = value;
				}
			}
		}

		public PowerPointShadowFormat Shadow { get; private set; }
		public PowerPointTextFrame TextFrame { get; private set; }

		public MsoTriState VerticalFlip {
			get { return verticalFlip; }
			// Same toggle logic as HorizontalFlip, using the vertical flip command.
			set {
				if (value != verticalFlip) {
					Shape.Flip(MsoFlipCmd.msoFlipVertical);
					verticalFlip = value;
				}
			}
		}

		public PowerPointShapeFormat(Microsoft.Office.Interop.PowerPoint.Shape shp) {
			this.Shape = shp;
			this.Type = shp.Type;
			this.left = shp.Left;
			this.top = shp.Top;
			this.width = shp.Width;
			this.height = shp.Height;
			// Reading AutoShapeType can throw for some shapes; the field then keeps its default
			// value.
			try {
				this.autoShapeType = shp.AutoShapeType;
			} catch {
			}
			this.Fill = new PowerPointFillFormat(shp.Fill);
			this.Glow = new OfficeGlowFormat(shp.Glow);
			this.horizontalFlip = shp.HorizontalFlip;
			this.Line = new PowerPointLineFormat(shp.Line);
			this.Reflection = new OfficeReflectionFormat(shp.Reflection);
			this.rotation = shp.Rotation;
			this.Shadow = new PowerPointShadowFormat(shp.Shadow);

			// TextFrame stays null for shapes without a text frame, and Apply and GetHashCode
			// check for that.
			if (shp.HasTextFrame == MsoTriState.msoTrue) {
				this.TextFrame = new PowerPointTextFrame(shp.TextFrame2);
			}

			this.verticalFlip = shp.VerticalFlip;
		}

		/// <summary>
		/// Copies this format onto shapeFormat, which changes the target's live shape. Position and
		/// size are not copied, and TextFrame is applied only when this snapshot has one.
		/// </summary>
		public void Apply(PowerPointShapeFormat shapeFormat) {
			shapeFormat.AutoShapeType = this.AutoShapeType;
			this.Fill.Apply(shapeFormat.Fill);
			this.Glow.Apply(shapeFormat.Glow);
			shapeFormat.HorizontalFlip = this.HorizontalFlip;
			this.Line.Apply(shapeFormat.Line);
			this.Reflection.Apply(shapeFormat.Reflection);
			shapeFormat.Rotation = this.Rotation;
			this.Shadow.Apply(shapeFormat.Shadow);
			shapeFormat.VerticalFlip = this.VerticalFlip;

			if (this.TextFrame != null) {
				this.TextFrame.Apply(shapeFormat.TextFrame);
			}
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			if (System.Object.ReferenceEquals(obj, this)) {
				return true;
			}

			// An exact runtime type match is required before delegating to the typed overload with
			// no ignore list.
			if (obj.GetType() != this.GetType()) {
				return false;
			}

			return this.Equals(obj as PowerPointShapeFormat);
		}

		/// <summary>
		/// Each test passes if its name is in ignore or the values match, and the first failing
		/// test returns false. Left, top, width, height and auto shape type are not compared.
		/// Sub-formats use object.Equals, so two null TextFrames count as equal.
		/// </summary>
		public bool Equals(PowerPointShapeFormat other, List<string> ignore = null) {
			if (other == null) {
				return false;
			}

			if (ignore == null) {
				ignore = new List<string>();
			}

			if (ignore.Contains("HorizontalFlip") || other.horizontalFlip == this.horizontalFlip) {
				if (ignore.Contains("Rotation") || other.rotation == this.rotation) {
					if (ignore.Contains("VerticalFlip") || other.verticalFlip == this.verticalFlip) {
						if (ignore.Contains("Fill") || object.Equals(other.Fill, this.Fill)) {
							if (ignore.Contains("Glow") || object.Equals(other.Glow, this.Glow)) {
								if (ignore.Contains("Line") || object.Equals(other.Line, this.Line)) {
									if (ignore.Contains("Reflection") || object.Equals(other.Reflection, this.Reflection)) {
										if (ignore.Contains("Shadow") || object.Equals(other.Shadow, this.Shadow)) {
											return ignore.Contains("TextFrame") || object.Equals(other.TextFrame, this.TextFrame);
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		public override int GetHashCode() {
			// Starts from 13*7 and folds in each compared value by multiplying by 7 and adding, in
			// unchecked arithmetic so overflow wraps. A null TextFrame adds 0.
			return unchecked(((((((((13 * 7 + this.horizontalFlip.GetHashCode()) * 7 + this.rotation.GetHashCode()) * 7 + this.verticalFlip.GetHashCode()) * 7 + this.Fill.GetHashCode()) * 7 + this.Glow.GetHashCode()) * 7 + this.Line.GetHashCode()) * 7 + this.Reflection.GetHashCode()) * 7 + this.Shadow.GetHashCode()) * 7 + (this.TextFrame != null ? this.TextFrame.GetHashCode() : 0));
		}

		/// <summary>
		/// Uses the same tests as Equals but collects every mismatch as a localized name instead of
		/// stopping at the first. For example, with ignore {"Rotation"} and only the rotations
		/// differing, the list comes back empty.
		/// </summary>
		public List<string> GetDifferences(PowerPointShapeFormat other, List<string> ignore = null) {
			if (ignore == null) {
				ignore = new List<string>();
			}

			var differences = new List<string>();

			if (!ignore.Contains("HorizontalFlip") && other.horizontalFlip != this.horizontalFlip) {
				differences.Add(resources.GetString("HorizontalFlip"));
			}

			if (!ignore.Contains("Rotation") && other.rotation != this.rotation) {
				differences.Add(resources.GetString("Rotation"));
			}

			if (!ignore.Contains("VerticalFlip") && other.verticalFlip != this.verticalFlip) {
				differences.Add(resources.GetString("VerticalFlip"));
			}

			if (!ignore.Contains("TextFrame") && !object.Equals(other.TextFrame, this.TextFrame)) {
				differences.Add(resources.GetString("TextFrame"));
			}

			if (!ignore.Contains("Fill") && !object.Equals(other.Fill, this.Fill)) {
				differences.Add(resources.GetString("Fill"));
			}

			if (!ignore.Contains("Line") && !object.Equals(other.Line, this.Line)) {
				differences.Add(resources.GetString("Line"));
			}

			if (!ignore.Contains("Shadow") && !object.Equals(other.Shadow, this.Shadow)) {
				differences.Add(resources.GetString("Shadow"));
			}

			if (!ignore.Contains("Reflection") && !object.Equals(other.Reflection, this.Reflection)) {
				differences.Add(resources.GetString("Reflection"));
			}

			if (!ignore.Contains("Glow") && !object.Equals(other.Glow, this.Glow)) {
				differences.Add(resources.GetString("Glow"));
			}

			return differences;
		}

		/// <summary>
		/// Disposes each sub-format wrapper that exists; the Shape COM object is not released here.
		/// </summary>
		public void Dispose() {
			if (this.Fill != null) {
				this.Fill.Dispose();
			}

			if (this.Glow != null) {
				this.Glow.Dispose();
			}

			if (this.Line != null) {
				this.Line.Dispose();
			}

			if (this.Reflection != null) {
				this.Reflection.Dispose();
			}

			if (this.Shadow != null) {
				this.Shadow.Dispose();
			}

			if (this.TextFrame != null) {
				this.TextFrame.Dispose();
			}
		}

		/// <summary>
		/// Resource manager for the localized property names that GetDifferences returns, shared by
		/// all instances.
		/// </summary>
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.Model));
	}
}
