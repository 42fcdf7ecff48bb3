/*
 * Holds an arrowhead's length, style and width as a value with equality over all three, and
 * renders it as a localized style name followed by one size number. The three properties are set
 * only in the constructor. Equal instances therefore stay equal, and their hash codes stay stable
 * while they sit in a set or dictionary.
 */
using System;
using System.Text;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Core;

namespace telteZo.Modules.DesignChecker.Model
{
    public class OfficeArrowHeadFormat : IDisposable
    {

        public MsoArrowheadLength Length { get; private set; }

        public MsoArrowheadStyle Style { get; private set; }

        public MsoArrowheadWidth Width { get; private set; }

        private CustomizableResourceManager modelResources = new CustomizableResourceManager(typeof(Resources.Modules.DesignChecker.Model));

        public OfficeArrowHeadFormat(MsoArrowheadLength length, MsoArrowheadStyle style, MsoArrowheadWidth width) {
            Length = length;
            Style = style;
            Width = width;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return (false);
            }
            if (obj == this) {
                return true;
            }
            if (obj.GetType() != GetType()) {
                return (false);
            }
            return (Equals(obj as OfficeArrowHeadFormat));
        }

        public bool Equals(OfficeArrowHeadFormat other) {
            if (other == null) {
                return (false);
            }
            return (other.Length == Length && other.Style == Style && other.Width == Width);
        }

        public override int GetHashCode() {
            const int prime = 7;
            int result = 13;
            // Hashes the same three fields that Equals compares, so equal formats always get equal
            // hash codes.
            result = result * prime + Length.GetHashCode();
            result = result * prime + Style.GetHashCode();
            result = result * prime + Width.GetHashCode();
            return result;
        }

        public override string ToString() {
            // Folds width and length into one number. With underlying enum values width 2 and
            // length 3, (2 - 1) * 3 + 3 gives 6.
            int nSize = (((int)Width) - 1) * 3 + ((int)Length);
            // The style's enum name and the word Size are both looked up as resource keys.
            return ($"{modelResources.GetString(Style.ToString())} {modelResources.GetString("Size")} {nSize}");
        }

        /// <summary>
        /// Only enum values are held, so there is no COM object to release.
        /// </summary>
        public void Dispose() {
        }
    }
}
