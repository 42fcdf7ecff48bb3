/*
 * Keeps the user's keyboard shortcuts, loads and saves them as XML, and intercepts key presses on
 * the creating thread to run them. The constructor loads the list before installing the hook,
 * because the hook procedure reads Shortcuts on every press. Each press first raises Keyboard,
 * then is normalised and matched against the list. PowerPoint entries run a built-in command
 * through CommandBars, and the rest go to a module. A matched press is swallowed, and
 * RegisterShortcut and RemoveShortcut write the user file immediately.
 */
namespace telteZo.Shortcuts
{
    using telteZo.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Xml;

    public class ShortcutManager
    {
        /// <summary>
        /// When saving, this name is joined to Paths.User by plain concatenation, so that path must
        /// end with a separator.
        /// </summary>
        private const string SHORTCUTS_XML = "Shortcuts.xml";

        /// <summary>
        /// This is the thread-specific keyboard hook type. HC_ACTION marks a call that carries a
        /// real keystroke.
        /// </summary>
        private const int WH_KEYBOARD = 2;

        private const int HC_ACTION = 0;

        /// <summary>
        /// The delegate handed to SetWindowsHookEx is held in a field so it stays reachable. A
        /// collected delegate would leave the native hook calling freed code.
        /// </summary>
        private HookProc KeyboardHookProcedure;

        private IntPtr keyboardHandle;

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, uint threadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(Keys vKey);

        public List<Shortcut> Shortcuts { get; set; }

        /// <summary>
        /// While this is true, the hook raises nothing and passes every key straight to the next
        /// hook.
        /// </summary>
        public bool Inactive { get; set; }

        /// <summary>
        /// Raised with a null sender for every key press that reaches matching, whether or not a
        /// shortcut matches. It carries the key before normalisation.
        /// </summary>
        public event EventHandler<KeyboardEventArgs> Keyboard;

        public ShortcutManager()
        {
            // Load the shortcuts.
            LoadShortcuts();

            // Set hook.
            KeyboardHookProcedure = KeyboardHookProc;
            // A zero module handle together with the current thread id gives a hook that sees only
            // keys bound for this thread's windows.
            keyboardHandle = SetWindowsHookEx(WH_KEYBOARD, KeyboardHookProcedure, IntPtr.Zero, GetCurrentThreadId());
        }

        ~ShortcutManager()
        {
            if (keyboardHandle != IntPtr.Zero)
            {
                UnhookWindowsHookEx(keyboardHandle);
            }
        }

