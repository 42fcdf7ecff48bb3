/*
 * Wraps one TextFrame2 for the design checker. The constructor copies nine layout settings into
 * fields, wraps the frame's whole text in an OfficeTextRange and builds one OfficeParagraph per
 * paragraph from that range. Setters push single changed values back to the frame, and Apply runs
 * every setter on a target and then hands text formatting to OfficeTextRange.Apply. Equals and
 * GetHashCode compare only cached values and the text range wrapper. Dispose releases the COM
 * frame and table shape and disposes each wrapper this object built.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker.Model {
	/// <summary>
	/// Snapshot of a text frame's layout settings and its paragraphs. Setters write to the live
	/// frame only when the value changes from the cached one.
	/// </summary>
	public class PowerPointTextFrame : IDisposable {
		/// <summary>
		/// Filled once in the constructor and returned by reference through Paragraphs, so callers
		/// share this list.
		/// </summary>
		private List<OfficeParagraph> paragraphs;
		private MsoAutoSize autoSize;
		private MsoHorizontalAnchor horizontalAnchor;
		private float marginBottom;
		private float marginLeft;
		private float marginRight;
		private float marginTop;
		private MsoTextOrientation orientation;
		private MsoVerticalAnchor verticalAnchor;
		private MsoTriState wordWrap;
		public Microsoft.Office.Interop.PowerPoint.TextFrame2 TextFrame { get; private set; }
		public MsoTriState HasText { get; private set; }
		public OfficeTextRange TextRange { get; private set; }
		public bool IsTitle { get; private set; }
		public List<OfficeParagraph> Paragraphs { get { return this.paragraphs; } }
		/// <summary>
		/// Null unless the frame belongs to a table cell. It is passed on to the text range and to
		/// each paragraph wrapper.
		/// </summary>
		public Microsoft.Office.Interop.PowerPoint.Shape TableShape { get; private set; }

		/// <summary>
		/// Each setter compares against the cached field, not the live frame. If the frame is
		/// changed elsewhere, a write of the old cached value is skipped and the frame keeps the
		/// other value.
		/// </summary>
		public MsoAutoSize AutoSize {
			get { return this.autoSize; }
			set {
				if (value != this.autoSize) {
					this.TextFrame.AutoSize = value;
					this.autoSize = value;
				}
			}
		}

		public MsoHorizontalAnchor HorizontalAnchor {
			get { return this.horizontalAnchor; }
			set {
				if (value != this.horizontalAnchor) {
					this.TextFrame.HorizontalAnchor = value;
					this.horizontalAnchor = value;
				}
			}
		}

		public float MarginBottom {
			get { return this.marginBottom; }
			set {
				if (value != this.marginBottom) {
					this.TextFrame.MarginBottom = value;
					this.marginBottom = value;
				}
			}
		}

		public float MarginLeft {
			get { return this.marginLeft; }
			set {
				if (value != this.marginLeft) {
					this.TextFrame.MarginLeft = value;
					this.marginLeft = value;
				}
			}
		}

		public float MarginRight {
			get { return this.marginRight; }
			set {
				if (value != this.marginRight) {
					this.TextFrame.MarginRight = value;
					this.marginRight = value;
				}
			}
		}

		public float MarginTop {
			get { return this.marginTop; }
			set {
				if (value != this.marginTop) {
					this.TextFrame.MarginTop = value;
					this.marginTop = value;
				}
			}
		}

		public MsoTextOrientation Orientation {
			get { return this.orientation; }
			set {
				if (value != this.orientation) {
					this.TextFrame.Orientation = value;
					this.orientation = value;
				}
			}
		}

		public MsoVerticalAnchor VerticalAnchor {
			get { return this.verticalAnchor; }
			set {
				if (value != this.verticalAnchor) {
					this.TextFrame.VerticalAnchor = value;
					this.verticalAnchor = value;
				}
			}
		}

		public MsoTriState WordWrap {
			get { return this.wordWrap; }
			set {
				if (value != this.wordWrap) {
					this.TextFrame.WordWrap = value;
					this.wordWrap = value;
				}
			}
		}

		/// <summary>
		/// tf is read at once, so it must not be null. isTitle and tableShape are forwarded to
		/// every text wrapper built here.
		/// </summary>
		public PowerPointTextFrame(Microsoft.Office.Interop.PowerPoint.TextFrame2 tf, bool isTitle = false, Microsoft.Office.Interop.PowerPoint.Shape tableShape = null) {
			this.paragraphs = new List<OfficeParagraph>();
			this.TextFrame = tf;
			this.TableShape = tableShape;
			this.autoSize = tf.AutoSize;
			this.horizontalAnchor = tf.HorizontalAnchor;
			this.marginBottom = tf.MarginBottom;
			this.marginLeft = tf.MarginLeft;
			this.marginRight = tf.MarginRight;
			this.marginTop = tf.MarginTop;
			this.orientation = tf.Orientation;
			this.verticalAnchor = tf.VerticalAnchor;
			this.wordWrap = tf.WordWrap;
			this.IsTitle = isTitle;
			this.HasText = tf.HasText;
			// Built before the paragraphs because the paragraph loop enumerates through this
			// wrapper's TextRange.
			this.TextRange = new OfficeTextRange(tf.TextRange, isTitle, tableShape, true);
			// Index -1, -1 asks TextRange2.Paragraphs for all paragraphs. The returned collection
			// is released once the wrappers are built.
			var tRanges = this.TextRange.TextRange.Paragraphs[-1, -1];
			foreach (TextRange2 tRange in tRanges) {
				// Each TextRange2 from the loop goes into an OfficeParagraph, which Dispose later
				// disposes.
				this.paragraphs.Add(new OfficeParagraph(tRange, this.IsTitle, tableShape));
			}

			Marshal.ReleaseComObject(tRanges);
		}

		/// <summary>
		/// Copies the frame layout and then the text formatting onto the target. A null target does
		/// nothing.
		/// </summary>
		public void Apply(PowerPointTextFrame tf) {
			if (tf == null) {
				return;
			}

			// Setters on the target write only values that differ. Applying a frame to an
			// identical one therefore makes no COM calls.
			tf.AutoSize = this.AutoSize;
			tf.HorizontalAnchor = this.HorizontalAnchor;
			tf.MarginBottom = this.MarginBottom;
			tf.MarginLeft = this.MarginLeft;
			tf.MarginRight = this.MarginRight;
			tf.MarginTop = this.MarginTop;
			tf.Orientation = this.Orientation;
			tf.VerticalAnchor = this.VerticalAnchor;
			tf.WordWrap = this.WordWrap;
			// Text formatting goes to the target's own OfficeTextRange. What that call does with a
			// target lacking text depends on OfficeTextRange.Apply.
			if (this.TextRange != null) {
				this.TextRange.Apply(tf.TextRange);
			}
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}

			if (System.Object.ReferenceEquals(obj, this)) {
				return true;
			}

			if (obj.GetType() != this.GetType()) {
				return false;
			}

			return this.Equals(obj as PowerPointTextFrame);
		}

		/// <summary>
		/// Only the nine layout settings and the text range wrapper are compared. HasText, IsTitle,
		/// TableShape and the paragraph list are not compared.
		/// </summary>
		public bool Equals(PowerPointTextFrame other) {
			if (other == null) {
				return false;
			}

			// Margins are compared as exact floats, so values that differ only by rounding count
			// as different.
			return other.AutoSize == this.AutoSize && other.HorizontalAnchor == this.HorizontalAnchor && other.MarginBottom == this.MarginBottom && other.MarginLeft == this.MarginLeft && other.MarginRight == this.MarginRight && other.MarginTop == this.MarginTop && other.Orientation == this.Orientation && other.VerticalAnchor == this.VerticalAnchor && other.WordWrap == this.WordWrap && object.Equals(other.TextRange, this.TextRange);
		}

		public override int GetHashCode() {
			// Starts at 13 * 7 = 91, then for each field multiplies the running total by 7 and
			// adds the field's hash. The fields follow the order Equals uses, and unchecked lets
			// the product wrap on overflow rather than throw.
			return unchecked((((((((((13 * 7 + this.AutoSize.GetHashCode()) * 7 + this.HorizontalAnchor.GetHashCode()) * 7 + this.MarginBottom.GetHashCode()) * 7 + this.MarginLeft.GetHashCode()) * 7 + this.MarginRight.GetHashCode()) * 7 + this.MarginTop.GetHashCode()) * 7 + this.Orientation.GetHashCode()) * 7 + this.VerticalAnchor.GetHashCode()) * 7 + this.WordWrap.GetHashCode()) * 7 + this.TextRange.GetHashCode());
		}

		/// <summary>
		/// The COM objects are released first, then the wrappers are disposed. Each release is
		/// wrapped in try/catch, so a failed release does not stop the remaining cleanup.
		/// </summary>
		public void Dispose() {
			if (this.TextFrame != null) {
				try {
					Marshal.ReleaseComObject(this.TextFrame);
				} catch {
				}
			}

			// The table shape passed in is released here. Every cell frame of one table may
			// receive the same shape, so it can be released more than once, and failures are
			// swallowed.
			if (this.TableShape != null) {
				try {
					Marshal.ReleaseComObject(this.TableShape);
				} catch {
				}
			}

			if (this.TextRange != null) {
				this.TextRange.Dispose();
			}

			// Each paragraph wrapper built in the constructor is disposed here.
			foreach (var para in this.paragraphs) {
				para.Dispose();
			}
		}
	}
}
