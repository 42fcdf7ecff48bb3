// Stand-in for Microsoft.Office.Interop.PowerPoint.Application: the host's object model root, kept in memory.
// The host (or a test) raises the events through the Raise* methods.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        private static int nextHwnd = 0x1000;
        internal static int NewHwnd() => ++nextHwnd;

        public Application()
        {
            Presentations = new Presentations(this);
            Windows = new DocumentWindows { Parent = this };
            CommandBars = new CommandBars(this);
            HWND = NewHwnd();
        }

        public Presentations Presentations { get; }
        public DocumentWindows Windows { get; }
        public CommandBars CommandBars { get; }
        /// <summary>The main window handle; the host sets it to its own window.</summary>
        public int HWND { get; set; }
        public string Version { get; set; } = "16.0";
        public string Build { get; set; } = "0";
        public string Name => "Microsoft PowerPoint";
        public string Path { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public string ProductCode { get; set; } = "{00000000-0000-0000-0000-000000000000}";
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public MsoAutomationSecurity AutomationSecurity { get; set; } = MsoAutomationSecurity.msoAutomationSecurityByUI;
        public COMAddIns COMAddIns { get; } = new COMAddIns();
        public AddIns AddIns { get; } = new AddIns();
        public int UndoEntries { get; private set; }
        public SlideShowWindows SlideShowWindows { get; } = new SlideShowWindows();

        /// <summary>Named macros the host offers to Run.</summary>
        public System.Collections.Generic.Dictionary<string, Func<object[], object>> Macros { get; } = new System.Collections.Generic.Dictionary<string, Func<object[], object>>();

        internal DocumentWindow activeWindow;

        public DocumentWindow ActiveWindow
        {
            get
            {
                if (activeWindow == null || !Windows.Items.Contains(activeWindow))
                    throw new System.Runtime.InteropServices.COMException("Application.ActiveWindow : Invalid request.  There is no currently active document window.");
                return activeWindow;
            }
        }

        public Presentation ActivePresentation
        {
            get
            {
                if (activeWindow != null && Windows.Items.Contains(activeWindow))
                    return activeWindow.Presentation;
                if (Presentations.Count > 0)
                    return Presentations.Item(Presentations.Count);
                throw new System.Runtime.InteropServices.COMException("Application.ActivePresentation : Invalid request.  There is no active presentation.");
            }
        }

        public FileDialog get_FileDialog(MsoFileDialogType Type) => new FileDialog(Type);

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public FileDialog this[MsoFileDialogType Type] => get_FileDialog(Type);

        private UndoEntry undo;

        /// <summary>Later changes go into a new undo entry; the host's Undo takes the presentations back to here.</summary>
        public void StartNewUndoEntry()
        {
            UndoEntries++;
            undo = new UndoEntry(this);
        }

        /// <summary>For the host's Undo command: takes back the changes of the last undo entry.</summary>
        public void Undo()
        {
            undo?.TakeBack();
            undo = null;
        }

        public object Run(string MacroName, ref object[] safeArrayOfParams)
        {
            if (Macros.TryGetValue(MacroName, out var macro))
                return macro(safeArrayOfParams);
            throw new System.Runtime.InteropServices.COMException("Macro cannot be found: " + MacroName);
        }

        public void Quit() => RaiseQuit?.Invoke();

        public event Action RaiseQuit;

        /// <summary>Makes the window active and raises WindowActivate (and WindowDeactivate for the previous one).</summary>
        public void Activate(DocumentWindow wnd)
        {
            var old = activeWindow;
            if (old == wnd)
                return;
            if (old != null && Windows.Items.Contains(old))
                WindowDeactivate?.Invoke(old.Presentation, old);
            activeWindow = wnd;
            if (wnd != null)
                WindowActivate?.Invoke(wnd.Presentation, wnd);
        }

        internal void RemoveWindow(DocumentWindow wnd)
        {
            Windows.Items.Remove(wnd);
            if (activeWindow == wnd)
            {
                WindowDeactivate?.Invoke(wnd.Presentation, wnd);
                activeWindow = null;
                if (Windows.Count > 0)
                    Activate(Windows.Item(Windows.Count));
            }
        }

        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        public event EApplication_ColorSchemeChangedEventHandler ColorSchemeChanged;

        public void RaiseWindowSelectionChange(Selection sel)
        {
            WindowSelectionChange?.Invoke(sel);
            CommandBars.RaiseOnUpdate();
        }
        public void RaiseSlideSelectionChanged(SlideRange range) => SlideSelectionChanged?.Invoke(range);
        public void RaiseSlideShowBegin(SlideShowWindow wnd) => SlideShowBegin?.Invoke(wnd);
        public void RaiseSlideShowEnd(Presentation pres) => SlideShowEnd?.Invoke(pres);

        internal void OnNew(Presentation pres)
        {
            NewPresentation?.Invoke(pres);
            AfterNewPresentation?.Invoke(pres);
        }

        internal void OnOpen(Presentation pres)
        {
            PresentationOpen?.Invoke(pres);
            AfterPresentationOpen?.Invoke(pres);
        }

        internal bool OnBeforeSave(Presentation pres)
        {
            bool cancel = false;
            PresentationBeforeSave?.Invoke(pres, ref cancel);
            return !cancel;
        }

        internal void OnSave(Presentation pres) => PresentationSave?.Invoke(pres);

        internal bool OnBeforeClose(Presentation pres)
        {
            bool cancel = false;
            PresentationBeforeClose?.Invoke(pres, ref cancel);
            return !cancel;
        }

        internal void OnClose(Presentation pres) => PresentationClose?.Invoke(pres);

        internal void OnCloseFinal(Presentation pres) => PresentationCloseFinal?.Invoke(pres);
    }
}