        private IntPtr KeyboardHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (!Inactive)
            {
                uint lParam32;
                uint wParam32;
                // In a 64-bit process the values go through Int64 with a range-checked conversion.
                // In a 32-bit process the int is reinterpreted, so a set high bit becomes a large
                // uint.
                if (IntPtr.Size == 8)
                {
                    lParam32 = Convert.ToUInt32(lParam.ToInt64());
                    wParam32 = Convert.ToUInt32(wParam.ToInt64());
                }
                else
                {
                    lParam32 = (uint)(int)lParam;
                    wParam32 = (uint)(int)wParam;
                }

                // If code is not zero, don't process and pass along to next hook.
                // If most signigicant bit is one, a key is being released, so keep it simple and only look for press.
                if (nCode == HC_ACTION && (lParam32 & 0x80000000) == 0)
                {
                    var key = (Keys)(int)wParam32;
                    // Bit 29 of the keystroke flags is the context code, which is set while Alt is
                    // held. Ctrl and Shift are read from the live key state instead.
                    var altDown = (lParam32 & 0x20000000) != 0;

                    Keyboard?.Invoke(null, new KeyboardEventArgs(key, altDown, CtrlDown, ShiftDown));

                    // Normalising the key lets alternative keys share one shortcut. Oemplus
                    // becomes Add and OemMinus becomes Subtract, and a numpad digit drops by 48 to
                    // the top-row digit, e.g. NumPad7 (103) becomes D7 (55).
                    if (key == Keys.Oemplus)
                    {
                        key = Keys.Add;
                    }
                    else if (key == Keys.OemMinus)
                    {
                        key = Keys.Subtract;
                    }
                    else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                    {
                        key -= 48;
                    }

                    // Find the shortcut for the key combination.
                    var shortcut = Shortcuts.Where(s => s.Ctrl == CtrlDown && s.Alt == altDown && s.Shift == ShiftDown && s.Key == key).FirstOrDefault();
                    // The first list entry with the same key and all three modifier flags wins.
                    // With no match, the press falls through to CallNextHookEx.
                    if (shortcut != null)
                    {
                        if (shortcut.Type == ShortcutType.PPT)
                        {
                            var cbs = PowerPointHelpers.PptApp.CommandBars;
                            // The slide sorter command is toggled rather than executed: from slide
                            // sorter the window switches to normal view, and from any other view
                            // it switches to slide sorter.
                            if (shortcut.IdMso == "ViewSlideSorterView")
                            {
                                Microsoft.Office.Interop.PowerPoint.DocumentWindow window = null;
                                try
                                {
                                    // Toggle slide sorter.
                                    window = PowerPointHelpers.PptApp.ActiveWindow;
                                    window.ViewType = window.ViewType == Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlideSorter ? Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewNormal : Microsoft.Office.Interop.PowerPoint.PpViewType.ppViewSlideSorter;
                                }
                                catch { }
                                finally
                                {
                                    if (window != null)
                                    {
                                        Marshal.ReleaseComObject(window);
                                    }
                                }
                            }
                            else
                            {
                                // Trigger the Mso.
                                try
                                {
                                    cbs.ExecuteMso(shortcut.IdMso);
                                }
                                catch { }
                            }

                            // Returning 1 from a keyboard hook keeps the key from reaching the
                            // target window, so the press is consumed even if the command failed.
                            Marshal.ReleaseComObject(cbs);

                            // We've handled the shortcut.
                            return (IntPtr)1;
                        }
                        else
                        {
                            var tp = TaskPaneManager.GetCurrentTaskPane();
                            // The current task pane's modules are tried before the global table.
                            // If neither holds the module, nothing runs, but the press is still
                            // consumed.
                            if ((tp != null && tp.Modules.TryGetValue(shortcut.Module, out var module)) || Core.Globals.AllModules.TryGetValue(shortcut.Module, out module))
                            {
                                module.ExecuteAll(shortcut.Id, null, shortcut.Tag);
                            }

                            // We've handled the shortcut.
                            return (IntPtr)1;
                        }
                    }
                }
            }

            return CallNextHookEx(keyboardHandle, nCode, wParam, lParam);
        }

        /// <summary>
        /// Equal entries are removed first, then every entry for the same module, id and tag, so
        /// the command ends with only the new binding. For example, rebinding from Ctrl+K to Ctrl+L
        /// leaves only Ctrl+L.
        /// </summary>
        public void RegisterShortcut(Shortcut shortcut)
        {
            // Remove old shortcuts.
            if (Shortcuts.Contains(shortcut))
            {
                Shortcuts.Remove(shortcut);
            }

            // RemoveShortcut also saves, so the file is written once without the old binding and
            // then again with the new one.
            RemoveShortcut(shortcut.Module, shortcut.Id, shortcut.Tag);

            // Add the new shortcut.
            Shortcuts.Add(shortcut);

            // Save the changes.
            SaveShortcuts();
        }

        /// <summary>
        /// Removes every entry that matches all three values, and saves even when none matched. The
        /// result tells whether anything was removed.
        /// </summary>
        public bool RemoveShortcut(string moduleName, string id, string tag)
        {
            var list = Shortcuts.Where(e => e.Module == moduleName && e.Id == id && e.Tag == tag).ToList();

            var count = list.Count;

            foreach (var shortcut in list)
            {
                Shortcuts.Remove(shortcut);
            }

            // Save the changes.
            SaveShortcuts();

            return count > 0;
        }

        public void AssignShortcut(Modules.Module module, string id, string tag)
        {
            // shortcut is null when the command has no binding yet. The dialog is shown modally
            // and disposed once it closes.
            var label = module.GetLabel(id, tag, null);
            var shortcut = GetShortcut(module.Name, id, tag);

            var form = new AssignShortcutForm(module.Name, id, tag, label, shortcut);
            Helpers.PowerPointHelpers.GlueFormToTaskPane(form);
            form.ShowDialog();
            form.Dispose();
        }

