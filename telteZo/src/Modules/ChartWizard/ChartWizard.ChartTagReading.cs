/*
 * Reads a setting back from a chart's COM shape collection, releasing the collection and every
 * shape it visits in finally blocks, so no wrapper outlives the search whether it matches, falls
 * through or throws.
 */
using System.Data.SqlClient;
using System.Net.Http;
using System.Windows.Forms;
using System.Management;
using rendavo;
using System.Security.Cryptography;
using System.Web.UI;
using System.Diagnostics.Eventing.Reader;
using NamedPipeWrapper;
using talraNex;
using System.ServiceProcess;
using DevExpress.XtraTreeList;
using DevExpress.XtraWizard;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Data.Common;
using System.Xml.Schema;
using PdfSharp.Pdf;
using DevExpress.XtraRichEdit;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using Label = System.Windows.Forms.Label;
using DevExpress.XtraLayout.Customization;


namespace telteZo.Modules.ChartWizard
{
    public partial class ChartWizard : Module
    {
        /// <summary>
        /// Looks up a setting stored as the alternative text of a chart shape named "rendavo_"
        /// plus the tag. Returns the first match, or an empty string when no shape has that name.
        /// </summary>
        private string GetChartTag(dynamic cht, string tag)
        {
            // Declared before the try so the outer finally can still release the collection if
            // enumerating it throws.
            dynamic shape = null;
            try
            {
                shape = cht.Shapes;
                foreach (dynamic chtSh in shape)
                {
                    try
                    {
                        // Exact name match: tag "Axis" finds only a shape named "rendavo_Axis".
                        if (chtSh.Name == "rendavo_" + tag)
                        {
                            // Both finally blocks still run after this value is read, releasing
                            // the matched shape and then the collection.
                            return chtSh.AlternativeText;
                        }
                    }
                    finally
                    {
                        if (chtSh != null)
                        {
                            Marshal.ReleaseComObject(chtSh);
                        }
                    }
                }
            }
            finally
            {
                if (shape != null)
                {
                    Marshal.ReleaseComObject(shape);
                }
            }

            // Reached when the chart has no shapes or none of them carries the prefixed name.
            return "";
        }
    }
}
