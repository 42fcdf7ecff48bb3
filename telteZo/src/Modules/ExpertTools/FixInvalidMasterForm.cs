/*
 * A dialog for cleaning up surplus masters in the active PowerPoint presentation. The user either
 * picks a template from a tree of styles and templates, so that all slides are copied into it, or
 * checks which of the presentation's designs to keep. When the form is shown, the tree is filled
 * from StyleManager and the list from the presentation's designs. Controls are then enabled to
 * match the checked radio. OK validates the choice and fills either Template or
 * SelectedMasterIndices, nulling the other; Cancel nulls both, so callers read these properties
 * after the dialog closes.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Helpers;
using telteZo.Resources;
using telteZo.Resources.Modules.ExpertTools;
using telteZo.Styles;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace telteZo.Modules.ExpertTools
{
  public partial class FixInvalidMasterForm : XtraForm
  {
    /// <summary>
    /// Static, so all instances share one resource manager; the keys read below must exist in its
    /// resources.
    /// </summary>
    static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(global::telteZo.Resources.Modules.ExpertTools.FixInvalidMasterForm));
    public List<int> SelectedMasterIndices { get; private set; }
    public Template Template { get; private set; }

    // ---------------------------------------------------------------------

    public FixInvalidMasterForm()
    {
      // Must run first, because the lines after it replace the designer captions with localized
      // strings.
      InitializeComponent();
      Logo.Image = UiHelpers.GetLogo(Handle, false);
      Text = resources.GetString("Form_Text");
      Heading.Text = resources.GetString("Heading_Text");
      ApproachLabel.Text = resources.GetString("ApproachLabel_Text");
      CopySlidesRadio.Text = resources.GetString("CopySlidesRadio_Text");
      CopySlidesInfo.Text = resources.GetString("CopySlidesInfo_Text");
      NoTemplatesFoundLabel.Text = resources.GetString("NoTemplatesFoundLabel_Text");
      KeepSelectedMastersRadio.Text = resources.GetString("KeepSelectedMastersRadio_Text");
      KeepSelectedMastersInfo.Text = resources.GetString("KeepSelectedMastersInfo_Text");
      HintsLabel.Text = resources.GetString("HintsLabel_Text");
      OkButton.Text = resources.GetString("OkButton_Text");
      CloseButton.Text = resources.GetString("CloseButton_Text");
      ImportButton.Text = resources.GetString("ImportButton_Text");
      // Widths are computed only after the localized text is set, so each button fits its caption
      // plus 10 pixels.
      ImportButton.Width = ImportButton.CalcBestSize().Width + 10;
      OkButton.Width = OkButton.CalcBestSize().Width + 10;
      CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
      // The add order matters: PopulateTemplates picks state images by index, with styles at 0 or
      // 1 and templates at 2 or 3, the higher one of each pair for user content.
      TemplateImages.AddImage(global::telteZo.Resources.Styles.StyleManager.CustomizationStyle_Image);
      TemplateImages.AddImage(global::telteZo.Resources.Styles.StyleManager.UserStyle_Image);
      TemplateImages.AddImage(global::telteZo.Resources.Styles.StyleManager.CustomizationTemplate_Image);
      TemplateImages.AddImage(global::telteZo.Resources.Styles.StyleManager.UserTemplate_Image);
    }

    private void InvalidMasterForm_Shown(object sender, System.EventArgs e)
    {
      // UpdateEnabledState comes last because it reads MastersList.ItemCount, which
      // PopulateMasters fills.
      PopulateTemplates();
      PopulateMasters();
      UpdateEnabledState();
    }

    /// <summary>
    /// For each design, counts the slides whose Design matches it, giving a list entry such as the
    /// design name plus its usage text. With two designs and five slides, three of which use the
    /// first, the first entry reports 3. Any exception stops filling and leaves the list partial.
    /// </summary>
    private void PopulateMasters()
    {
      Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
      Microsoft.Office.Interop.PowerPoint.Designs designs = null;
      Microsoft.Office.Interop.PowerPoint.Slides slides = null;
      try
      {
        presentation = PowerPointHelpers.PptApp.ActivePresentation;
        designs = presentation.Designs;
        slides = presentation.Slides;
        foreach (Microsoft.Office.Interop.PowerPoint.Design design in designs)
        {
          int usageCount = 0;
          foreach (Microsoft.Office.Interop.PowerPoint.Slide slide in slides)
          {
            Microsoft.Office.Interop.PowerPoint.Design slideDesign = slide.Design;
            if (slideDesign == design)
              usageCount++;
            // Each per-slide COM object is released inside the loop, so references do not pile up
            // across designs times slides.
            Marshal.ReleaseComObject(slideDesign);
            Marshal.ReleaseComObject(slide);
          }
          MastersList.Items.Add($"{design.Name} ({string.Format(resources.GetString("UsedBySlides"), usageCount)})");
          Marshal.ReleaseComObject(design);
        }
        if (MastersList.ItemCount > 0)
        {
          MastersList.Items[0].CheckState = CheckState.Checked;
          MastersList.SelectedIndex = 0;
        }
        // With a single master there is nothing to choose, so the keep option is disabled.
        if (MastersList.ItemCount == 1)
        {
          MastersList.Enabled = false;
          KeepSelectedMastersRadio.Enabled = false;
          KeepSelectedMastersInfo.Enabled = false;
        }
          
      }
      catch
      {

      }
      finally
      {
        if (designs != null)
          Marshal.ReleaseComObject(designs);
        if (presentation != null)
          Marshal.ReleaseComObject(presentation);
      }
    }

    /// <summary>
    /// Styles are ordered by User, so non-user styles (false) come before user styles. A style node
    /// with no templates is deleted again. In the current style, the first template is focused
    /// unless a later one is Default; with templates A, B (default) and C (default), C wins.
    /// </summary>
    private void PopulateTemplates()
    {
      TreeListNode activeTemplateNode = null;
      TemplatesTree.BeginUnboundLoad();
      TemplatesTree.ClearNodes();

      StyleManager.Initialize();
      Style currentStyle = StyleManager.GetStyle(false);
      foreach (Style style in StyleManager.GetSelectableStylesByActivePresentation(true).OrderBy((s) => s.User))
      {
        TreeListNode styleNode = TemplatesTree.AppendNode(new object[] { style.Name }, -1, style);
        styleNode.StateImageIndex = style.User ? 1 : 0;
        foreach (Template template in style.Templates)
        {
          TreeListNode templateNode = TemplatesTree.AppendNode(new object[] { template.Name }, styleNode, template);
          templateNode.StateImageIndex = style.User ? 3 : 2;
          if (style == currentStyle)
          {
            if (activeTemplateNode == null || template.Default)
              activeTemplateNode = templateNode;
          }
        }
        if (styleNode.HasChildren)
        {
          styleNode.Expanded = true;
        }
        else
        {
          TemplatesTree.DeleteNode(styleNode);
        }
      }

      // Shown when no style with templates survives, which also covers an empty style list.
      NoTemplatesFoundLabel.Visible = TemplatesTree.Nodes.Count == 0;

      if (activeTemplateNode != null)
      {
        // Focusing a template node feeds Template through TemplatesTree_FocusedNodeChanged.
        TemplatesTree.FocusedNode = activeTemplateNode;
      }
      TemplatesTree.EndUnboundLoad();
    }

    private void OkButton_Click(object sender, System.EventArgs e)
    {
      if (CopySlidesRadio.Checked)
      {
        if (Template == null)
        {
          UiHelpers.ShowInformation(resources.GetString("NoTemplateSelected"), FormLocation.NearCursor, false);
          return;
        }
        SelectedMasterIndices = null;
      }
      else
      {
        if (MastersList.CheckedItemsCount == 0)
        {
          UiHelpers.ShowInformation(resources.GetString("NoMasterSelected"), FormLocation.NearCursor, false);
          return;
        }
        Template = null;
        SelectedMasterIndices = new List<int>();
        // Collects the 1-based positions of the unchecked items; with three masters and only the
        // second checked, the result is [1, 3].
        for (int i = 0; i < MastersList.ItemCount; i++)
        {
          if (MastersList.Items[i].CheckState == CheckState.Unchecked)
            SelectedMasterIndices.Add(i + 1);
        }
      }
      
      DialogResult = DialogResult.OK;
      Close();
    }

    private void TemplatesTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
    {
      // Style nodes carry a Style in Tag, so focusing one clears Template and OK then refuses the
      // copy option.
      if (TemplatesTree.FocusedNode != null && TemplatesTree.FocusedNode.Tag is Template template)
      {
        Template = template;
      }
      else
      {
        Template = null;
      }
    }

    private void CloseButton_Click(object sender, System.EventArgs e)
    {
      // Both are cleared so that a caller never sees a choice left over from an earlier OK
      // attempt.
      Template = null;
      SelectedMasterIndices = null;
      Close();
    }

    private void ImportButton_Click(object sender, System.EventArgs e)
    {
      // The tree is rebuilt only when ImportStyle returns a positive count; an empty result
      // afterwards means the package matched nothing.
      if (StyleManager.ImportStyle() > 0)
      {
        PopulateTemplates();
        if (TemplatesTree.Nodes.Count == 0)
        {
          UiHelpers.ShowInformation(resources.GetString("ImportedStylePackageNotMatching"), FormLocation.NearCursor, false);
        }
      }
    }

    /// <summary>
    /// Only KeepSelectedMastersRadio is wired, but both radios share RadioGroupIndex 0, so its
    /// change fires in either direction.
    /// </summary>
    private void Radio_CheckedChanged(object sender, System.EventArgs e)
    {
      UpdateEnabledState();
    }

    private void UpdateEnabledState()
    {
      if (CopySlidesRadio.Checked)
      {
        MastersList.Enabled = false;
        KeepSelectedMastersInfo.Enabled = false;
        TemplatesTree.Enabled = true;
        ImportButton.Enabled = true;
        CopySlidesInfo.Enabled = true;
      }
      else if (KeepSelectedMastersRadio.Checked)
      {
        // The ItemCount check repeats the single-master rule from PopulateMasters, so switching
        // radios cannot re-enable a one-item list.
        bool hasMultipleMasters = MastersList.ItemCount > 1;
        MastersList.Enabled = hasMultipleMasters;
        KeepSelectedMastersInfo.Enabled = hasMultipleMasters;
        TemplatesTree.Enabled = false;
        ImportButton.Enabled = false;
        CopySlidesInfo.Enabled = false;
      }
    }
  }
}
