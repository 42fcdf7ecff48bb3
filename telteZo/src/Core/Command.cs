/*
 * Identifies a command by class, id and optional tag, given either as parts or as a dotted
 * class-id string, and derives its combined keys once in Initialize. Image and Label ask the
 * attached Module first and then fall back to keyed resource entries. Equality and hashing use
 * only Class, Id and Tag.
 */
using telteZo.Modules;
using telteZo.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace telteZo.Core {
	public class Command {

		public string Class { get; private set; }
		public string Id { get; private set; }
		public string Tag { get; private set; }

		public bool BuiltIn { get; private set; }

		public string ClassId { get; private set; }
		public string ClassIdTag { get; private set; }

		public Module Module { get; set; }

		public CustomizableResourceManager ResourceManager => Module?.ResourceManager;

		public Bitmap Image {
			get {
				Bitmap image = null;
				if (Module != null) image = Module.GetImage(Id, Tag, null);
				// This lookup runs only when the module returns no image. A null Tag gives the key
				// "Id__Image".
				if (image == null) image = ResourceManager?.GetObject($"{Id}_{Tag}_Image") as Bitmap;
				if (image == null) image = ResourceManager?.GetObject($"{Id}_Image") as Bitmap;
				return image;
			}
		}

		public string Label {
			get {
				string label = null;
				if (Module != null) label = Module.GetLabel(Id, Tag, null);
				if (label == null) label = ResourceManager?.GetString($"{Id}_{Tag}_Label");
				if (label == null) label = ResourceManager?.GetString($"{Id}_Label");
				return label;
			}
		}

		public Command(string cls, string id, string tag) {
			Initialize(cls, id, tag);
		}

		public Command(string clsid, string tag) {
			// Text after the first '-' is dropped and the first dot segment is ignored. For
			// example, "a.Align.Left-x" gives class Align and id Left, while "a.Ext.Tools.Run"
			// gives class Ext.Tools, which is not built in.
			string[] split = clsid.Split(new char[] { '-' })[0].Split(new char[] { '.' });
			if (split.Length == 3) {
				string cls = split[1];
				string id = split[2];
				Initialize(cls, id, tag);
				return;
			}
			if (split.Length == 4) {
				string cls = string.Join(".", split[1], split[2]);
				string id = split[3];
				Initialize(cls, id, tag);
				return;
			}
			throw new ArgumentException($"Invalid clsid '{clsid}'.");
		}

		void Initialize(string cls, string id, string tag) {
			// The id is remapped before the keys are derived, so lookups and equality see
			// SwapAdvanced.
			if (cls == "AlignPosition" && id == "SwitchObjects") id = "SwapAdvanced";
			Class = cls;
			Id = id;
			Tag = tag;
			BuiltIn = !cls.Contains(".");
			ClassId = string.Join(".", Class, Id);
			// A blank tag is ignored. Align.Left with tag "Big" gives Align.Left_Big, and with no
			// tag it gives just Align.Left.
			ClassIdTag = String.IsNullOrWhiteSpace(tag) ? ClassId : string.Join("_", ClassId, tag);
		}

		public override string ToString() {
			return ClassIdTag;
		}

		public override bool Equals(object obj) {
			return Equals(obj as Command);
		}

		public bool Equals(Command cmd) {
			//Let's compare the references first ... just in case
			if (cmd == null) return false;
			if (ReferenceEquals(this, cmd)) return true;

			//Now compare the properties:
			return (Class == cmd.Class &&
					Id == cmd.Id &&
					Tag == cmd.Tag);
		}

		public override int GetHashCode() {
			int hash = -1105208254;
			// The arithmetic is unchecked, so overflow wraps instead of throwing. It hashes the
			// same fields that Equals compares, and null strings are accepted.
			hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Class));
			hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id));
			hash = unchecked(hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Tag));
			return hash;
		}

	}

}
