/*
 * Describes one font setup so that fonts found in slide text can be compared with the fonts a
 * profile allows, and gives the label shown for it. A font setup is the Latin, East Asian and
 * complex-script names plus optional bold, italic and underline values. Equals treats a blank name
 * or a missing style value on either side as a wildcard, so a profile entry can pin only the
 * attributes it cares about. ToString builds the user-facing label, and Format chooses which
 * alternate names appear in it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Resources.Modules.DesignChecker;

namespace telteZo.Modules.DesignChecker.Rules
{
    public class FontInfo
    {
        #region Properties

        public string Name { get; private set; }

        public string NameFarEast { get; private set; }

        public string NameComplexScript { get; private set; }

        /// <summary>
        /// Null means the bold state is unspecified, and in Equals a null on either side matches
        /// any value; Italic and UnderlineStyle follow the same rule.
        /// </summary>
        public MsoTriState? Bold { get; private set; }

        public MsoTriState? Italic { get; private set; }

        public MsoTextUnderlineType? UnderlineStyle { get; private set; }

        /// <summary>
        /// Only affects ToString, where its ShowFarEast and ShowComplexScript flags decide whether
        /// the alternate names are appended; Equals and GetHashCode ignore it.
        /// </summary>
        public FontDisplayFormat Format { get; private set; }

        /// <summary>
        /// Adds a "[Title]"-style suffix to the label only; it plays no part in equality.
        /// </summary>
        public bool Title { get; private set; }

        #endregion

        #region Constructors

        public FontInfo(string name, string nameFarEast, string nameComplexScript, MsoTriState? bold, MsoTriState? italic, MsoTextUnderlineType? underlineStyle, FontDisplayFormat format, bool title = false)
        {
            Name = name;
            NameFarEast = nameFarEast;
            NameComplexScript = nameComplexScript;
            Bold = bold;
            Italic = italic;
            UnderlineStyle = underlineStyle;
            Format = format;
            Title = title;
        }

        #endregion

        public override string ToString()
        {
            string bold = Bold == MsoTriState.msoTrue ? " " + telteZo.Resources.Modules.DesignChecker.Rule.Bold : "";
            string italic = Italic == MsoTriState.msoTrue ? " " + telteZo.Resources.Modules.DesignChecker.Rule.Italic : "";
            // The underline suffix appears only when a style is set and it is not msoNoUnderline,
            // so null and msoNoUnderline both give no suffix.
            string undeline = UnderlineStyle == null || UnderlineStyle == MsoTextUnderlineType.msoNoUnderline? "" : " " + telteZo.Resources.Modules.DesignChecker.Rule.Underline;

            string name = Name;
            // An alternate name is shown only when it differs from Name and its flag is set, and a
            // blank name shows as "-". For example, Name "Arial" with an empty NameFarEast and
            // ShowFarEast set gives "Arial / -".
            if (Name != NameFarEast && Format.HasFlag (FontDisplayFormat.ShowFarEast))
            {
                name += " / " + (!String.IsNullOrWhiteSpace(NameFarEast) ? NameFarEast : "-");
            }
            if (Name != NameComplexScript && Format.HasFlag(FontDisplayFormat.ShowComplexScript))
            {
                name += " / " + (!String.IsNullOrWhiteSpace(NameComplexScript) ? NameComplexScript : "-");
            }

            string title = Title ? " [" + telteZo.Resources.Modules.DesignChecker.Model.Title + "]" : "";

            return name + bold + italic + undeline + title;
        }

        #region IEquatable

        public override bool Equals(object obj)
        {
            // Casting with as yields null for any non-FontInfo argument, which the typed overload
            // turns into false.
            return Equals(obj as FontInfo);
        }

        public bool Equals(FontInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Name must match exactly, but every other attribute matches when either side leaves
            // it blank or null. So a profile font ("Arial", "", "", null, null, null) equals a run
            // in Arial with any East Asian name and any bold, italic or underline value. Format
            // and Title are not compared.
            return Name == other.Name &&
                (NameFarEast == other.NameFarEast || String.IsNullOrWhiteSpace(NameFarEast) || String.IsNullOrWhiteSpace(other.NameFarEast)) &&
                (NameComplexScript == other.NameComplexScript || String.IsNullOrWhiteSpace(NameComplexScript) || String.IsNullOrWhiteSpace(other.NameComplexScript)) &&
                (Bold == other.Bold || !Bold.HasValue || !other.Bold.HasValue) &&
                (Italic == other.Italic || !Italic.HasValue || !other.Italic.HasValue) &&
                (UnderlineStyle == other.UnderlineStyle || !UnderlineStyle.HasValue || !other.UnderlineStyle.HasValue);
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // Name is hashed directly, so it must not be null here; the other names go through the
            // default comparer, which accepts null.
            hash = (hash * 7) + Name.GetHashCode();
            hash = (hash * 7) + EqualityComparer<string>.Default.GetHashCode(NameFarEast);
            hash = (hash * 7) + EqualityComparer<string>.Default.GetHashCode(NameComplexScript);
            hash = (hash * 7) + Bold.GetHashCode();
            hash = (hash * 7) + Italic.GetHashCode();
            hash = (hash * 7) + UnderlineStyle.GetHashCode();

            return hash;
        }

        #endregion
    }
}
