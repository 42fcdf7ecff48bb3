/*
 * Provides the helper types nested in the element wizard form. One reads an image file's title and
 * keywords from its embedded metadata. Another models a tree node backed either by an XML element
 * or by a fixed name. The rest are small enums for selection, item kind and search scope, a field
 * bag of window and control settings, and a disposable progress guard. The guard disables the
 * form's enabled top-level controls and shows the progress bar when created, then restores both on
 * dispose, so it is meant to wrap a long operation in a using block.
 */
namespace telteZo.Modules.ElementWizard
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Dynamic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using Alphaleonis.Win32.Filesystem;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using telteZo.Helpers;
    using telteZo.Resources;
    using telteZo.Modules.ElementWizard.TeamElements;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using File = Alphaleonis.Win32.Filesystem.File;
    using Path = Alphaleonis.Win32.Filesystem.Path;
    using MsoTriState = Microsoft.Office.Core.MsoTriState;
    using Resources = telteZo.Resources.Modules.ElementWizard.ElementWizardForm;
    
    public partial class ElementWizardForm :
        XtraForm
    {
        /// <summary>
        /// A single shared resource manager is built once over the aliased ElementWizardForm
        /// resource type and used by every instance.
        /// </summary>
        public static CustomizableResourceManager Resources = new CustomizableResourceManager(typeof(Resources));

        /// <summary>
        /// Reads image metadata once, in the constructor. Both properties stay null when the file
        /// has no usable metadata, is an unsupported format, or fails to read.
        /// </summary>
        private class MetaData
        {

            #region Properties and Methods

            public string Keywords
            {
                get;
                private set;
            }

            public string Title
            {
                get;
                private set;
            }

            #endregion

            #region Construction

            public MetaData(string file)
            {
                try
                {
                    // The file is opened read-only with FileShare.ReadWrite, so it can still be
                    // read while another process holds it open for writing.
                    using (var fileStream =
                        File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Decodes the stream as a bitmap frame. If its metadata is not
                        // BitmapMetadata, neither property is set.
                        var bm = BitmapFrame.Create(fileStream).Metadata as BitmapMetadata;
                        if (bm != null)
                        {
                            if (!string.IsNullOrWhiteSpace(bm.Title))
                            {
                                this.Title = bm.Title.Replace('\u000B', ' ');
                            }
                            if (bm.Keywords != null && bm.Keywords.Count > 0)
                            {
                                // Keywords are joined with "; ", so ["red", "chart"] gives "red;
                                // chart". A null or empty collection leaves Keywords null.
                                this.Keywords = string.Join("; ", bm.Keywords).Replace('\u000B', ' ');
                            }
                        }
                    }
                }
                catch (NotSupportedException e) when (e.InnerException is COMException c &&
                    (c.ErrorCode == -2003292351 || c.ErrorCode == -2003292336)) //File type not supported
                {
                }
                catch (Exception ex)
                {
                    // Other failures are logged here instead of being rethrown. The two COM error
                    // codes in the filter above are swallowed without being logged.
                    UiHelpers.LogError(ex);
                }

            }

            #endregion

        }

        /// <summary>
        /// A node in the wizard tree. It is either XML-backed, with its tags and an optional team
        /// location, or a named item with no XML.
        /// </summary>
        private class ElementWizardTreeItem
        {
            #region Fields

            private string name;

            #endregion

            #region Properties

            public ItemType ItemType
            {
                get;
                private set;
            }

            public bool IsSearchResults
            {
                get { return this.ItemType == ItemType.SearchResults; }
            }

            public bool IsElementWizard
            {
                get { return this.ItemType == ItemType.ElementWizard; }
            }

            public bool IsMyElements
            {
                get { return this.ItemType == ItemType.MyElements; }
            }

            public bool IsTeamElements
            {
                get { return this.ItemType == ItemType.TeamElements; }
            }

            public XmlElement Xml
            {
                get;
                private set;
            }
            
            public TeamElementsLocation TeamElementsLocation
            {
                get;
                private set;
            }

            public string[] Tags
            {
                get;
                private set;
            }

            public string Name
            {
                // A name given to the constructor wins. Otherwise the name comes from the XML
                // "name" attribute for the current culture, and is an empty string when there is
                // no XML.
                get { return this.name ?? (this.Xml == null ? "" : this.Xml.GetAttributeInCurrentCulture("name")); }
                set
                {
                    // The setter writes only to the XML attribute. For an item built with a fixed
                    // name, the getter keeps returning that name after a set.
                    if (this.Xml != null) this.Xml.SetAttributeInCurrentCulture("name", value);
                }
            }

            #endregion

            #region Overrides

            public override string ToString()
            {
                return this.Name;
            }

            #endregion

            #region Construction

            public ElementWizardTreeItem(
                XmlElement xElement,
                ItemType itemType,
                TeamElementsLocation teamElementsLocation = null)
            {
                this.Xml = xElement;
                if (xElement != null)
                {
                    // Tags are split on commas and semicolons without trimming, so "a, b" yields
                    // "a" and " b". Tags stays null when no element is given.
                    this.Tags = xElement.GetAttributeInCurrentCulture("tags").Split(',', ';');
                }
                this.ItemType = itemType;
                this.TeamElementsLocation = teamElementsLocation;
            }

            /// <summary>
            /// Builds an item that has no XML, so Xml, Tags and TeamElementsLocation all stay null.
            /// </summary>
            public ElementWizardTreeItem(string name, ItemType itemType)
            {
                this.name = name;
                this.ItemType = itemType;
            }

            #endregion

        }

        private enum SelectionType
        {
            None,
            Shapes,
            Slide,
            Slides
        }

        private enum Selection
        {
            None,
            Tree,
            Gallery
        }

        private enum ItemType
        {
            None,
            ElementWizard,
            TeamElements,
            MyElements,
            SearchResults
        }

        private enum SearchRange
        {
            Global,
            CurrentFolderRecursive,
            CurrentFolderOnly
        }

        /// <summary>
        /// A plain bag of public fields: window text, size and position, splitter and padding
        /// values, button and panel visibility flags, gallery behaviour, window state, and the
        /// close button's dialog result.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBeInternal")]
        private class ModeConfiguration
        {
            public string FormText;
            public string OkButtonText;
            public string CloseButtonText;
            public Size FormSize;
            public System.Drawing.Point FormPosition;
            public int ScalingTrackBarValue;
            public int SplitPanel1MinSize;
            public int SplitPanelSplitterPosition;
            public int SplitPanel2BottomPadding;
            public bool ControlBoxVisible;
            public bool TagsPanelVisible;
            public bool SearchEditVisible;
            public bool AddSelection_HeadingLabelVisible;
            public bool AddSelection_PanelVisible;
            public bool AddSelectionButtonVisible;
            public bool AddPresentationButtonVisible;
            public bool AddPicturesButtonVisible;
            public bool ExportButtonVisible;
            public bool ImportButtonVisible;
            public bool AddTeamElementsButtonVisible;
            public bool EditTeamElementsButtonVisible;
            public bool RemoveTeamElementsButtonVisible;
            public bool SyncTeamElementsButtonVisible;
            public bool ScalingTrackbarVisible;
            public bool DisclaimerLabelVisible;
            public bool PopulateTreeWithEditableOnly;
            public bool MakeGalleryReadOnly;
            public bool GalleryAllowDragDropSort;
            public FormWindowState WindowState;
            public DialogResult CloseButtonDialogResult;
        }

        /// <summary>
        /// Marks the form busy. Create it before long work and dispose it afterwards to restore the
        /// form.
        /// </summary>
        private class ElementWizardFormProgress : IDisposable
        {
            private List<Control> disabledControls;
            private readonly ElementWizardForm form;
            private readonly WaitCursor waitCursor;

            public ElementWizardFormProgress(ElementWizardForm form)
            {
                this.form = form;
                this.disabledControls = new List<Control>();
                this.waitCursor = new WaitCursor(form);
                // Only the form's direct child controls are visited. Controls that were already
                // disabled are not recorded, so Dispose leaves them disabled.
                foreach (Control control in form.Controls)
                {
                    if (control.Enabled && control != form.ProgressBar)
                    {
                        control.Enabled = false;
                        this.disabledControls.Add(control);
                    }
                }
                // The progress bar is shown and reset to 0 each time a guard is created.
                form.ProgressBar.Visible = true;
                form.ProgressBar.EditValue = 0;
            }

            public void Dispose()
            {
                this.waitCursor.Dispose();
                this.form.ProgressBar.Visible = false;
                // The list is set to null after the first pass, so a repeated Dispose does not
                // re-enable controls again. It still disposes the wait cursor and hides the
                // progress bar.
                if (this.disabledControls != null)
                {
                    foreach (var control in this.disabledControls)
                    {
                        control.Enabled = true;
                    }
                    this.disabledControls = null;
                }
            }
        }
    }
}
