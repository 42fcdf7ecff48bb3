/*
 * Part of the ElementWizard module that locates element source files, handles slide placeholders,
 * builds ribbon icons and labels from control tags, and generates a handbook presentation.
 * CreateHandbook opens the style's first template and reads the element wizard XML. It then hands
 * the root element to CreateHandbookMenu, which walks menus recursively and lays out item
 * thumbnails in a captioned grid on title-only slides. TouchPlaceholders and UntouchPlaceholders
 * are a pair linked only by a shape tag: the first widens and tags placeholders, the second
 * shrinks and untags them. Every COM object obtained along the way is released in a finally block.
 */
using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using telteZo.Core;
using telteZo.Forms;
using telteZo.Helpers;
using telteZo.Styles;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.ElementWizard
{
	public partial class ElementWizard : Module
	{
		/// <summary>
		/// Finds the PowerPoint file that goes with a folder's myelements.xml and records when it
		/// was last written. The path is joined by plain concatenation, so it must already end with
		/// a separator.
		/// </summary>
		private class MyElementsInfo : IComparable<MyElementsInfo>
		{
			public string SourcePath;

			public DateTime LastUpdate;

			public SafeXmlDocument XmlDocument;

			public MyElementsInfo(string path)
			{
				string xmlpath = path + "myelements.xml";
				// Don't process if myelements.xml is not found
				XmlDocument = FileHelpers.LoadXmlDocument(xmlpath);
				// If the XML does not load, SourcePath stays null and LastUpdate keeps its
				// default. The same happens when neither the .ppt nor the .pptx exists.
				if (XmlDocument == null)
					return;
				string infoptpath = path + "myelements.ppt";
				string infopptxpath = path + "myelements.pptx";
				if (File.Exists(infoptpath) && !File.Exists(infopptxpath))
				{
					SourcePath = infoptpath;
					LastUpdate = File.GetLastWriteTimeUtc(infoptpath);
					return;
				}
				if (!File.Exists(infoptpath) && File.Exists(infopptxpath))
				{
					SourcePath = infopptxpath;
					LastUpdate = File.GetLastWriteTimeUtc(infopptxpath);
					return;
				}
				// When both files exist, the newer one wins. A tie goes to the .pptx because the
				// comparison is strict.
				if (File.Exists(infoptpath) && File.Exists(infopptxpath))
				{
					DateTime ptmod = File.GetLastWriteTimeUtc(infoptpath);
					DateTime pptxmod = File.GetLastWriteTimeUtc(infopptxpath);
					SourcePath = ptmod > pptxmod ? infoptpath : infopptxpath;
					LastUpdate = ptmod > pptxmod ? ptmod : pptxmod;
				}
			}

			public int CompareTo(MyElementsInfo other)
			{
				// The sign is negated so sorting puts the newest first. If A was updated after B,
				// A.CompareTo(B) returns -1 and A sorts ahead of B.
				return -LastUpdate.CompareTo(other.LastUpdate);
			}
		}

		/// <summary>
		/// Immutable record of a placeholder id with its image and selection flags, set only
		/// through the constructor.
		/// </summary>
		private class AvailablePlaceholder
		{
			public bool HasImage { get; private set; }

			public bool Selected { get; private set; }

			public int Id { get; private set; }

			public AvailablePlaceholder(bool hasImage, bool selected, int id)
			{
				HasImage = hasImage;
				Selected = selected;
				Id = id;
			}
		}
		/// <summary>
		/// Snapshot of a shape's id and bounds. The bounds are read from a RotatedShape wrapper,
		/// not straight from the shape.
		/// </summary>
		private class PlaceholderInfo
		{
			public int Id { get; private set; }

			public float Left { get; private set; }

			public float Top { get; private set; }

			public float Width { get; private set; }

			public float Height { get; private set; }

			public PlaceholderInfo(PowerPoint.Shape shp)
			{
				Id = shp.Id;
				RotatedShape rotShp = new RotatedShape(shp);
				Left = rotShp.Left;
				Top = rotShp.Top;
				Width = rotShp.Width;
				Height = rotShp.Height;
			}
		}

		/// <summary>
		/// Adds 10 points to the width of every placeholder on the slide and tags it.
		/// UntouchPlaceholders uses that tag to undo exactly these shapes.
		/// </summary>
		private static void TouchPlaceholders(PowerPoint.Slide sld)
		{
			PowerPoint.Shapes shps = null;
			PowerPoint.Placeholders phcols = null;
			try
			{
				shps = sld.Shapes;
				phcols = shps.Placeholders;
				foreach (PowerPoint.Shape phcol in phcols)
				{
					PowerPoint.Tags phtags = null;
					try
					{
						// The width changes before the tag is written. If the width change throws,
						// the shape is never tagged, so it will not be shrunk later.
						phcol.Width += 10f;
						phtags = phcol.Tags;
						phtags.Add("RENDAVO_TOUCHED_PLACEHOLDER", "1");
					}
					finally
					{
						if (phtags != null)
							Marshal.ReleaseComObject(phtags);
						// Each enumerated placeholder is released even when the width change or
						// the tagging fails.
						Marshal.ReleaseComObject(phcol);
					}
				}
			}
			finally
			{
				if (phcols != null)
					Marshal.ReleaseComObject(phcols);
				if (shps != null)
					Marshal.ReleaseComObject(shps);
			}
		}

		/// <summary>
		/// Reverses TouchPlaceholders for the shapes in the range. Shapes whose tag is not "1" keep
		/// their width.
		/// </summary>
		private static void UntouchPlaceholders(PowerPoint.ShapeRange shprng)
		{
			foreach (PowerPoint.Shape shp in shprng)
			{
				PowerPoint.Tags tags = null;
				try
				{
					tags = shp.Tags;
					if (tags["RENDAVO_TOUCHED_PLACEHOLDER"] == "1")
					{
						shp.Width -= 10f;
						// Removing the tag makes a second call on the same shapes a no-op.
						tags.Delete("RENDAVO_TOUCHED_PLACEHOLDER");
					}
				}
				finally
				{
					if (tags != null)
						Marshal.ReleaseComObject(tags);
					Marshal.ReleaseComObject(shp);
				}
			}
		}

		/// <summary>
		/// Null returns false. The extension is lower-cased first, so "Photo.JPG" matches ".jpg",
		/// while ".tiff" or a name with no extension does not.
		/// </summary>
		public static bool IsSupportedImage(string file)
		{
			if (file == null)
				return false;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			return new List<string> { ".jpg", ".jpeg", ".png", ".tif", ".gif", ".bmp", ".wmf", ".emf", ".svg" }.Contains(ext);
		}

		/// <summary>
		/// Builds a thumbnail image from a file. SVGs are rendered to fit a 320x180 box at their
		/// own aspect ratio; other formats are loaded from bytes. The intermediate image is always
		/// disposed once CreateThumbnail has run.
		/// </summary>
		public static Image CreatePictureThumbnail(string file)
		{
			Image img = null;
			try
			{
				if (Path.GetExtension(file).ToLowerInvariant() == ".svg")
				{
					using (Stream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						Svg.SvgDocument svgdoc = Svg.SvgDocument.Open<Svg.SvgDocument>(stream);
						double imgratio = svgdoc.Bounds.Width / svgdoc.Bounds.Height;
						// Wider than 16:9 fixes the width at 320, otherwise the height at 180. A
						// 1000x500 SVG (ratio 2) becomes 320x160, and a 400x400 one becomes
						// 180x180.
						Size size = imgratio > 16d / 9d ?
							new Size(320, (int)Math.Round(320d / imgratio)) :
							new Size((int)Math.Round(imgratio * 180d), 180);
						img = svgdoc.Draw(size.Width, size.Height);
					}
				}
				else
					img = Image.FromStream(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(file))); // GDI+ under Mono takes no Windows path
				return PowerPointHelpers.CreateThumbnail(img);
			}
			finally
			{
				if (img != null)
					img.Dispose();
			}
		}

		/// <summary>
		/// For the two element ids, the first tag segment names an icon. A zoom-specific file is
		/// tried before the plain one, and if neither exists the base class decides. With tag
		/// "chart;Charts" and ZoomPercent 150, it tries chart_150.png, then chart.png.
		/// </summary>
		public override Bitmap GetImage(string id, string tag = null, object control = null)
		{
			tag = RemoveSecondaryIds(tag);

			switch (id)
			{
				case "PasteElement":
				case "ShowElementWizard":
					if (!string.IsNullOrWhiteSpace(tag))
					{
						string zoomtag = tag.Split(';').First();
						string zoomicon = Path.Combine(Paths.Icons, string.Format("{0}_{1}.png", zoomtag, UiHelpers.ZoomPercent));
						if (!File.Exists(zoomicon))
							zoomicon = Path.Combine(Paths.Icons, string.Format("{0}.png", zoomtag));
						if (File.Exists(zoomicon))
							return new Bitmap(zoomicon);
					}
					break;
			}

			return base.GetImage(id, tag, control);
		}

		/// <summary>
		/// Large-icon variant of GetImage with the same lookup order, using files named
		/// key_L_zoom.png and then key_L.png.
		/// </summary>
		public override Bitmap GetImageLarge(string id, string tag = null, object control = null)
		{
			tag = RemoveSecondaryIds(tag);

			switch (id)
			{
				case "PasteElement":
				case "ShowElementWizard":
					if (!string.IsNullOrWhiteSpace(tag))
					{
						string zoomtag = tag.Split(';').First();
						string zoomicon = Path.Combine(Paths.Icons, string.Format("{0}_L_{1}.png", zoomtag, UiHelpers.ZoomPercent));
						if (!File.Exists(zoomicon))
							zoomicon = Path.Combine(Paths.Icons, string.Format("{0}_L.png", zoomtag));
						if (File.Exists(zoomicon))
							return new Bitmap(zoomicon);
					}
					break;
			}

			return base.GetImageLarge(id, tag, control);
		}

		/// <summary>
		/// The label is the second ';' segment, so "chart;Charts" yields "Charts". A tag with no
		/// ';' falls through to the base label.
		/// </summary>
		public override string GetLabel(string id, string tag = null, object control = null)
		{
			tag = RemoveSecondaryIds(tag);

			switch (id)
			{
				case "PasteElement":
				case "ShowElementWizard":
					if (!string.IsNullOrWhiteSpace(tag))
					{
						string[] indtag = tag.Split(';');
						if (indtag.Length > 1)
							return indtag[1];
					}
					break;
			}

			return base.GetLabel(id, tag, control);
		}

		/// <summary>
		/// For these ids, a non-blank tag makes the tooltip title equal to the label. Calling
		/// GetLabel with the already cleaned tag is harmless, since cleaning a second time changes
		/// nothing.
		/// </summary>
		public override string GetToolTipTitle(string id, string tag = null, object control = null)
		{
			tag = RemoveSecondaryIds(tag);

			switch (id)
			{
				case "PasteElement":
				case "ShowElementWizard":
					if (!string.IsNullOrWhiteSpace(tag))
						return GetLabel(id, tag, control);
					break;
			}
			
			return base.GetToolTipTitle(id, tag, control);
		}

		/// <summary>
		/// Drops everything after the first '|' in the first ';' segment only. "a|b;Label|x"
		/// becomes "a;Label|x". Blank tags are returned unchanged.
		/// </summary>
		private string RemoveSecondaryIds(string tag)
		{
			if (string.IsNullOrWhiteSpace(tag))
				return tag;
			string[] indtag = tag.Split(';');
			indtag[0] = indtag[0].Split('|')[0];
			return String.Join(";", indtag);
		}

		/// <summary>
		/// Returns true for every id.
		/// </summary>
		public override bool RestoreClipboard(string id)
		{
			return true;
		}

		/// <summary>
		/// Opens the style's first template as an untitled presentation with a window and fills it
		/// with handbook slides. First() throws if the style has no templates. The presentation is
		/// left open; only the COM references are released.
		/// </summary>
		public void CreateHandbook()
		{
			Style style = StyleManager.GetOrSelectStyle();
			PowerPoint.Presentations ptpts = null;
			PowerPoint.Presentation ptpt = null;
			PowerPoint.Slides ptslds = null;
			Progress progress = new Progress(false)
			{
				Title = "Create Handbook",
				Heading = "Creating handbook...",
				Info = "",
			};
			try
			{
				ptpts = PowerPointHelpers.PptApp.Presentations;
				ptpt = ptpts.Open(style.Templates.First().Path, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue, Office.MsoTriState.msoTrue);
				ptslds = ptpt.Slides;

				SafeXmlDocument dictxml = GetElementWizardXml(false);
				if (dictxml != null)
				{
					Application.DoEvents();
					// The maximum counts every item element in the document. Items inside hidden
					// menus are never visited, so the bar may stop short of full.
					progress.Maximum = dictxml.SelectNodes("//item").Count;
					progress.Show();
					// DoEvents runs before and after Show so the progress window can paint before
					// the long COM-bound work starts.
					Application.DoEvents();
					Cursor.Current = Cursors.WaitCursor;
					CreateHandbookMenu(dictxml.DocumentElement, ptslds, style.DrawingArea, style, "", progress);
				}
			}
			finally
			{
				if (progress != null)
					progress.Close();
				Cursor.Current = Cursors.Default;
				if (ptslds != null)
					Marshal.ReleaseComObject(ptslds);
				if (ptpt != null)
					Marshal.ReleaseComObject(ptpt);
				if (ptpts != null)
					Marshal.ReleaseComObject(ptpts);
			}
		}

		/// <summary>
		/// Appends this menu's name to the path, e.g. "Elements / " becomes "Elements / Charts / ",
		/// trimmed to "Elements / Charts" for the title. Slides are added only if the menu has
		/// direct item children, and such a slide appears even if every item is skipped. Submenus
		/// are processed afterwards.
		/// </summary>
		private void CreateHandbookMenu(XmlElement xMenu, PowerPoint.Slides slds, DrawingArea drawingArea, Style style, string menuPath, Progress progress)
		{
			menuPath = menuPath + xMenu.GetAttributeInCurrentCulture("name") + " / ";
			PowerPoint.Slide sld = null;
			Microsoft.Office.Interop.PowerPoint.Shapes shps = null;

			try
			{
				if (xMenu.SelectNodes("item").Count > 0)
				{
					sld = slds.Add(slds.Count + 1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutTitleOnly);
					shps = sld.Shapes;
					AddTitle(shps, menuPath.Trim(' ', '/'));
					int imgidx = 0;
					int cols = 0;
					int rows = 0;
					float imgw = 0f, imgh = 0f;
					foreach (XmlElement xItem in xMenu.SelectNodes("item"))
					{
						progress.Increment(1);

						// Progress is incremented before the hidden check, so skipped items still
						// advance the bar.
						if (xItem.GetAttribute("hidden").ParseBool(false))
							continue;

						string name = xItem.GetAttributeInCurrentCulture("name");
						XmlElement xRightMenu = (XmlElement)xItem.ParentNode;
						bool common = xRightMenu.GetAttribute("common").ParseBool(false);
						string id = xItem.GetAttribute("id");
						string file = xItem.GetAttribute("file");

						// Web links, and paths that start with "\\" after environment variables
						// are expanded, get no thumbnail.
						if (file.StartsWith("http://", StringComparison.Ordinal) || file.StartsWith("https://", StringComparison.Ordinal) || Environment.ExpandEnvironmentVariables(file).StartsWith(@"\\"))
							continue;

						int slideNo = 0;
						if (xItem.HasAttribute("slideNo"))
						{
							slideNo = xItem.GetAttribute("slideNo").ParseInt(0);
						}
						else
						{
							// Without a plain slideNo attribute, the indexed variant with the
							// lowest index is used, because SortedDictionary enumerates keys in
							// order.
							SortedDictionary<int, string> slideno = xItem.GetIndexedAttributes("slideNo");
							if (slideno.Count > 0)
							{
								var first = slideno.First();
								slideNo = first.Value.ParseInt(0);
							}
						}

						string thumb;
						string source;
						// The first case is an id without a file, which uses the id's .pptx. The
						// second is an image file with an id in a menu whose source is not
						// "ElementWizard", whose thumbnail is named by the id. The third is any
						// other image, whose thumbnail sits in a Thumbs subfolder under the same
						// base name. The last uses the slide thumbnail for the source.
						if (string.IsNullOrWhiteSpace(file) && !string.IsNullOrWhiteSpace(id))
						{
							thumb = ElementWizardThumbsPath(style, common, false) + id + ".png";
							source = ElementWizardPath(style, common) + id + ".pptx";
						}
						else if (IsSupportedImage(file) && !string.IsNullOrWhiteSpace(id) && xRightMenu.GetAttribute("source") != "ElementWizard")
						{
							thumb = ElementWizardThumbsPath(style, common, false) + id + ".png";
							source = ElementWizardPath(style, common) + file;
						}
						else if (IsSupportedImage(file))
						{
							source = GetElementsPath(style, file, common);
							thumb = Path.Combine(Path.GetDirectoryName(source), "Thumbs", Path.GetFileNameWithoutExtension(source) + ".png");
						}
						else
						{
							source = GetElementsPath(style, file, common);
							thumb = GetThumbsPath(source, slideNo, false);
						}

						// Items whose thumbnail or source file is missing are skipped without
						// logging.
						if (File.Exists(thumb) && File.Exists(source))
						{
							string tmpthumb = null;
							try
							{
								using (Bitmap bmp = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(thumb))))
								{
									// 0x10E is the image description tag. Its first '|' segment is
									// read as "percent:WxH".
									if (bmp.PropertyItems.Any(itm => itm.Id == 0x10E))
									{
										System.Drawing.Imaging.PropertyItem itmdesc = bmp.GetPropertyItem(0x10E);
										string[] sizeDesc = Encoding.ASCII.GetString(itmdesc.Value).Split('|').ToList()[0].Split(':');
										int perc = int.Parse(sizeDesc[0]);
										int[] size = sizeDesc[1].Split('x').Select(s => int.Parse(s)).ToArray();
										Image tmpimg;
										if (perc == 100)
										{
											// For 100 percent, the thumbnail is cropped from its
											// top-left to W by H.
											tmpimg = bmp.Clone(new Rectangle(0, 0, size[0], size[1]), bmp.PixelFormat);
										}
										else
										{
											// Otherwise the whole bitmap is scaled to W and H
											// multiplied by 100 / percent. "50:160x90" gives
											// 320x180.
											int width = size[0] * 100 / perc;
											int height = size[1] * 100 / perc;
											tmpimg = new Bitmap(width, height);
											using (Graphics grp = Graphics.FromImage(tmpimg))
											{
												grp.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
												grp.DrawImage(bmp, 0, 0, width, height);
												grp.Flush();
											}
										}
										// The timestamp-based name keeps temp files apart, and the
										// inner finally deletes the file after the picture is
										// inserted.
										tmpthumb = Environment.ExpandEnvironmentVariables(@"%temp%\rendavo_createhandbook_" + DateTime.Now.Ticks + ".png");
										tmpimg.Save(tmpthumb, System.Drawing.Imaging.ImageFormat.Png);
									}
								}

								// When the slide's grid is full, a new title-only slide starts and
								// the grid is measured again from its first image.
								if (imgidx > 0 && imgidx == cols * rows)
								{
									Marshal.ReleaseComObject(sld);
									Marshal.ReleaseComObject(shps);
									sld = slds.Add(slds.Count + 1, Microsoft.Office.Interop.PowerPoint.PpSlideLayout.ppLayoutTitleOnly);
									shps = sld.Shapes;
									AddTitle(shps, menuPath.Trim(' ', '/'));
									imgidx = 0;
								}
								Microsoft.Office.Interop.PowerPoint.Shape img = null;
								Microsoft.Office.Interop.PowerPoint.Shape txt = null;
								Microsoft.Office.Interop.PowerPoint.TextFrame2 txtfrm = null;
								Office.TextRange2 txtrng = null;
								Office.ParagraphFormat2 txtpar = null;
								Office.BulletFormat2 txtblt = null;
								Office.Font2 txtfnt = null;
								try
								{
									// The picture is embedded, not linked, at its native size (-1)
									// at the drawing area's top-left. The first image of a slide
									// stays there.
									img = shps.AddPicture(tmpthumb ?? thumb, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, drawingArea.Left, drawingArea.Top, -1f, -1f);
									if (imgidx == 0)
									{
										imgw = img.Width;
										imgh = img.Height;
										// The grid is sized from the first image with 20-point
										// gaps. A 900x500 area with 200x112 images gives
										// (920/220)=4 columns and (500/132)=3 rows, or 12 per
										// slide.
										cols = (int)((drawingArea.Width + 20f) / (imgw + 20f));
										rows = (int)(drawingArea.Height / (imgh + 20f));
									}
									else
									{
										// Later images fill row by row. Index 5 with 4 columns
										// lands in column 1 and row 1, at left+220 and top+132.
										img.Left = drawingArea.Left + (imgidx % cols) * (imgw + 20f);
										img.Top = drawingArea.Top + (imgidx / cols) * (imgh + 20f);
									}
									img.Title = file + (slideNo > 0 ? ": " + slideNo : "");
									// The caption goes below the image using the first image's
									// height and width, so all captions in a row line up.
									txt = shps.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, img.Left, img.Top + imgh, imgw, 20f);
									txtfrm = txt.TextFrame2;
									txtfrm.VerticalAnchor = Microsoft.Office.Core.MsoVerticalAnchor.msoAnchorTop;
									txtfrm.MarginLeft = 0f;
									txtfrm.MarginTop = 0f;
									txtrng = txtfrm.TextRange;
									txtrng.Text = name;
									txtpar = txtrng.ParagraphFormat;
									txtblt = txtpar.Bullet;
									txtblt.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
									txtpar.Alignment = Microsoft.Office.Core.MsoParagraphAlignment.msoAlignLeft;
									txtpar.FirstLineIndent = 0f;
									txtpar.LeftIndent = 0f;
									txtpar.LeftIndent = 1f;
									txtpar.LineRuleBefore = Microsoft.Office.Core.MsoTriState.msoFalse;
									txtpar.LineRuleAfter = Microsoft.Office.Core.MsoTriState.msoFalse;
									txtpar.LineRuleWithin = Microsoft.Office.Core.MsoTriState.msoTrue;
									txtpar.SpaceAfter = 0f;
									txtpar.SpaceBefore = 0f;
									txtpar.SpaceWithin = 1f;
									txtfnt = txtrng.Font;
									txtfnt.Size = 8f;
								}
								finally
								{
									// The temp file is removed even if adding shapes failed. Any
									// error from the delete is ignored.
									if (tmpthumb != null)
									{
										try { File.Delete(tmpthumb); } catch { }
									}
									if (txtfnt != null)
										Marshal.ReleaseComObject(txtfnt);
									if (txtblt != null)
										Marshal.ReleaseComObject(txtblt);
									if (txtpar != null)
										Marshal.ReleaseComObject(txtpar);
									if (txtrng != null)
										Marshal.ReleaseComObject(txtrng);
									if (txtfrm != null)
										Marshal.ReleaseComObject(txtfrm);
									if (txt != null)
										Marshal.ReleaseComObject(txt);
									if (img != null)
										Marshal.ReleaseComObject(img);
								}

								// The index advances only after a successful placement, so a
								// failed item does not leave a gap in the grid.
								imgidx++;
							}
							catch (Exception ex)
							{
								// A failure in reading metadata or adding shapes is logged, and
								// processing moves on to the next item.
								UiHelpers.LogError(String.Format("Could not load {0}.", tmpthumb ?? thumb));
								UiHelpers.LogError(ex);
							}
						}
					}
				}
			}
			finally
			{
				if (shps != null)
					Marshal.ReleaseComObject(shps);
				if (sld != null)
					Marshal.ReleaseComObject(sld);
			}

			// Recursion starts only after this menu's slide references are released. Hidden
			// submenus are skipped along with everything beneath them.
			foreach (XmlElement xMenuItem in xMenu.SelectNodes("menu"))
			{
				if (xMenuItem.GetAttribute("hidden").ParseBool(false))
					continue;
				CreateHandbookMenu(xMenuItem, slds, drawingArea, style, menuPath, progress);
			}
		}

		/// <summary>
		/// Writes the text into the slide's title placeholder, which the title-only layout used by
		/// CreateHandbookMenu provides.
		/// </summary>
		private void AddTitle(PowerPoint.Shapes shps, string title)
		{
			Microsoft.Office.Interop.PowerPoint.Shape tit = null;
			Microsoft.Office.Interop.PowerPoint.TextFrame2 titfrm = null;
			Office.TextRange2 titrng = null;
			try
			{
				tit = shps.Title;
				titfrm = tit.TextFrame2;
				titrng = titfrm.TextRange;
				titrng.Text = title;
			}
			finally
			{
				if (titrng != null) Marshal.ReleaseComObject(titrng);
				if (titfrm != null) Marshal.ReleaseComObject(titfrm);
				if (tit != null) Marshal.ReleaseComObject(tit);
			}
		}

		public ElementWizard()
		{
		}
	}
}
