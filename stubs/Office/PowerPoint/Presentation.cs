// Stand-in for Microsoft.Office.Interop.PowerPoint.Presentation: slides, masters, tags, windows and file state in memory.
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        internal int NextSlideId = 256;
        /// <summary>The shape whose fill and line new shapes take (SetShapesDefaultProperties).</summary>
        internal Shape DefaultShape;

        public Presentation(Application app)
        {
            Application = app;
            Slides = new Slides(this);
            Designs = new Designs(this);
            Designs.Add("Office Theme");
            PageSetup = new PageSetup();
            Windows = new DocumentWindows { Parent = this };
            Name = "Presentation";
            FullName = Name;
        }

        public Application Application { get; }
        public dynamic Parent => Application;
        public Slides Slides { get; }
        public Designs Designs { get; }
        public Master SlideMaster => Designs.Item(1).SlideMaster;
        public PageSetup PageSetup { get; }
        public Tags Tags { get; } = new Tags();
        public DocumentWindows Windows { get; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Path { get; set; } = "";
        public MsoTriState Saved { get; set; } = MsoTriState.msoTrue;
        public MsoTriState ReadOnly { get; set; } = MsoTriState.msoFalse;
        public MsoTriState Final { get; set; } = MsoTriState.msoFalse;
        public DocumentProperties BuiltInDocumentProperties { get; } = new DocumentProperties();
        public DocumentProperties CustomDocumentProperties { get; } = new DocumentProperties();
        public SectionProperties SectionProperties => sections ?? (sections = new SectionProperties(this));
        private SectionProperties sections;
        public SlideShowSettings SlideShowSettings => new SlideShowSettings(this);
        public SlideShowWindow SlideShowWindow
        {
            get
            {
                foreach (SlideShowWindow w in Application.SlideShowWindows)
                    if (w.Presentation == this)
                        return w;
                throw new System.Runtime.InteropServices.COMException("Presentation.SlideShowWindow : The presentation is not running a slide show.");
            }
        }
        internal NamedSlideShows NamedSlideShows = new NamedSlideShows();
        public ExtraColors ExtraColors { get; } = new ExtraColors();

        /// <summary>Writes the slides (those not hidden unless PrintHiddenSlides) as a PDF (see PdfWriter).</summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen, MsoTriState FrameSlides = MsoTriState.msoFalse, PpPrintHandoutOrder HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutVerticalFirst, PpPrintOutputType OutputType = PpPrintOutputType.ppPrintOutputSlides, MsoTriState PrintHiddenSlides = MsoTriState.msoFalse, object PrintRange = null, PpPrintRangeType RangeType = PpPrintRangeType.ppPrintAll, string SlideShowName = "", bool IncludeDocProperties = false, bool KeepIRMSettings = true, bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object ExternalExporter = null)
        {
            PdfWriter.Write(this, Slides.Items.Where(s => PrintHiddenSlides == MsoTriState.msoTrue || s.SlideShowTransition.Hidden != MsoTriState.msoTrue), Path);
        }

        public Permission Permission { get; } = new Permission();
        public bool InMergeMode => false;
        public MsoLanguageID DefaultLanguageID { get; set; } = MsoLanguageID.msoLanguageIDEnglishUS;
        public bool IsClosed { get; private set; }

        public DocumentWindow NewWindow()
        {
            var wnd = new DocumentWindow(this);
            Windows.Items.Add(wnd);
            Application.Windows.Items.Add(wnd);
            Application.Activate(wnd);
            return wnd;
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(Path))
                throw new System.Runtime.InteropServices.COMException("Presentation.Save : The presentation has no file name yet.");
            SaveTo(FullName, true);
        }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            SaveTo(FileName, true);
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (FileFormat == PpSaveAsFileType.ppSaveAsPDF)
                PdfWriter.Write(this, Slides.Items.Where(s => s.SlideShowTransition.Hidden != MsoTriState.msoTrue), FileName);
            else
                PresentationFile.Save(this, FileName);
        }

        private void SaveTo(string fileName, bool rename)
        {
            if (!Application.OnBeforeSave(this))
                return;
            PresentationFile.Save(this, fileName);
            if (rename)
            {
                FullName = System.IO.Path.GetFullPath(fileName);
                Path = System.IO.Path.GetDirectoryName(FullName);
                Name = System.IO.Path.GetFileName(FullName);
            }
            Saved = MsoTriState.msoTrue;
            Application.OnSave(this);
        }

        public void Close()
        {
            if (IsClosed)
                return;
            if (!Application.OnBeforeClose(this))
                return;
            Application.OnClose(this);
            Application.OnCloseFinal(this);
            foreach (var wnd in Windows.Items.ToArray())
                Application.RemoveWindow(wnd);
            Windows.Items.Clear();
            Application.Presentations.Items.Remove(this);
            IsClosed = true;
        }

        public void ApplyTemplate(string FileName)
        {
            var other = PresentationFile.Load(Application, FileName);
            Designs.Items.Clear();
            foreach (var d in other.Designs)
            {
                d.Presentation = this;
                Designs.Items.Add(d);
            }
            foreach (Slide s in Slides)
                s.CustomLayout = Designs.Item(1).SlideMaster.CustomLayouts.Item(1);
        }

        public void RemoveDocumentInformation(PpRemoveDocInfoType Type)
        {
            BuiltInDocumentProperties.Clear();
            CustomDocumentProperties.Clear();
        }
    }
}
