/*
 * Represents one keyboard shortcut bound either to a host command identified by an idMso or to an
 * add-in command identified by module, id and optional tag. A shortcut can be built from an XML
 * element, from explicit parts, or from a command string. The XML constructor parses the
 * "shortcut" attribute with a regex, and ParseKey turns its key text into a Keys value.
 * FormatShortcut and KeyToString do the reverse, giving the Text and Xml forms, so the Xml output
 * can be parsed again. Equality looks only at the modifiers and the key, which lets shortcuts be
 * compared for conflicts whatever command they belong to.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using telteZo.Core;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Shortcuts;

namespace telteZo.Shortcuts
{
	public class Shortcut
	{
		private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Shortcuts.Shortcut));

		public bool Empty { get; set; }
		public bool Ctrl { get; set; }
		public bool Alt { get; set; }
		public bool Shift { get; set; }
		public Keys Key { get; set; }
		public string KeyString { get { return KeyToString(Key); } }
		public string Module { get; private set; }
		public string Id { get; private set; }
		public string IdMso { get; private set; }
		public string Tag { get; private set; }
		public ShortcutType Type { get; private set; }
		/// <summary>
		/// Builds the text that the command-string constructor splits again: "Plugins.Foo" plus tag
		/// "Bar" gives "Plugins.Foo_Bar", and that constructor reads it back as module Plugins, id
		/// Foo, tag Bar.
		/// </summary>
		public string Command { get { return this.Type == ShortcutType.PPT ? IdMso : !string.IsNullOrWhiteSpace(Tag) ? $@"{Module}.{Id}_{Tag}" : $@"{Module}.{Id}"; } }
		public string Text { get { return this.FormatShortcut(this.Empty, false); } }
		public string Xml { get { return this.FormatShortcut(this.Empty, true); } }

		public string Label
		{
			get
			{
				if (this.Type == ShortcutType.PPT)
				{
					// The command bars object is released in the finally block, whether or not the
					// label lookup throws. A failed lookup falls through and returns an empty
					// label.
					var cmdBars = PowerPointHelpers.PptApp.CommandBars;
					try
					{
						return cmdBars.GetLabelMso(this.IdMso);
					}
					catch
					{
						// empty
					}
					finally
					{
						Marshal.ReleaseComObject(cmdBars);
					}
				}
				else if (!string.IsNullOrWhiteSpace(this.Module) && !string.IsNullOrWhiteSpace(this.Id))
				{
					// The tag must match too, so commands that share a module and id but have
					// different tags get their own labels.
					var cmd = Globals.AllCommands.FirstOrDefault(c => c.Class == this.Module && c.Id == this.Id && c.Tag == Tag);
					if (cmd != null)
					{
						return cmd.Label;
					}
				}

				return "";
			}
		}

		public Shortcut(XmlElement xShortcut)
		{
			// Get command and id or idMaso
			var module = xShortcut.GetAttribute("module");
			var id = xShortcut.GetAttribute("id");
			var idMso = xShortcut.GetAttribute("idMso");

			// We changed the name in version 4.5.19
			if (id == "SwitchObjects")
			{
				id = "SwapAdvanced";
			}

			// Compatibility with Mac shortcuts
			ResolveMacShortcut(ref module, ref id, ref idMso);

			this.Module = module;
			this.Id = id;
			this.IdMso = idMso;
			this.Tag = xShortcut.GetAttribute("tag");
			// An element with an idMso is treated as a host command even if it also has module and
			// id attributes.
			this.Type = string.IsNullOrWhiteSpace(IdMso) ? ShortcutType.EE : ShortcutType.PPT;

			// ^(Ctrl+)?(Alt+)?(Shift+)?(.*)$
			var match = Regex.Match(xShortcut.GetAttribute("shortcut"), @"^(Ctrl\+)?(Alt\+)?(Shift\+)?(.*)$");
			// Every part of the pattern is optional, so modifiers are only recognised in Ctrl,
			// Alt, Shift order. For example, "Alt+Ctrl+X" matches Alt, then hands "Ctrl+X" to
			// ParseKey, which fails to parse it and gives Keys.None. A missing attribute reads as
			// an empty string and also gives Keys.None, which formats as "".
			if (match.Success)
			{
				this.Ctrl = match.Groups[1].Success;
				this.Alt = match.Groups[2].Success;
				this.Shift = match.Groups[3].Success;
				this.Key = this.ParseKey(match.Groups[4].Value);
			}
			else
			{
				this.Empty = true;
			}
		}

		/// <summary>
		/// Runs only when there is no idMso and no module. It tries each rule in turn and returns
		/// at the first rule that supplies a module.
		/// </summary>
		private void ResolveMacShortcut(ref string module, ref string id, ref string idMso)
		{
			if (!string.IsNullOrWhiteSpace(idMso))
			{
				// PPT shortcut => nothing to do
				return;
			}

			if (!string.IsNullOrWhiteSpace(module))
			{
				// Not legacy => nothing to do
				return;
			}

			// For example, "PluginsFoo" becomes module "Plugins" with id "Foo". The length check
			// stops a bare "Plugins" from becoming an empty id.
			if (id.StartsWith("Plugins", StringComparison.Ordinal) && id.Length > 7)
			{
				module = "Plugins";
				id = id.Substring(7);

				return;
			}

			if (id.Contains(".") && id.Contains("_"))
			{
				// Shortcuts for Mac stored commands like module.Command_Tag
				var parts = id.Split('.');
				if (parts.Length > 1)
				{
					// Underscores in the module part stand for dots, and any parts after the
					// second are dropped.
					module = parts[0].Replace('_', '.');
					id = parts[1];

					return;
				}
			}

			if (id == "FindInMacOSFinder")
			{
				id = "FindInWindowsExplorer";
			}
			else if (id == "MasterWizard" || id == "TextWizard" || id == "FormatWizard")
			{
				id = "Show" + id;
			}
			else if (id == "SetFillColor" || id == "SetLineColor" || id == "SetFontColor")
			{
				id = id.Replace("Set", "Last");
			}

			// The first command with a matching id supplies the module. If no command matches, the
			// module stays empty.
			foreach (var cmd in Globals.AllCommands)
			{
				if (cmd.Id == id)
				{
					module =  cmd.Class;

					return;
				}
			}
		}

		private Keys ParseKey(string keyString)
		{
			if (keyString.Length == 0)
			{
				return Keys.None;
			}

			Keys key;
			if (keyString == "+")
			{
				key = Keys.Add;
			}
			else if (keyString == "-")
			{
				key = Keys.Subtract;
			}
			else if (keyString == ".")
			{
				key = Keys.OemPeriod;
			}
			else if (keyString == ",")
			{
				key = Keys.Oemcomma;
			}
			else if (keyString == "←")
			{
				key = Keys.Left;
			}
			else if (keyString == "→")
			{
				key = Keys.Right;
			}
			else if (keyString == "↑")
			{
				key = Keys.Up;
			}
			else if (keyString == "↓")
			{
				key = Keys.Down;
			}
			else if (char.IsDigit(keyString, 0))
			{
				Enum.TryParse<Keys>("D" + keyString, true, out key);
			}
			else
			{
				// On failure TryParse leaves key at its default, Keys.None.
				Enum.TryParse<Keys>(keyString, true, out key);
			}

			return key;
		}

		public Shortcut(string module, string id, string tag, bool ctrl, bool alt, bool shift, string key)
		{
			this.Module = module;
			this.Id = id;
			this.Ctrl = ctrl;
			this.Alt = alt;
			this.Shift = shift;
			this.Key = this.ParseKey(key);
			this.Type = ShortcutType.EE;
			this.Tag = tag ?? "";
			this.Empty = false;
		}

		public Shortcut(string idMso, bool ctrl, bool alt, bool shift, string key)
		{
			this.IdMso = idMso;
			this.Ctrl = ctrl;
			this.Alt = alt;
			this.Shift = shift;
			this.Key = this.ParseKey(key);
			this.Type = ShortcutType.PPT;
			this.Empty = false;
			this.Tag = "";
		}

		// Used when looking for shortcuts
		public Shortcut(string command)
		{
			// Splits the command on dots: one part is an idMso, two are module and id, and three
			// mean a dotted module, as in "A.B.C" giving module "A.B" and id "C".
			var parts = command.Split('.');

			if (parts.Length == 1)
			{
				this.IdMso = parts[0];
				this.Type = ShortcutType.PPT;
			}
			else if (parts.Length == 2)
			{
				this.Module = parts[0];
				this.Id = parts[1];
				this.Type = ShortcutType.EE;
			}
			else if (parts.Length == 3)
			{
				this.Module = string.Join(".", parts[0], parts[1]);
				this.Id = parts[2];
				this.Type = ShortcutType.EE;
			}
			else
			{
				this.Type = ShortcutType.Unknown;
			}

			// The shortcut starts empty, so Text and Xml return "" until the collecting
			// constructor clears this flag.
			this.Empty = true;

			// Split id and tag
			if (this.Id != null && this.Id.Contains("_"))
			{
				// Only the text before the first underscore becomes the id and the next segment
				// becomes the tag. For example, "X_Y_Z" gives id "X" and tag "Y".
				var idParts = this.Id.Split('_');
				this.Id = idParts[0];
				this.Tag = idParts[1];
			}
			else
			{
				this.Tag = "";
			}
		}

		// Used when collecting shortcuts
		public Shortcut(string command, bool ctrl, bool alt, bool shift, Keys key) : this(command)
		{
			this.Ctrl = ctrl;
			this.Alt = alt;
			this.Shift = shift;
			this.Key = key;
			this.Empty = false;
		}

		private string FormatShortcut(bool empty, bool xml)
		{
			return FormatShortcut(this.Ctrl, Alt, Shift, Key, empty, xml);
		}

		/// <summary>
		/// With xml set, the modifier names are the fixed words the constructor's regex expects.
		/// Otherwise they come from localized resources. The modifiers are written in the same
		/// Ctrl, Alt, Shift order the regex requires.
		/// </summary>
		public static string FormatShortcut(bool ctrl, bool alt, bool shift, Keys key, bool empty, bool xml)
		{
			if (empty || key == Keys.None)
			{
				return "";
			}

			var sb = new StringBuilder();

			if (ctrl)
			{
				sb.Append(xml ? "Ctrl" : resources.GetString("Ctrl"));
				sb.Append("+");
			}

			if (alt)
			{
				sb.Append(xml ? "Alt" : resources.GetString("Alt"));
				sb.Append("+");
			}

			if (shift)
			{
				sb.Append(xml ? "Shift" : resources.GetString("Shift"));
				sb.Append("+");
			}


			sb.Append(KeyToString(key));

			return sb.ToString();
		}

		/// <summary>
		/// Reverses ParseKey's special cases. D5 becomes "5" by dropping the leading "D", and
		/// NumPad3 becomes "3" by dropping the six-letter "NumPad".
		/// </summary>
		public static string KeyToString(Keys key)
		{
			if (key == Keys.None)
			{
				return "";
			}

			if (key == Keys.Add)
			{
				return "+";
			}

			if (key == Keys.Subtract)
			{
				return "-";
			}

			if (key == Keys.OemPeriod)
			{
				return ".";
			}

			if (key == Keys.Oemcomma)
			{
				return ",";
			}

			if (key == Keys.Left)
			{
				return "←";
			}

			if (key == Keys.Right)
			{
				return "→";
			}

			if (key == Keys.Up)
			{
				return "↑";
			}

			if (key == Keys.Down)
			{
				return "↓";
			}

			if (key >= Keys.D0 && key <= Keys.D9)
			{
				return key.ToString().Substring(1);
			}

			if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
			{
				return key.ToString().Substring(6);
			}

			return key.ToString();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (this.GetType() != obj.GetType())
			{
				return false;
			}

			var other = (Shortcut)obj;

			// Module, id, tag and type are ignored, so two different commands with the same key
			// combination are equal.
			return other.Ctrl == this.Ctrl && other.Alt == this.Alt && other.Shift == this.Shift && other.Key == this.Key;
		}

		public override int GetHashCode()
		{
			// Uses the same four fields as Equals, so equal shortcuts always share a hash. For
			// example, Ctrl+A (A is 65) gives 17*24*23*23*88 = 18993216.
			return 17 * (23 + Convert.ToInt32(this.Ctrl)) * (23 + Convert.ToInt32(this.Alt)) * (23 + Convert.ToInt32(this.Shift)) * (23 + (int)this.Key);
		}
	}
}
