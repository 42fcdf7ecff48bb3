/*
 * Declares parts of the Quick Customization form that its other partial parts can use: a static
 * localized resource manager, a numbered slide kind, and a small value type that pairs a design
 * name with a layout name. The pair compares equal only when both names match and hashes from the
 * same two names, so two instances built from equal strings act as one key in equality-based
 * collections. As display text it shows only the layout name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using telteZo.Helpers;
using telteZo.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Alphaleonis.Win32.Filesystem;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using FontStyle = System.Drawing.FontStyle;

#pragma warning disable 0168 // disable "variable is declared but never used" warnings
#pragma warning disable CS8321
#pragma warning disable IDE0044

namespace telteZo.Styles
{
    /// <summary>
    /// This form shows a wizard that guides the user through the Quick Customization process
    /// </summary>
    public partial class QuickCustomizationForm : XtraForm
    {
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Styles.QuickCustomizationForm));

        /// <summary>
        /// The members are numbered explicitly from 1, with no zero member, so default(SlideType)
        /// is not one of the named values.
        /// </summary>
        private enum SlideType
        {
            Content = 1,
            Agenda = 2
        }
        
        class DesignLayout
        {
            /// <summary>
            /// Design
            /// </summary>
            public string Design { get; private set; }
            
            /// <summary>
            /// Layout
            /// </summary>
            public string Layout { get; private set; }
            
            /// <summary>
            /// Set properties of class
            /// </summary>
            /// <param name="design"></param>
            /// <param name="layout"></param>
            public DesignLayout(string design, string layout)
            {
                Design = design;
                Layout = layout;
            }
            
            public override string ToString()
            {
                // Only the layout name is returned, so two pairs from different designs with the
                // same layout display identically even though Equals tells them apart.
                return Layout;
            }

            /// <summary>
            /// Equal if both design and layout names are equal
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public override bool Equals(object obj)
            {
                var other = obj as DesignLayout;
                // The 'as' cast gives null for a null or non-DesignLayout argument, so Equals
                // returns false instead of throwing; string == compares by value and counts two
                // null names as equal.
                return other != null &&
                       Design == other.Design &&
                       Layout == other.Layout;
            }

            public override int GetHashCode()
            {
                var hashCode = 208803174;
                // Each name is folded in by multiply-then-add on the running value, and overflow
                // wraps in the default unchecked context; EqualityComparer<string>.Default hashes
                // a null name as 0, so null names never throw here.
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Design);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Layout);
                return hashCode;
            }
        }
    }
}
