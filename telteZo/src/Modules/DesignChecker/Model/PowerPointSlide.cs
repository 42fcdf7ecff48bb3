/*
 * Wraps a PowerPoint slide, collecting its title, layout title, headers and footers, custom
 * layout, theme colors, layout and the shapes a design check inspects. The constructor walks the
 * slide's shapes once and wraps the kept ones as PowerPointShape. It also flattens visible shapes
 * and group members into lists of shapes, text frames and text ranges. Skipped COM shapes are
 * released at once; kept ones go to their wrappers, which Dispose disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using telteZo.Styles;
using telteZo.Helpers;

namespace telteZo.Modules.DesignChecker.Model {
	public class PowerPointSlide : IDisposable {
		private List<PowerPointShape> shapes = new List<PowerPointShape>();
		private List<PowerPointShape> visibleShapesAndGroupShapes = new List<PowerPointShape>();
		private List<PowerPointTextFrame> textframes = new List<PowerPointTextFrame>();
		private List<OfficeTextRange> textranges = new List<OfficeTextRange>();
		private Dictionary<MsoThemeColorIndex, int> themeColors = new Dictionary<MsoThemeColorIndex, int>();
		public PowerPointPresentation Presentation { get; private set; }
		public List<PowerPointShape> Shapes { get { return this.shapes; } }
		public List<PowerPointShape> VisibleShapesAndGroupShapes { get { return this.visibleShapesAndGroupShapes; } }
		public List<PowerPointTextFrame> TextFrames { get { return this.textframes; } }
		public List<OfficeTextRange> TextRanges { get { return this.textranges; } }
		public Slide Slide { get; private set; }
		public PowerPointShape Title { get; private set; }
		public PowerPointShape LayoutTitle { get; private set; }
		public bool Hidden { get; private set; }
		/// <summary>
		/// Returns -1 instead of throwing when the slide number cannot be read; SlideIndex does the
		/// same.
		/// </summary>
		public int SlideNumber {
			get {
				try {
					return this.Slide.SlideNumber;
				} catch {
					return -1;
				}
			}
		}

		public int SlideIndex {
			get {
				try {
					return this.Slide.SlideIndex;
				} catch {
					return -1;
				}
			}
		}

		public SlideShowTransition SlideShowTransition { get; private set; }
		public TimeLine TimeLine { get; private set; }
		public Dictionary<MsoThemeColorIndex, int> ThemeColors { get { return this.themeColors; } }
		public Layout Layout { get; private set; }
		public string CustomLayoutName { get; private set; }
		public PowerPointHeadersFooters HeadersFooters { get; private set; }
		public PowerPointCustomLayout CustomLayout { get; private set; }

		public PowerPointSlide(Slide sld, PowerPointPresentation presentation) {
			this.Slide = sld;
			this.SlideShowTransition = sld.SlideShowTransition;
			this.TimeLine = sld.TimeLine;
			this.Presentation = presentation;
			this.HeadersFooters = new PowerPointHeadersFooters(sld.HeadersFooters);
			this.CustomLayout = new PowerPointCustomLayout(sld.CustomLayout);
			this.Hidden = this.SlideShowTransition.Hidden == MsoTriState.msoTrue;
			var shps = sld.Shapes;
			if (shps.HasTitle == MsoTriState.msoTrue) {
				this.Title = new PowerPointShape(shps.Title, true);
			}

			var cLayout = sld.CustomLayout;
			Microsoft.Office.Interop.PowerPoint.Shapes layoutShps = null;
			if (cLayout != null) {
				this.CustomLayoutName = cLayout.Name;
				layoutShps = cLayout.Shapes;
				// Only the layout's Shapes collection is kept; the layout COM object is released
				// once its name and shapes are read.
				Marshal.ReleaseComObject(cLayout);
			} else if (sld.CustomLayout is Master) {
				var layoutMaster = (Master)sld.CustomLayout;
				this.CustomLayoutName = layoutMaster.Name;
				layoutShps = layoutMaster.Shapes;
				Marshal.ReleaseComObject(layoutMaster);
			}

			if (layoutShps != null) {
				if (layoutShps.HasTitle == MsoTriState.msoTrue) {
					this.LayoutTitle = new PowerPointShape(layoutShps.Title, true);
				}

				Marshal.ReleaseComObject(layoutShps);
			}

			foreach (Microsoft.Office.Interop.PowerPoint.Shape shp in shps) {
				// OLE objects, and shape types above msoSlicer other than msoGraphic, are not
				// wrapped and fall through to the release at the end of the loop.
				if (shp.Type != MsoShapeType.msoEmbeddedOLEObject && shp.Type != MsoShapeType.msoLinkedOLEObject && (shp.Type != MsoShapeType.msoOLEControlObject)) {
					if (shp.Type <= MsoShapeType.msoSlicer || shp.Type == MsoShapeType.msoGraphic) {
						Tags tags = null;
						var isAgenda = false;
						// Reading the tags can throw. Any failure leaves isAgenda false so the
						// shape is kept, and the tags object is released either way.
						try {
							tags = shp.Tags;
							// A shape with a non-empty value under either of these two tags is
							// left out of the check.
							isAgenda = tags["RENDAVO_AGENDAWIZARD"] != "" || tags["THINKCELLSHAPEDONOTDELETE"] != "";
						} catch {
						} finally {
							if (tags != null) {
								Marshal.ReleaseComObject(tags);
							}
						}

						if (!isAgenda) {
							// The title flag comes from comparing this shape with the title's
							// wrapped Shape by reference.
							var pShape = new PowerPointShape(shp, this.Title != null && shp == this.Title.Shape);
							this.shapes.Add(pShape);
							if (pShape.Visible) {
								// Only visible top-level shapes feed the flat lists, and within
								// them only visible shapes and group members. A table contributes
								// every cell's text frame and text ranges instead of its own.
								var visshapes = pShape.ShapeAndGroupShapes.Where(s => s.Visible).ToList();
								this.visibleShapesAndGroupShapes.AddRange(visshapes);
								foreach (var s in visshapes) {
									if (s.HasTable == MsoTriState.msoTrue) {
										this.textframes.AddRange(s.Table.TextFrames);
										this.textranges.AddRange(s.Table.TextRanges);
									} else {
										if (s.TextFrame != null) {
											this.textframes.Add(s.TextFrame);
										}

										if (s.TextRange != null) {
											this.textranges.Add(s.TextRange);
										}
									}
								}
							}

							// Kept shapes skip the release below because their wrapper now holds
							// them.
							continue;
						}
					}
				}

				Marshal.ReleaseComObject(shp);
			}

			this.themeColors = PowerPointHelpers.GetThemeColors(sld);
			this.Layout = StyleManager.GetLayout(sld);
			// The slide's Shapes collection is released last, after the loop and after the theme
			// color and layout lookups.
			Marshal.ReleaseComObject(shps);
		}

		/// <summary>
		/// Releases the slide, transition and timeline COM objects, ignoring release errors. It
		/// then disposes the wrappers it created, including every kept shape.
		/// </summary>
		public void Dispose() {
			if (this.Slide != null) {
				try {
					Marshal.ReleaseComObject(this.Slide);
				} catch {
				}
			}

			if (this.SlideShowTransition != null) {
				try {
					Marshal.ReleaseComObject(this.SlideShowTransition);
				} catch {
				}
			}

			if (this.TimeLine != null) {
				try {
					Marshal.ReleaseComObject(this.TimeLine);
				} catch {
				}
			}

			if (this.Title != null) {
				this.Title.Dispose();
			}

			if (this.LayoutTitle != null) {
				this.LayoutTitle.Dispose();
			}

			if (this.HeadersFooters != null) {
				this.HeadersFooters.Dispose();
			}

			if (this.CustomLayout != null) {
				this.CustomLayout.Dispose();
			}

			foreach (var s in this.shapes) {
				s.Dispose();
			}
		}
	}
}
