/*
 * Moves the user's saved elements from older storage into the current store, reads or creates the
 * XML index that lists them, and pastes an element by id. MigrateMyElements runs the V1 migration
 * only while the index file is absent, then moves PNG thumbnails out of two old folders. The V1
 * migration picks one of four candidate sources, reopens its presentation for each element,
 * deletes every other slide and saves the remaining slide as its own pptx named by a new GUID,
 * with a PNG thumbnail beside it. PasteElements looks up an id in the element wizard XML,
 * preferring an entry for the current layout.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Alphaleonis.Win32.Filesystem;
using DevExpress.XtraEditors;
using telteZo.Core;
using telteZo.Helpers;

using telteZo.Resources.Modules.ElementWizard;
using telteZo.Styles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using NamedPipeWrapper;

using PowerPointShapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using MSPP = Microsoft.Office.Interop.PowerPoint;

namespace telteZo.Modules.ElementWizard;

using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;

public partial class ElementWizard : Module
{
	/// <summary>
	/// Any exception is logged rather than thrown; if the V1 step fails, the thumbnail moves are
	/// skipped until the next call.
	/// </summary>
	public static void MigrateMyElements()
	{
		try
		{
			// The index file marks the V1 migration as done.
			if (!File.Exists(MyElementsXmlPath))
			{
				try
				{
					// CreateMyElementsXml saves an empty index before any element is copied, so a
					// failure midway would otherwise leave a file that blocks every later retry.
					MigrateMyElementsV1();
				}
				catch
				{
					// Remove the incomplete file so that migration runs again next time.
					File.Delete(MyElementsXmlPath);
					throw;
				}
			}

			// Once an old folder has been deleted, later calls return from MigrateMyElementsThumbs
			// at once.
			MigrateMyElementsThumbs(Paths.LocalAppData + @"Thumbs\MyElements\");
			MigrateMyElementsThumbs(Paths.AppData + @"Thumbs\MyElements\");
		}
		catch (Exception ex)
		{
			UiHelpers.LogError(ex);
		}
	}

	private static void MigrateMyElementsV1()
	{
#region Sort available paths by last update
		List<MyElementsInfo> list = new List<MyElementsInfo>();
		list.Add(new MyElementsInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TellaNix\TellaNix for presentations\myelements\"));
		list.Add(new MyElementsInfo(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\TellaNix\TellaNix for presentations\user\myelements\"));
		list.Add(new MyElementsInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\TellaNix\TellaNix for presentations\user\myelements\"));
		// A missing or null registry value becomes an empty string, and a non-empty value without
		// a trailing backslash gets one so it ends like the three fixed paths.
		string registryPath = ("" + ((string)(Registry.GetValue("HKEY_CURRENT_USER\\Software\\TellaNix\\TellaNix for presentations", "myElementsPath", "") ?? ""))).Trim();
		if (registryPath.Length > 0 && !registryPath.EndsWith("\\", StringComparison.Ordinal))
		{
			registryPath += "\\";
		}

		list.Add(new MyElementsInfo(registryPath));
		// Ordering comes from MyElementsInfo's comparison; the code then takes list[0] as the
		// source, and a LastUpdate of DateTime.MinValue there means no candidate had data.
		list.Sort();
#endregion

		// exit if we were not able to find anything
		if (list[0].LastUpdate == DateTime.MinValue)
		{
			return;
		}

		SafeXmlDocument safeXmlDocument = list[0].XmlDocument;
		string sourcePath = list[0].SourcePath;
		SafeXmlDocument myElementsXml = CreateMyElementsXml();
		if (myElementsXml == null)
		{
			return;
		}

		Directory.CreateDirectory(MyElementsPath);
		UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.MigrateMyElements_Info);
		// Target groups are looked up by name, so source groups with the same name merge into one,
		// and "expanded" is copied only when the group is first created.
		foreach (XmlElement sourceGroup in safeXmlDocument.SelectNodes("//group"))
		{
			if (!sourceGroup.HasAttribute("name"))
			{
				continue;
			}

			string groupName = sourceGroup.GetAttribute("name");
			XmlElement targetGroup = (XmlElement)myElementsXml.SelectSingleNode($"/rendavo/group[@name={XmlHelpers.XPathLiteral(groupName)}]");
			if (targetGroup == null)
			{
				targetGroup = myElementsXml.CreateElement("group");
				targetGroup.SetAttribute("name", groupName);
				if (sourceGroup.HasAttribute("expanded"))
				{
					targetGroup.SetAttribute("expanded", sourceGroup.GetAttribute("expanded"));
				}

				myElementsXml.DocumentElement.AppendChild(targetGroup);
			}

			Presentations presentations = PowerPointHelpers.PptApp.Presentations;
			foreach (XmlElement sourceElement in sourceGroup.SelectNodes("element"))
			{
				string elementName = sourceElement.GetAttribute("name");
				string slideIdText = sourceElement.GetAttribute("slideID");
				// Elements without a name or with a non-integer slideID are skipped before
				// anything is written.
				if (string.IsNullOrEmpty(elementName) || !int.TryParse(slideIdText, out var slideId))
				{
					continue;
				}

				// The GUID names both the element's pptx and its PNG in MyElementsPath.
				Guid guid = Guid.NewGuid();
				string id = guid.ToString();
				XmlElement newChild = myElementsXml.CreateElement("element");
				newChild.SetAttribute("name", elementName);
				newChild.SetAttribute("id", id);
				targetGroup.AppendChild(newChild);
				// The source is reopened for each element, so slides deleted for the previous
				// element are present again.
				Presentation presentation = presentations.Open(sourcePath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
				Slides slides = presentation.Slides;
				// Deleting runs from the last slide down so the remaining indexes stay valid; with
				// five slides and the match on slide 3, slides 5, 4, 2 and 1 are deleted.
				for (int slideIndex = slides.Count; slideIndex > 0; slideIndex--)
				{
					Slide slide = slides[slideIndex];
					if (slide.SlideID != slideId)
					{
						slide.Delete();
					}

					Marshal.ReleaseComObject(slide);
				}

				// A file is saved only when exactly one slide, the matching one, remains.
				if (slides.Count == 1)
				{
					try
					{
						// The flag is set around SaveAs so that save handling can tell a save made
						// by code from one made by the user.
						PowerPointHelpers.SavingFromCode = true;
						try
						{
							presentation.SaveAs(MyElementsPath + id + ".pptx");
						}
						finally
						{
							PowerPointHelpers.SavingFromCode = false;
						}
						Directory.CreateDirectory(MyElementsPath);
						string thumbnailPath = MyElementsPath + id + ".png";
						Slide keptSlide = slides[1];
						PowerPointShapes shapes = keptSlide.Shapes;
						ShapeRange range = shapes.Range();
						PageSetup pageSetup = presentation.PageSetup;
						// The thumbnail is rendered from all shapes on the kept slide over a white
						// background.
						PowerPointHelpers.CreateThumbnail(keptSlide, range, pageSetup, thumbnailPath, System.Drawing.Color.White);
						Marshal.ReleaseComObject(pageSetup);
						Marshal.ReleaseComObject(range);
						Marshal.ReleaseComObject(shapes);
						Marshal.ReleaseComObject(keptSlide);
					}
					catch (Exception ex)
					{
						UiHelpers.LogError(ex);
					}
				}

				// Every COM object taken in this loop is released, and the presentation is closed,
				// before the next element reopens the source.
				Marshal.ReleaseComObject(slides);
				presentation.Close();
				Marshal.ReleaseComObject(presentation);
			}

			Marshal.ReleaseComObject(presentations);
		}

		try
		{
			myElementsXml.Save(MyElementsXmlPath);
		}
		catch (Exception ex)
		{
			UiHelpers.LogError(ex);
		}
	}

	/// <summary>
	/// A file that fails to move is logged and skipped, and the old folder is then deleted
	/// recursively with whatever is left in it.
	/// </summary>
	private static void MigrateMyElementsThumbs(string oldPath)
	{
		if (!Directory.Exists(oldPath))
		{
			return;
		}

		foreach (string item in Directory.EnumerateFiles(oldPath, "*.png"))
		{
			try
			{
				File.Move(item, MyElementsPath + Path.GetFileName(item));
			}
			catch (Exception ex)
			{
				UiHelpers.LogError(ex);
			}
		}

		try
		{
			Directory.Delete(oldPath, recursive: true, ignoreReadOnly: true);
		}
		catch (Exception ex)
		{
			UiHelpers.LogError(ex);
		}
	}

	public static SafeXmlDocument GetMyElementsXml()
	{
		string file = MyElementsXmlPath;
		if (File.Exists(file))
		{
			// The character reference &#xB; is replaced with a space before parsing, since
			// vertical tab is not a character XML 1.0 allows.
			return FileHelpers.LoadXmlString(File.ReadAllText(file, Encoding.UTF8).Replace("&#xB;", " "));
		}

		// Creating the empty index also writes it to MyElementsXmlPath.
		return CreateMyElementsXml();
	}

	private static SafeXmlDocument CreateMyElementsXml()
	{
		// Saving overwrites any existing index file with a bare "rendavo" root.
		SafeXmlDocument safeXmlDocument = new SafeXmlDocument();
		XmlElement xmlElement = safeXmlDocument.CreateElement("rendavo");
		safeXmlDocument.AppendChild(xmlElement);
		safeXmlDocument.Save(MyElementsXmlPath);
		return safeXmlDocument;
	}

	public static void PasteElements(string id, PasteMode pasteMode = PasteMode.Undefined)
	{
		if (string.IsNullOrWhiteSpace(id))
		{
			return;
		}

		// Only the part before the first ';' is used, so "abc;2" looks up "abc".
		id = id.Split(';')[0];
		if (!PowerPointHelpers.HasActiveWindow())
		{
			return;
		}

		SafeXmlDocument elementWizardXml = GetElementWizardXml();
		if (elementWizardXml == null)
		{
			return;
		}

		string layoutId = StyleManager.GetLayoutId();
		XmlElement xmlElement = null;
		// An item matching both the id and the current layout is preferred; without a layout id,
		// or with no such item, any item with the id is used.
		if (!string.IsNullOrWhiteSpace(layoutId))
		{
			xmlElement = (XmlElement)elementWizardXml.SelectSingleNode($"//item[@id={XmlHelpers.XPathLiteral(id)} and @layoutId={XmlHelpers.XPathLiteral(layoutId)}]");
		}

		if (xmlElement == null)
		{
			xmlElement = (XmlElement)elementWizardXml.SelectSingleNode($"//item[@id={XmlHelpers.XPathLiteral(id)}]");
		}

		if (xmlElement == null)
		{
			UiHelpers.ShowInformation(telteZo.Resources.Modules.ElementWizard.ElementWizard.ElementNotSupportedInCurrentStyle_Error);
			return;
		}

		if (pasteMode == PasteMode.Undefined)
		{
			// An explicit mode from the caller wins over the item's "pasteMode" attribute.
			pasteMode = (PasteMode)FileHelpers.ParseInt(xmlElement.GetAttribute("pasteMode"));
		}

		PasteElements(new List<XmlElement> { xmlElement }, pasteMode);
	}
}
