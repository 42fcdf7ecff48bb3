/*
 * Holds part of the save-options form: a shared resource manager and a private type that reads one
 * XML element into an Office entry with id, LCID, code and name.
 */
using DevExpress.XtraEditors;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Interop;

namespace telteZo.Modules.ExtractSlides
{
  public partial class SaveOptionsForm : XtraForm
  {
    #region [Private Fields] ********************************************************************

    /// <summary>
    /// Static, so one manager for the SaveOptionsForm resources is shared by every form instance.
    /// </summary>
    private static Resources.CustomizableResourceManager resources = new Resources.CustomizableResourceManager(typeof(Resources.Modules.ExtractSlides.SaveOptionsForm));

    #endregion [Private Fields]

    #region [Private Type: Office]

    private class UserOffice
    {
      public int Id { get; private set; }
      public int LCID { get; private set; }
      public string Code { get; private set; }
      public string Name { get; private set; }

      public UserOffice(System.Xml.XmlElement xOffice)
      {
        // Both numeric attributes go through ParseInt with 0 as its second argument, while code
        // and name are kept as read.
        Id = telteZo.Helpers.FileHelpers.ParseInt(xOffice.GetAttribute("id"), 0);
        LCID = telteZo.Helpers.FileHelpers.ParseInt(xOffice.GetAttribute("lcid"), 0);
        Code = xOffice.GetAttribute("code");
        Name = xOffice.GetAttribute("name");
      }

      /// <summary>
      /// List controls that display items through ToString show this Name.
      /// </summary>
      public override string ToString()
      {
        return Name;
      }
    }

    #endregion [Private Type]
  }
}
