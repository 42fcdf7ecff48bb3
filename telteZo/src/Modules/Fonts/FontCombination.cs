using telteZo.Resources.Modules.Fonts;
using Svg;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using System.Windows.Forms;

namespace telteZo.Modules.Fonts
{
    /// <summary>
    /// A value type in behaviour: two combinations are equal when all three names, the theme font
    /// and the selection flag match.
    /// </summary>
    public class FontCombination
    {
        /// <summary>
        /// Gets the name of the font.
        /// </summary>
        /// <value>
        ///	The name of the font.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the name of the font for East Asian characters.
        /// </summary>
        /// <value>
        ///	The name of the font for East Asian characters.
        /// </value>
        public string NameFarEast { get; private set; }

        /// <summary>
        /// Gets the name of the font for complex script characters.
        /// </summary>
        /// <value>
        ///	The name of the font for complex script characters.
        /// </value>
        public string NameComplexScript { get; private set; }

        /// <summary>
        /// Gets the theme font this combination stands for.
        /// </summary>
        public ThemeFont ThemeFont { get; private set; }

        /// <summary>
        /// Gets whether this font is selected.
        /// </summary>
        /// <value>
        ///	Whether this font is selected.
        /// </value>
        public bool Selected { get; private set; }

        /// <summary>
        /// Gets an object that represents an 'Auto' font selection.
        /// </summary>
        /// <value>
        /// An object that represents an 'Auto' font selection.
        /// </value>
        public static FontCombination Auto => new FontCombination(null, null, null, ThemeFont.Auto);

        /// <summary>
        /// Gets an object that represents a Headings font selection.
        /// </summary>
        /// <value>
        /// An object that represents a Headings font selection.
        /// </value>
        public static FontCombination Headings => new FontCombination("+mj-lt", "+mj-ea", "+mj-cs", ThemeFont.Headings);

        /// <summary>
        /// Gets an object that represents a body font selection.
        /// </summary>
        /// <value>
        /// An object that represents a body font selection.
        /// </value>
        public static FontCombination Body => new FontCombination("+mn-lt", "+mn-ea", "+mn-cs", telteZo.Modules.Fonts.ThemeFont.Body);

        /// <summary>
        /// Initializes a new instance of the <see cref="FontCombination"/> class.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        /// <param name="nameFarEast">The name of the font for East Asian characters.</param>
        /// <param name="nameComplexScript">The name of the font for complex script characters.</param>
        /// <param name="themeFont">The theme font this combination stands for.</param>
        public FontCombination(string name, string nameFarEast, string nameComplexScript, ThemeFont themeFont = ThemeFont.None)
        {
            Name = name;
            NameFarEast = nameFarEast;
            NameComplexScript = nameComplexScript;
            ThemeFont = themeFont;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FontCombination"/> class.
        /// </summary>
        /// <param name="fnt">The font.</param>
        /// <param name="selected">Whether this font is selected.</param>
        public FontCombination(Microsoft.Office.Core.Font2 fnt, bool selected)
        {
            // An empty Latin name is replaced by "Arial", so a combination read from an empty font
            // never has an empty Name; the other two names are kept as given.
            Name = fnt.Name == "" ? "Arial" : fnt.Name;
            NameFarEast = fnt.NameFarEast;
            NameComplexScript = fnt.NameComplexScript;
            // ThemeFont is left at its default here, so a combination read from a font is never
            // Auto, Headings or Body even if its names match "+mj-lt" or "+mn-lt".
            Selected = selected;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            FontCombination other = obj as FontCombination;
            // Selected takes part in equality, so the same font read once selected and once not
            // compares unequal.
            return other != null && Name == other.Name && NameFarEast == other.NameFarEast && NameComplexScript == other.NameComplexScript && ThemeFont == other.ThemeFont && Selected == other.Selected;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Combines the same five members that Equals compares, keeping equal objects on equal
            // hash codes; null names hash to a fixed value, as Auto has all three names null.
            int hashCode = 280895165;
            // The multiplication may overflow; in the default unchecked context it wraps around
            // instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(NameFarEast);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(NameComplexScript);
            hashCode = hashCode * -1521134295 + ThemeFont.GetHashCode();
            hashCode = hashCode * -1521134295 + Selected.GetHashCode();
            return hashCode;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Theme fonts show a localized label instead of their names, so Headings reads as its
            // label rather than "+mj-lt / +mj-ea / +mj-cs".
            if (ThemeFont == ThemeFont.Auto)
                return telteZo.Resources.Modules.Fonts.Fonts.Auto;
            else if (ThemeFont == ThemeFont.Headings)
                return telteZo.Resources.Modules.Fonts.Fonts.Headings;
            else if (ThemeFont == ThemeFont.Body)
                return telteZo.Resources.Modules.Fonts.Fonts.Body;
            else
                return $"{Name} / {NameFarEast} / {NameComplexScript}";
        }
    }
}
