/*
 * Wizard form for setting up a presentation style: it picks a base template, a parent style, slide
 * layouts and the content and agenda rectangles. PopulateMode decides which template source is
 * offered, based on the default template file and the active PowerPoint presentation.
 * PopulateStyles fills the style list, and PopulateLayouts fills two layout galleries from the
 * designs of the presentation held in the pptx field. The two unit combos convert their four spin
 * values whenever the unit changes and keep each other on the same unit. The Content and Agenda
 * properties read those spin values back in points.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using telteZo.Helpers;
using telteZo.Controls;
using Alphaleonis.Win32.Filesystem;
using System.ComponentModel;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System.Windows.Media;
using System.Xml;
using Microsoft.Office.Interop.PowerPoint;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.Utils;

namespace telteZo.Styles
{
    public partial class QuickCustomizationForm : DevExpress.XtraEditors.XtraForm
    {
        private const string QCW_TAG = "rendavo_qcw";
        private const string QCW_AGENDAAREA = "rendavo_qcw_agendaarea";
        /// <summary>
        /// Shown as the template path only when File.Exists finds it; otherwise PopulateMode
        /// disables UseDefaultRadio.
        /// </summary>
        private string defaultTemplatePath;
        /// <summary>
        /// Folder of the active presentation as read in PopulateMode, or null when it could not be
        /// read; its nullness decides whether UseCurrentRadio is enabled.
        /// </summary>
        private string currentPath;
        private string selectTemplatePath;
        private bool forceCurrent;
        /// <summary>
        /// Its parentId attribute chooses which generic style PopulateStyles preselects; it may be
        /// null, and then the first style is taken.
        /// </summary>
        private System.Xml.XmlElement xStyle;
        private int slideIndex;
        /// <summary>
        /// Presentation whose Designs PopulateLayouts enumerates, so it must be assigned before
        /// that call.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Presentation pptx;
        private telteZo.Controls.ColorPaletteColorField lastFillColorField;
        private telteZo.Controls.ColorPaletteColorField lastFontColorField;
        private telteZo.Controls.ColorPaletteColorField lastTextColorField;
        private System.Drawing.RectangleF drawingArea;
        private string masterFont;
        private string masterFontFarEast;
        private string masterFontComplexScript;
        private int slideCount;
        private bool closing;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraWizard.WizardControl QuickCustomizationWizard;
        private DevExpress.XtraWizard.WelcomeWizardPage WelcomePage;
        private DevExpress.XtraWizard.CompletionWizardPage ThankYouPage;
        private System.Windows.Forms.FlowLayoutPanel WelcomePanel;
        private DevExpress.XtraEditors.LabelControl IntroLabel;
        private DevExpress.XtraEditors.LabelControl ModeLabel;
        private DevExpress.XtraEditors.CheckEdit CustomizeNowRadio;
        private DevExpress.XtraEditors.LabelControl WelcomeCorporateDesignLabel;
        private telteZo.Controls.LinkLabel WelcomeCorporateDesignHintLabel;
        private DevExpress.XtraWizard.WizardPage SelectTemplatePage;
        private DevExpress.XtraEditors.SimpleButton SelectTemplateButton;
        private DevExpress.XtraEditors.CheckEdit SelectTemplateRadio;
        private DevExpress.XtraEditors.CheckEdit UseDefaultRadio;
        private System.Windows.Forms.FlowLayoutPanel SelectTemplatePanel;
        private DevExpress.XtraWizard.WizardPage CustomizeStylePage;
        private DevExpress.XtraEditors.ComboBoxEdit StyleEdit;
        private System.Windows.Forms.FlowLayoutPanel CustomizeStylePanel;
        private DevExpress.XtraEditors.LabelControl SelectTemplateLabel;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl TemplatePath;
        private DevExpress.XtraEditors.LabelControl BaseStyleHintLabel;
        private DevExpress.XtraEditors.CheckEdit MakeDefaultCheck;
        private DevExpress.XtraEditors.LabelControl ContentAreaHintLabel;
        private System.Windows.Forms.TableLayoutPanel ContentAreaTable;
        private DevExpress.XtraEditors.ComboBoxEdit IndividualUnit;
        public DevExpress.XtraEditors.SpinEdit HeightEdit;
        public DevExpress.XtraEditors.SpinEdit LeftEdit;
        private DevExpress.XtraEditors.LabelControl LeftLabel;
        private DevExpress.XtraEditors.LabelControl HeightLabel;
        private DevExpress.XtraEditors.LabelControl TopLabel;
        private DevExpress.XtraEditors.LabelControl WidthLabel;
        public DevExpress.XtraEditors.SpinEdit TopEdit;
        public DevExpress.XtraEditors.SpinEdit WidthEdit;
        private System.Windows.Forms.FlowLayoutPanel FillColorPalette;
        private DevExpress.XtraEditors.LabelControl MainColorsHintLabel;
        private DevExpress.XtraEditors.LabelControl UseDefaultRadioHint;
        private DevExpress.XtraEditors.LabelControl BaseStyleLabel;
        private DevExpress.XtraEditors.LabelControl ContentAreaLabel;
        private DevExpress.XtraEditors.LabelControl MainColorsLabel;
        private telteZo.Controls.LinkLabel ThankYouCorporateDesignHintLabel;
        private System.Windows.Forms.FlowLayoutPanel ThankYouPanel;
        private DevExpress.XtraEditors.LabelControl ThankYouLabel;
        private System.Windows.Forms.PictureBox ThankYouScreenshot;
        private DevExpress.XtraEditors.LabelControl ThankYouCorporateDesignLabel;
        private System.Windows.Forms.TableLayoutPanel MainColorsTable;
        private DevExpress.XtraEditors.LabelControl FontColorLabel;
        private DevExpress.XtraEditors.LabelControl FillColorLabel;
        private System.Windows.Forms.FlowLayoutPanel FontColorPalette;
        private System.Windows.Forms.PictureBox Logo;
        private DevExpress.XtraEditors.LabelControl TemplatePathLabel;
        private DevExpress.XtraEditors.LabelControl CreateNewLabel;
        private DevExpress.XtraEditors.LabelControl ComeBackLabel;
        private System.Windows.Forms.Timer Delay;
        private DevExpress.XtraEditors.CheckEdit AskLaterRadio;
        private DevExpress.XtraEditors.LabelControl StyleLabel;
        private System.Windows.Forms.FlowLayoutPanel NamePanel;
        private DevExpress.XtraEditors.LabelControl NameLabel;
        private DevExpress.XtraEditors.TextEdit NameEdit;
        private DevExpress.XtraEditors.CheckEdit DoNotAskAgainRadio;
        private DevExpress.XtraEditors.CheckEdit UseCurrentRadio;
        private System.Windows.Forms.PictureBox NewPresentationImage;
        private System.Windows.Forms.TableLayoutPanel BaseStylePanel;
        private DevExpress.XtraEditors.LabelControl FontLabel;
        private DevExpress.XtraEditors.SimpleButton ToggleGuidesButton;
        private DevExpress.XtraEditors.LabelControl TextColorLabel;
        private System.Windows.Forms.FlowLayoutPanel TextColorPalette;
        private DevExpress.XtraEditors.LabelControl LayoutLabel;
        private DevExpress.XtraWizard.WizardPage CustomizeAgendaPage;
        private System.Windows.Forms.FlowLayoutPanel CustomizeAgendaPanel;
        private DevExpress.XtraEditors.LabelControl AgendaLayoutLabel;
        private DevExpress.XtraEditors.LabelControl AgendaAreaLabel;
        private DevExpress.XtraEditors.LabelControl AgendaAreaHintLabel;
        private System.Windows.Forms.TableLayoutPanel AgendaAreaTable;
        public DevExpress.XtraEditors.SpinEdit AgendaHeightEdit;
        public DevExpress.XtraEditors.SpinEdit AgendaLeftEdit;
        private DevExpress.XtraEditors.LabelControl AgendaLeftLabel;
        private DevExpress.XtraEditors.LabelControl AgendaHeightLabel;
        private DevExpress.XtraEditors.LabelControl AgendaTopLabel;
        private DevExpress.XtraEditors.LabelControl AgendaWidthLabel;
        private DevExpress.XtraEditors.SimpleButton ToggleAgendaGuidesButton;
        public DevExpress.XtraEditors.SpinEdit AgendaTopEdit;
        public DevExpress.XtraEditors.SpinEdit AgendaWidthEdit;
        private DevExpress.XtraEditors.ComboBoxEdit IndividualAgendaUnit;
        private DevExpress.XtraEditors.PopupGalleryEdit LayoutEdit;
        private DevExpress.XtraEditors.PopupGalleryEdit AgendaLayoutEdit;
        private DevExpress.XtraEditors.LabelControl FontFarEastLabel;
        private DevExpress.XtraEditors.LabelControl FontComplexScriptLabel;
        private DevExpress.XtraEditors.ComboBoxEdit FontFarEastEdit;
        private DevExpress.XtraEditors.ComboBoxEdit FontComplexScriptEdit;
        private DevExpress.XtraEditors.ComboBoxEdit FontEdit;

        /// <summary>
        /// Left edge of the content area in points, converted from whatever unit IndividualUnit
        /// currently shows, so callers never depend on the displayed unit.
        /// </summary>
        private float ContentLeft
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(LeftEdit.Value, (string)IndividualUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Top of the content area in points, converted from the IndividualUnit unit the same way
        /// as ContentLeft.
        /// </summary>
        private float ContentTop
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(TopEdit.Value, (string)IndividualUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Content width in points, read through the same unit conversion.
        /// </summary>
        private float ContentWidth
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(WidthEdit.Value, (string)IndividualUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Content height in points, read through the same unit conversion.
        /// </summary>
        private float ContentHeight
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(HeightEdit.Value, (string)IndividualUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Agenda counterpart of ContentLeft, converted from the unit selected in
        /// IndividualAgendaUnit; the combo handlers keep that unit equal to IndividualUnit.
        /// </summary>
        private float AgendaLeft
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(AgendaLeftEdit.Value, (string)IndividualAgendaUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Agenda top in points, from the IndividualAgendaUnit unit.
        /// </summary>
        private float AgendaTop
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(AgendaTopEdit.Value, (string)IndividualAgendaUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Agenda width in points, from the IndividualAgendaUnit unit.
        /// </summary>
        private float AgendaWidth
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(AgendaWidthEdit.Value, (string)IndividualAgendaUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Agenda height in points, from the IndividualAgendaUnit unit.
        /// </summary>
        private float AgendaHeight
        {
            get
            {
                return (float)telteZo.Helpers.PowerPointHelpers.ConvertUnit(AgendaHeightEdit.Value, (string)IndividualAgendaUnit.EditValue, "pt");
            }
        }

        /// <summary>
        /// Shows the form without a modal loop, with the PowerPoint window from PowerPointHelpers
        /// as its owner, so the wizard stays tied to that window.
        /// </summary>
        public void Show()
        {
            Show(PowerPointHelpers.IWin32Window());
        }

        /// <summary>
        /// Chooses the initial template source by priority: an existing default template file
        /// first, then the active presentation's folder, then manual selection with an empty path.
        /// </summary>
        private void PopulateMode()
        {
            // This local presentation is separate from the pptx field and is released in the
            // finally block whether or not reading Path succeeded.
            Presentation pptx = null;
            try
            {
                pptx = PowerPointHelpers.PptApp.ActivePresentation;
                this.currentPath = pptx.Path;
            }
            catch
            {
                // Any failure, such as having no active presentation, is treated as having no
                // current path.
                this.currentPath = null;
            }
            finally
            {
                if (pptx != null) Marshal.ReleaseComObject(pptx);
            }

            // When the default file exists, only the path label is set and the radio states are
            // left as they were.
            if (File.Exists(this.defaultTemplatePath))
                this.TemplatePath.Text = this.defaultTemplatePath;
            else if (this.currentPath != null)
            {
                this.UseCurrentRadio.Checked = true;
                this.UseDefaultRadio.Enabled = false;
                this.TemplatePath.Text = this.currentPath;
            }
            else
            {
                this.SelectTemplateRadio.Checked = true;
                this.UseDefaultRadio.Enabled = false;
                this.TemplatePath.Text = "";
            }
            // Runs after every branch, so the current-presentation option can be picked only when
            // a path was read, even when the default template took priority.
            this.UseCurrentRadio.Enabled = this.currentPath != null;
        }

        /// <summary>
        /// Converts the four content values from the previous unit to the new one, so the rectangle
        /// keeps its physical size while the numbers change.
        /// </summary>
        private void IndividualUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            LeftEdit.Value = PowerPointHelpers.ConvertUnit(LeftEdit.Value, (string)IndividualUnit.OldEditValue, (string)IndividualUnit.EditValue);
            TopEdit.Value = PowerPointHelpers.ConvertUnit(TopEdit.Value, (string)IndividualUnit.OldEditValue, (string)IndividualUnit.EditValue);
            WidthEdit.Value = PowerPointHelpers.ConvertUnit(WidthEdit.Value, (string)IndividualUnit.OldEditValue, (string)IndividualUnit.EditValue);
            HeightEdit.Value = PowerPointHelpers.ConvertUnit(HeightEdit.Value, (string)IndividualUnit.OldEditValue, (string)IndividualUnit.EditValue);
            // Runs after the four conversions, which rely on OldEditValue still holding the
            // previous unit.
            IndividualUnit.DoValidate();
            // Mirrors the unit onto the agenda combo, which converts the agenda values too; that
            // handler assigns back the index already selected here, so the mirroring stops after
            // one round.
            IndividualAgendaUnit.SelectedIndex = IndividualUnit.SelectedIndex;
        }

        /// <summary>
        /// Agenda counterpart of IndividualUnit_SelectedValueChanged: it converts the four agenda
        /// values from the old unit to the new one, then copies the unit back to the content combo.
        /// </summary>
        private void IndividualAgendaUnit_SelectedValueChanged(object sender, EventArgs e)
        {
            AgendaLeftEdit.Value = PowerPointHelpers.ConvertUnit(AgendaLeftEdit.Value, (string)IndividualAgendaUnit.OldEditValue, (string)IndividualAgendaUnit.EditValue);
            AgendaTopEdit.Value = PowerPointHelpers.ConvertUnit(AgendaTopEdit.Value, (string)IndividualAgendaUnit.OldEditValue, (string)IndividualAgendaUnit.EditValue);
            AgendaWidthEdit.Value = PowerPointHelpers.ConvertUnit(AgendaWidthEdit.Value, (string)IndividualAgendaUnit.OldEditValue, (string)IndividualAgendaUnit.EditValue);
            AgendaHeightEdit.Value = PowerPointHelpers.ConvertUnit(AgendaHeightEdit.Value, (string)IndividualAgendaUnit.OldEditValue, (string)IndividualAgendaUnit.EditValue);
            IndividualAgendaUnit.DoValidate();
            IndividualUnit.SelectedIndex = IndividualAgendaUnit.SelectedIndex;
        }

        /// <summary>
        /// Adds every generic style to StyleEdit and selects the one whose Id equals the parentId
        /// of xStyle; if several match, the last one added wins.
        /// </summary>
        private void PopulateStyles()
        {
            // The null-conditional yields null when no style element is loaded, so no style is
            // matched and the fallback below applies.
            string xId = this.xStyle?.GetAttribute("parentId");
            foreach (Style style in StyleManager.GenericStyles.Values)
            {
                int index = StyleEdit.Properties.Items.Add(style);
                if (style.Id == xId)
                    StyleEdit.SelectedIndex = index;
            }
            // With no match, the first style in the list becomes the default selection.
            if (StyleEdit.SelectedIndex == -1)
                StyleEdit.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the content and agenda layout galleries in parallel: each design becomes one
        /// group captioned with its name in both galleries, and each of its custom layouts becomes
        /// one item per group.
        /// </summary>
        private void PopulateLayouts()
        {
            // Both galleries are reset before new groups are added, so their contents come only
            // from this pass.
            this.LayoutEdit.Properties.Gallery.Destroy();
            this.AgendaLayoutEdit.Properties.Gallery.Destroy();
            Microsoft.Office.Interop.PowerPoint.Designs designs = null;
            try
            {
                designs = this.pptx.Designs;

                foreach (Microsoft.Office.Interop.PowerPoint.Design design in designs)
                {
                    // With restrictLayouts set, only the design with index 1 is used; a skipped
                    // design is released here because the continue bypasses the finally below.
                    if (restrictLayouts && design.Index > 1) { Marshal.ReleaseComObject(design); continue; }
                    // Groups are added before the master is read, so a design whose layouts fail
                    // to load still shows as an empty group.
                    var layoutInGr = new GalleryItemGroup() { Caption = design.Name };
                    this.LayoutEdit.Properties.Gallery.Groups.Add(layoutInGr);
                    var layoutAgendaGr = new GalleryItemGroup() { Caption = design.Name };
                    this.AgendaLayoutEdit.Properties.Gallery.Groups.Add(layoutAgendaGr);

                    Master master = null;
                    CustomLayouts customLayouts = null;
                    try
                    {
                        master = design.SlideMaster;
                        customLayouts = master.CustomLayouts;

                        // CustomLayouts is a 1-based COM collection, so i runs from 1 to Count;
                        // for example, a master with 3 layouts adds 3 items to each of the two
                        // groups.
                        for (int i = 1; i <= customLayouts.Count; i++)
                        {
                            // Declared dynamic so Name can be read late-bound from the COM object.
                            dynamic customLayout = null;
                            try
                            {
                                customLayout = customLayouts[i];
                                // The same DesignLayout instance becomes the Value in both
                                // galleries, so each item identifies the layout by design name and
                                // layout name.
                                var layout = new DesignLayout(design.Name, customLayout.Name);

                                layoutInGr.Items.Add(new GalleryItem() { Value = layout, Description = customLayout.Name });
                                layoutAgendaGr.Items.Add(new GalleryItem() { Value = layout, Description = customLayout.Name });
                            }
                            catch (Exception ex)
                            {
                                // A single unreadable layout is logged and skipped, and the loop
                                // goes on with the next index.
                                UiHelpers.LogError(ex);
                            }
                            finally
                            {
                                if (customLayout != null)
                                    Marshal.ReleaseComObject(customLayout);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure getting the master or its layouts is logged, and the
                        // enumeration moves on to the next design.
                        UiHelpers.LogError(ex);
                    }
                    finally
                    {
                        // COM references are released inner to outer (layouts, master, then
                        // design) on every path through the loop body.
                        if (customLayouts != null)
                            Marshal.ReleaseComObject(customLayouts);
                        if (master != null)
                            Marshal.ReleaseComObject(master);
                        Marshal.ReleaseComObject(design);
                    }
                }
            }
            finally
            {
                // Releases the Designs collection itself once enumeration ends, even when an
                // exception escapes the loop.
                if (designs != null) Marshal.ReleaseComObject(designs);
            }
        }
    }
}