        public Shortcut GetShortcut(string module, string id, string tag)
        {
            // Lookups for SwitchObjects use the SwapAdvanced id instead, so both ids resolve to
            // the same stored shortcut.
            if (id == "SwitchObjects")
            {
                id = "SwapAdvanced";
            }
            return Shortcuts.Where(s => s.Module == module && s.Id == id && s.Tag == tag).FirstOrDefault();
        }

        public Shortcut GetShortcut(Shortcut shortcut)
        {
            return Shortcuts.Where(s => s.Equals(shortcut)).FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the whole user file from the in-memory list. PowerPoint entries store idMso,
        /// and others store module, id and a non-blank tag. Every entry stores the Shortcut.Xml
        /// value under the shortcut attribute.
        /// </summary>
        public void SaveShortcuts()
        {
            var doc = new SafeXmlDocument();

            // Add rendavo element.
            var eeEl = doc.CreateElement("rendavo");
            doc.AppendChild(eeEl);

            foreach (var shortcut in Shortcuts)
            {
                var el = doc.CreateElement("shortcut");
                if (shortcut.Type == ShortcutType.PPT)
                {
                    el.SetAttribute("idMso", shortcut.IdMso);
                }
                else
                {
                    el.SetAttribute("module", shortcut.Module);
                    el.SetAttribute("id", shortcut.Id);
                    if (!string.IsNullOrWhiteSpace(shortcut.Tag))
                    {
                        el.SetAttribute("tag", shortcut.Tag);
                    }
                }
                el.SetAttribute("shortcut", shortcut.Xml);
                eeEl.AppendChild(el);
            }

            doc.Save(Core.Paths.User + SHORTCUTS_XML);
        }

        public void LoadShortcuts()
        {
            Shortcuts = new List<Shortcut>();

            // The user file takes precedence as a whole. The customisation file is read only when
            // no user file loaded, so the two are never merged.
            var doc = FileHelpers.LoadXmlDocumentInCurrentCulture(Core.Paths.User, SHORTCUTS_XML);

            if (doc == null)
            {
                doc = FileHelpers.LoadXmlDocumentInCurrentCulture(Core.Paths.Customization, SHORTCUTS_XML);
            }

            if (doc != null)
            {
                var nodes = doc.SelectNodes("/rendavo/shortcut");
                foreach (XmlElement node in nodes)
                {
                    var shortcut = new Shortcut(node);
                    // Entries that repeat an earlier Command, or equal an earlier entry, are
                    // dropped, so the first one in the file wins.
                    if (!Shortcuts.Exists(s => s.Command == shortcut.Command) && !Shortcuts.Contains(shortcut))
                    {
                        Shortcuts.Add(shortcut);
                    }
                }
            }

            // Ensure that the 'Repeat last command' exists.
            if (!Shortcuts.Exists(s => s.Command == "Repeat.RepeatCommand"))
            {
                // Make sure there's not already a shortcut registered for F4, except for repeat command.
                if (!Shortcuts.Exists(s => !s.Alt && !s.Ctrl && s.Shift && s.Key == Keys.F4))
                {
                    // This default lives only in memory until the next SaveShortcuts writes the
                    // list out.
                    Shortcuts.Add(new Shortcut("Repeat.RepeatCommand", false, false, true, Keys.F4));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [control key down].
        /// </summary>
        /// <value><c>true</c> if [control key down]; otherwise, <c>false</c>.</value>
        public static bool CtrlDown => (GetAsyncKeyState(Keys.LControlKey) & 0x8000) != 0 || (GetAsyncKeyState(Keys.RControlKey) & 0x8000) != 0;

        /// <summary>
        /// Gets a value indicating whether [shift key down].
        /// </summary>
        /// <value><c>true</c> if [shift key down]; otherwise, <c>false</c>.</value>
        public static bool ShiftDown => (GetAsyncKeyState(Keys.LShiftKey) & 0x8000) != 0 || (GetAsyncKeyState(Keys.RShiftKey) & 0x8000) != 0;

        /// <summary>
        /// Gets a value indicating whether [alt key down].
        /// </summary>
        /// <value><c>true</c> if [alt key down]; otherwise, <c>false</c>.</value>
        public static bool AltDown => (GetAsyncKeyState(Keys.LMenu) & 0x8000) != 0 || (GetAsyncKeyState(Keys.RMenu) & 0x8000) != 0;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
    }
}
