/*
 * Lists the PowerPoint tags of the active presentation, or of the current selection, in a tree and
 * lets the user rename, edit, add and delete them. ScanTags rebuilds the whole tree each time it
 * runs: when the form is shown, when the scope changes, and after every add or delete. It starts
 * with CleanUp, which clears the rows and releases the Tags wrappers stored in tgsList. Each tag
 * row keeps its owning Tags collection in node.Tag. The editor, filter and delete handlers use
 * that Tag to tell tag rows from grouping rows and to write changes back to PowerPoint. Grouping
 * rows are added ahead of their contents and removed again if they end up with no children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Resources;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using PP = Microsoft.Office.Interop.PowerPoint;
using telteZo.Helpers;

namespace telteZo.Modules.Admin
{
    using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
    public partial class TagInspectorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Static, so one resource manager serves every instance; the constructor and ScanTags read
        /// all visible captions and row labels from it by key.
        /// </summary>
        static readonly CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.Admin.TagInspectorForm));

        #region Class level variables

        /// <summary>
        /// Holds every Tags wrapper that a tree row points to through node.Tag, so those wrappers
        /// stay usable for editing and deleting while the rows exist. CleanUp releases each one and
        /// empties the list, and the Contains checks keep one entry per wrapper so none is released
        /// twice.
        /// </summary>
        private List<PP.Tags> tgsList = new List<PP.Tags>();

        #endregion

        #region Constructor, Dispose

        /// <summary>
        /// Builds the designer layout, then replaces the designer captions with resource strings,
        /// attaches the Actions menu and resizes controls to fit their text. The order matters
        /// because widths are measured only after the localized text has been set.
        /// </summary>
        public TagInspectorForm()
        {
            InitializeComponent();
            // Reading Handle here creates the window handle if it does not exist yet, before
            // GetLogo receives it.
            Logo.Image = UiHelpers.GetLogo(Handle);
            // Labels
            this.Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            ExpandAllButton.Text = resources.GetString("ExpandAllButton_Text");
            CollapseAllButton.Text = resources.GetString("CollapseAllButton_Text");
            ActionsButton.Text = resources.GetString("Actions_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            NameLabel.Text = resources.GetString("NameLabel_Text");
            ValueLabel.Text = resources.GetString("ValueLabel_Text");
            AddButton.Text = resources.GetString("AddButton_Text");
            // Tree List columns
            TagName.Caption = resources.GetString("TagName_Caption");
            ObjectType.Caption = resources.GetString("ObjectType_Caption");
            TagValue.Caption = resources.GetString("TagValue_Caption");
            // Drop down menu
            DevExpress.Utils.Menu.DXPopupMenu dxPopupMenu1 = new DevExpress.Utils.Menu.DXPopupMenu();
            // The three menu items all route to Delete with different flags: every tag row, only
            // the selected tag rows, or the selected tag rows together with the shapes that own
            // them.
            DevExpress.Utils.Menu.DXMenuItem dxMenuItem1 = new DevExpress.Utils.Menu.DXMenuItem(resources.GetString("DeleteAllTagsButton_Text"));
            dxPopupMenu1.Items.Add(dxMenuItem1);
            dxMenuItem1.Click += DeleteAllTagsButton_Click;
            DevExpress.Utils.Menu.DXMenuItem dxMenuItem2 = new DevExpress.Utils.Menu.DXMenuItem(resources.GetString("DeleteSelectedTagsButton_Text"));
            dxPopupMenu1.Items.Add(dxMenuItem2);
            dxMenuItem2.Click += DeleteSelectedTagsButton_Click;
            DevExpress.Utils.Menu.DXMenuItem dxMenuItem3 = new DevExpress.Utils.Menu.DXMenuItem(resources.GetString("DeleteSelectedShapesButton_Text"));
            dxPopupMenu1.Items.Add(dxMenuItem3);
            dxMenuItem3.Click += DeleteSelectedShapesButton_Click;
            ActionsButton.DropDownControl = dxPopupMenu1;
            // The button is hidden in the designer and shown only once its drop-down menu is
            // attached.
            ActionsButton.Visible = true;
            // Resize to fit text
            RadioPresentation.Width = RadioPresentation.CalcBestSize().Width;
            RadioSelection.Width = RadioSelection.CalcBestSize().Width;
            // The extra 10 pixels pad each button beyond the width its caption strictly needs.
            ExpandAllButton.Width = ExpandAllButton.CalcBestSize().Width + 10;
            CollapseAllButton.Width = CollapseAllButton.CalcBestSize().Width + 10;
            ActionsButton.Width = ActionsButton.CalcBestSize().Width + 10;
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            AddButton.Width = AddButton.CalcBestSize().Width + 10;
            // Gives the value box whatever room is left in AddPanel after the button. For example,
            // with the panel 580 wide, ValueEdit at left 171 with a right margin of 6, and the
            // button measured at 62, the box becomes 580 - 171 - 6 - 62 = 341 wide.
            ValueEdit.Width = AddPanel.Width - ValueEdit.Left - ValueEdit.Margin.Right - AddButton.Width;
        }

        #endregion Constructor, Dispose

        #region Event handlers

        /// <summary>
        /// Scanning waits until the form is shown, so the first tree reflects whatever presentation
        /// and selection are active when the dialog opens.
        /// </summary>
        private void TagInspectorForm_Shown(object sender, EventArgs e)
        {
            ScanTags();
        }

        /// <summary>
        /// Releases the stored Tags wrappers however the dialog closes: through the Close button,
        /// Escape (CancelButton is CloseButton) or the window frame.
        /// </summary>
        private void TagInspectorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CleanUp();
        }

        #endregion Event handlers

        #region Methods

        /// <summary>
        /// Rebuilds the tree from scratch for the scope chosen by the radio buttons. Every tag row
        /// has the columns name, object type and value, and holds its Tags collection in node.Tag.
        /// Every grouping row has a null Tag and an empty value. Grouping rows are appended before
        /// their contents are known and deleted afterwards if they stayed childless, so only
        /// branches leading to at least one tag remain.
        /// </summary>
        private void ScanTags()
        {
            // Must run first: it drops the rows and releases the wrappers from the previous scan,
            // which would otherwise stay in tgsList alongside the new ones.
            CleanUp();
            // Suspend updates while loading and then show elements when done
            ElementList.BeginUnboundLoad();
            Presentation pptPres = null;
            DocumentWindow dw = null;
            Selection pptSel = null;
            try
            {
                // pptPres, dw and pptSel are declared outside the try so that finally can release
                // whichever of them was obtained before a failure.
                pptPres = PowerPointHelpers.PptApp.ActivePresentation;

                // RadioSelection starts checked in the designer, so the first scan covers the
                // selection until the presentation radio is chosen.
                if (RadioPresentation.Checked)
                {
                    #region (a) Presentation Tags, presentation context only

                    // Presentation Tags
                    Tags presTgs = pptPres.Tags;
                    // The Presentation heading row is added only when at least one presentation
                    // tag exists, so it never needs pruning later.
                    if (presTgs.Count > 0)
                    {
                        TreeListNode presNode = ElementList.AppendNode(
                            new object[] { resources.GetString("Presentation"), resources.GetString("Presentation"), "" },
                            -1,
                            null);
                        if (!tgsList.Contains(presTgs)) tgsList.Add(presTgs);  // Store for cleanup later
                        // Tag collections are 1-based, so the loop runs from 1 to Count inclusive.
                        for (int i = 1; i <= presTgs.Count; i++)
                        {
                            ElementList.AppendNode(
                                new object[] { presTgs.Name(i), resources.GetString("Presentation"), presTgs[presTgs.Name(i)] },
                                presNode,
                                presTgs);
                        }
                    }

                    // Designs
                    Designs designs = pptPres.Designs;
                    // Walks the slide master of every design and its custom layouts, reporting
                    // tags on layout shapes and on items inside grouped layout shapes. Tags on the
                    // design, master or layout objects themselves are not read here.
                    TreeListNode designsNode = ElementList.AppendNode(
                        new object[] { resources.GetString("Designs"), resources.GetString("Designs"), "" },
                        -1,
                        null);
                    foreach (Design design in designs)
                    {
                        TreeListNode designNode = ElementList.AppendNode(
                            new object[] { design.Name, resources.GetString("Design"), "" },
                            designsNode,
                            null);
                        Master master = design.SlideMaster;
                        CustomLayouts customLayouts = master.CustomLayouts;
                        foreach (CustomLayout layout in customLayouts)
                        {
                            TreeListNode layoutNode = ElementList.AppendNode(
                                new object[] { layout.Name, resources.GetString("CustomLayout"), "" },
                                designNode,
                                null);
                            Shapes shapes = layout.Shapes;
                            foreach (Shape shape in shapes)
                            {
                                // Shape Tags
                                Tags shapeTags = shape.Tags;
                                // Every shape's Tags is stored even when it holds no tags, because
                                // CleanUp releases it along with the rest.
                                if (!tgsList.Contains(shapeTags)) tgsList.Add(shapeTags);   // Store for cleanup later
                                TreeListNode shapeNode = ElementList.AppendNode(
                                    new object[] { shape.Name, resources.GetString("Shape"), "" },
                                    layoutNode,
                                    null);
                                // Each tag row gets shapeTags as its Tag, which is what the
                                // editing and delete handlers later use to change the tag in
                                // PowerPoint.
                                for (int i = 1; i <= shapeTags.Count; i++)
                                {
                                    ElementList.AppendNode(
                                        new object[] { shapeTags.Name(i), resources.GetString("Shape"), shapeTags.Value(i) },
                                        shapeNode,
                                        shapeTags);
                                }

                                // Group Items
                                if (shape.Type == MsoShapeType.msoGroup)
                                {
                                    // Group items are listed as children of the group's own shape
                                    // row, so a group with no tags of its own still keeps its row
                                    // when one of its items is tagged.
                                    foreach (Shape gi in PowerPointHelpers.GetGroupItems(shape))
                                    {
                                        // Group Item Tags
                                        Tags gTags = gi.Tags;
                                        if (!tgsList.Contains(gTags)) tgsList.Add(gTags);   // Store for cleanup later
                                        TreeListNode giNode = ElementList.AppendNode(
                                            new object[] { gi.Name, resources.GetString("GroupItem"), "" },
                                            shapeNode,
                                            null);
                                        for (int i = 1; i <= gTags.Count; i++)
                                        {
                                            ElementList.AppendNode(
                                                new object[] { gTags.Name(i), resources.GetString("GroupItem"), gTags.Value(i) },
                                                giNode,
                                                gTags);
                                        }
                                        // Example: an untagged group item leaves giNode empty, so
                                        // it is removed; if every item and the group itself are
                                        // untagged, shapeNode is pruned next as well.
                                        if (giNode.Nodes.Count == 0) ElementList.DeleteNode(giNode);

                                        Marshal.ReleaseComObject(gi);
                                    }
                                }

                                // Pruning runs bottom-up: shape, then layout, design and the
                                // Designs heading, each checked only after its children have been
                                // processed.
                                if (shapeNode.Nodes.Count == 0) ElementList.DeleteNode(shapeNode);

                                Marshal.ReleaseComObject(shape);
                            }
                            if (layoutNode.Nodes.Count == 0) ElementList.DeleteNode(layoutNode);

                            Marshal.ReleaseComObject(shapes);
                            Marshal.ReleaseComObject(layout);
                        }
                        if (designNode.Nodes.Count == 0) ElementList.DeleteNode(designNode);

                        Marshal.ReleaseComObject(customLayouts);
                        Marshal.ReleaseComObject(master);
                    }
                    if (designsNode.Nodes.Count == 0) ElementList.DeleteNode(designsNode);

                    Marshal.ReleaseComObject(designs);

                    // Slides
                    Slides slides = pptPres.Slides;
                    // Unlike the design branch, slides also report tags set on the slide itself,
                    // placed before the slide's shape rows.
                    TreeListNode slidesNode = ElementList.AppendNode(
                        new object[] { resources.GetString("Slides"), resources.GetString("Slides"), "" },
                        -1,
                        null);
                    foreach (Slide slide in slides)
                    {
                        // The slide row's label is the SlideNo resource formatted with the slide's
                        // one-based index.
                        TreeListNode slideNode = ElementList.AppendNode(
                            new object[] { string.Format(resources.GetString("SlideNo"), slide.SlideIndex), resources.GetString("Slide"), "" },
                            slidesNode,
                            null);
                        Tags slideTags = slide.Tags;
                        if (!tgsList.Contains(slideTags)) tgsList.Add(slideTags);   // Store for cleanup later
                        for (int i = 1; i <= slideTags.Count; i++)
                        {
                            // Slide and presentation tag values are read by name through the
                            // indexer, while shape tags use Value(i); both yield the value of the
                            // i-th tag.
                            ElementList.AppendNode(
                                new object[] { slideTags.Name(i), resources.GetString("Slide"), slideTags[slideTags.Name(i)] },
                                slideNode,
                                slideTags);
                        }
                        Shapes shapes = slide.Shapes;
                        foreach (Shape shape in shapes)
                        {
                            // Shape Tags
                            Tags shapeTags = shape.Tags;
                            if (!tgsList.Contains(shapeTags)) tgsList.Add(shapeTags);   // Store for cleanup later
                            TreeListNode shapeNode = ElementList.AppendNode(
                                new object[] { shape.Name, resources.GetString("Shape"), "" },
                                slideNode,
                                null);
                            for (int i = 1; i <= shapeTags.Count; i++)
                            {
                                ElementList.AppendNode(
                                    new object[] { shapeTags.Name(i), resources.GetString("Shape"), shapeTags.Value(i) },
                                    shapeNode,
                                    shapeTags);
                            }

                            // Group Items
                            if (shape.Type == MsoShapeType.msoGroup)
                            {
                                foreach (Shape gi in PowerPointHelpers.GetGroupItems(shape))
                                {
                                    // Group Item Tags
                                    Tags gTags = gi.Tags;
                                    if (!tgsList.Contains(gTags)) tgsList.Add(gTags);   // Store for cleanup later
                                    TreeListNode giNode = ElementList.AppendNode(
                                        new object[] { gi.Name, resources.GetString("GroupItem"), "" },
                                        shapeNode,
                                        null);
                                    for (int i = 1; i <= gTags.Count; i++)
                                    {
                                        ElementList.AppendNode(
                                            new object[] { gTags.Name(i), resources.GetString("GroupItem"), gTags.Value(i) },
                                            giNode,
                                            gTags);
                                    }
                                    if (giNode.Nodes.Count == 0) ElementList.DeleteNode(giNode);

                                    Marshal.ReleaseComObject(gi);
                                }
                            }

                            if (shapeNode.Nodes.Count == 0) ElementList.DeleteNode(shapeNode);

                            Marshal.ReleaseComObject(shape);
                        }
                        // A slide row survives when the slide, any of its shapes or any of their
                        // group items carries a tag.
                        if (slideNode.Nodes.Count == 0) ElementList.DeleteNode(slideNode);

                        Marshal.ReleaseComObject(shapes);
                    }
                    if (slidesNode.Nodes.Count == 0) ElementList.DeleteNode(slidesNode);

                    Marshal.ReleaseComObject(slides);

                    #endregion (a) Presentation Tags and end
                }
                else
                {
                    #region (b) Context level selection: (i) part of slide or (ii) one or more shapes selected

                    // Everything in this branch hangs off a Selection heading, except in master
                    // views, where the design branch is appended at the top level.
                    dw = PowerPointHelpers.PptApp.ActiveWindow;
                    pptSel = dw.Selection;
                    TreeListNode rootNode = ElementList.AppendNode(
                        new object[] { resources.GetString("Selection"), resources.GetString("Selection"), "" },
                        -1,
                        null);

                    // Selection types other than shapes, text and slides add nothing, so rootNode
                    // stays empty and is pruned below.
                    switch (pptSel.Type)
                    {
                        case PpSelectionType.ppSelectionShapes:
                        case PpSelectionType.ppSelectionText:
                            {
                                #region (bi) Shape selection

                                // When the selection is inside a group, ChildShapeRange holds the
                                // selected group members; otherwise ShapeRange holds the selected
                                // top-level shapes. A text selection also lands here, so the shape
                                // containing the text is reported.
                                ShapeRange shapes = pptSel.HasChildShapeRange ? pptSel.ChildShapeRange : pptSel.ShapeRange;
                                foreach (Shape shape in shapes)
                                {
                                    // Shape Tags
                                    Tags shapeTags = shape.Tags;
                                    if (!tgsList.Contains(shapeTags)) tgsList.Add(shapeTags);   // Store for cleanup later
                                    TreeListNode shapeNode = ElementList.AppendNode(
                                        new object[] { shape.Name, resources.GetString("Shape"), "" },
                                        rootNode,
                                        null);
                                    for (int i = 1; i <= shapeTags.Count; i++)
                                    {
                                        ElementList.AppendNode(
                                            new object[] { shapeTags.Name(i), resources.GetString("Shape"), shapeTags.Value(i) },
                                            shapeNode,
                                            shapeTags);
                                    }

                                    // Group Items
                                    if (shape.Type == MsoShapeType.msoGroup)
                                    {
                                        foreach (Shape gi in PowerPointHelpers.GetGroupItems(shape))
                                        {
                                            // Group Item Tags
                                            Tags gTags = gi.Tags;
                                            if (!tgsList.Contains(gTags)) tgsList.Add(gTags);   // Store for cleanup later
                                            TreeListNode giNode = ElementList.AppendNode(
                                                new object[] { gi.Name, resources.GetString("GroupItem"), "" },
                                                shapeNode,
                                                null);
                                            for (int i = 1; i <= gTags.Count; i++)
                                            {
                                                ElementList.AppendNode(
                                                    new object[] { gTags.Name(i), resources.GetString("GroupItem"), gTags.Value(i) },
                                                    giNode,
                                                    gTags);
                                            }
                                            if (giNode.Nodes.Count == 0) ElementList.DeleteNode(giNode);

                                            Marshal.ReleaseComObject(gi);
                                        }
                                    }

                                    if (shapeNode.Nodes.Count == 0) ElementList.DeleteNode(shapeNode);

                                    Marshal.ReleaseComObject(shape);
                                }
                                Marshal.ReleaseComObject(shapes);

                                #endregion (bi) Shape selection
                            }
                            break;
                        case PpSelectionType.ppSelectionSlides:
                            {
                                #region (bii) Slides selection or active pane context in View

                                // A slides-type selection in a master view refers to the master or
                                // layout being edited, so the pane's view type decides where the
                                // shapes are read from.
                                Pane activePane = dw.ActivePane;
                                if (activePane.ViewType == PpViewType.ppViewMasterThumbnails
                                    || activePane.ViewType == PpViewType.ppViewSlideMaster
                                    || activePane.ViewType == PpViewType.ppViewTitleMaster)
                                {
                                    // Master views
                                    Microsoft.Office.Interop.PowerPoint.View view = dw.View;
                                    // In master views View.Slide is either a Master or a
                                    // CustomLayout. Its shapes are placed under a CustomLayout
                                    // node that uses its name.
                                    object viewSlide = view.Slide;
                                    CustomLayout viewLayout = viewSlide as CustomLayout;
                                    // Anything that is not a CustomLayout is cast to Master,
                                    // matching the comment above.
                                    Master master = viewLayout == null ? (Master)viewSlide : null;
                                    Design design = viewLayout != null ? viewLayout.Design : master.Design;
                                    // These rows are top-level rather than under rootNode, which
                                    // leaves the Selection heading empty so that it is pruned at
                                    // the end.
                                    TreeListNode designsNode = ElementList.AppendNode(
                                        new object[] { resources.GetString("Designs"), resources.GetString("Designs"), "" },
                                        -1,
                                        null);
                                    TreeListNode designNode = ElementList.AppendNode(
                                        new object[] { design.Name, resources.GetString("Design"), "" },
                                        designsNode,
                                        null);
                                    TreeListNode layoutNode = ElementList.AppendNode(
                                        new object[] { viewLayout != null ? viewLayout.Name : master.Name, resources.GetString("CustomLayout"), "" },
                                        designNode,
                                        null);
                                    // Shapes come from the layout when one is being edited,
                                    // otherwise from the master.
                                    Shapes shapes = viewLayout != null ? viewLayout.Shapes : master.Shapes;
                                    foreach (Shape shape in shapes)
                                    {
                                        // Shape Tags
                                        Tags shapeTags = shape.Tags;
                                        if (!tgsList.Contains(shapeTags)) tgsList.Add(shapeTags);   // Store for cleanup later
                                        TreeListNode shapeNode = ElementList.AppendNode(
                                            new object[] { shape.Name, resources.GetString("Shape"), "" },
                                            layoutNode,
                                            null);
                                        for (int i = 1; i <= shapeTags.Count; i++)
                                        {
                                            ElementList.AppendNode(
                                                new object[] { shapeTags.Name(i), resources.GetString("Shape"), shapeTags.Value(i) },
                                                shapeNode,
                                                shapeTags);
                                        }

                                        // Group Items
                                        if (shape.Type == MsoShapeType.msoGroup)
                                        {
                                            foreach (Shape gi in PowerPointHelpers.GetGroupItems(shape))
                                            {
                                                // Group Item Tags
                                                Tags gTags = gi.Tags;
                                                if (!tgsList.Contains(gTags)) tgsList.Add(gTags);   // Store for cleanup later
                                                TreeListNode giNode = ElementList.AppendNode(
                                                    new object[] { gi.Name, resources.GetString("GroupItem"), "" },
                                                    shapeNode,
                                                    null);
                                                for (int i = 1; i <= gTags.Count; i++)
                                                {
                                                    ElementList.AppendNode(
                                                        new object[] { gTags.Name(i), resources.GetString("GroupItem"), gTags.Value(i) },
                                                        giNode,
                                                        gTags);
                                                }
                                                if (giNode.Nodes.Count == 0) ElementList.DeleteNode(giNode);

                                                Marshal.ReleaseComObject(gi);
                                            }
                                        }

                                        if (shapeNode.Nodes.Count == 0) ElementList.DeleteNode(shapeNode);

                                        Marshal.ReleaseComObject(shape);
                                    }
                                    if (layoutNode.Nodes.Count == 0) ElementList.DeleteNode(layoutNode);
                                    if (designNode.Nodes.Count == 0) ElementList.DeleteNode(designNode);
                                    if (designsNode.Nodes.Count == 0) ElementList.DeleteNode(designsNode);

                                    Marshal.ReleaseComObject(shapes);
                                    Marshal.ReleaseComObject(design);
                                    // viewSlide, view and design are released here; activePane is
                                    // released after both branches.
                                    Marshal.ReleaseComObject(viewSlide);
                                    Marshal.ReleaseComObject(view);
                                }
                                else
                                {
                                    // Slides selection or slides shown in other views than Master
                                    SlideRange selSlides = pptSel.SlideRange;
                                    // Shows each slide in the selection with the same slide, shape
                                    // and group-item layout as the presentation scan, but beneath
                                    // the Selection heading.
                                    TreeListNode slidesNode = ElementList.AppendNode(
                                        new object[] { resources.GetString("Slides"), resources.GetString("Slides"), "" },
                                        rootNode,
                                        null);
                                    foreach (Slide slide in selSlides)
                                    {
                                        TreeListNode slideNode = ElementList.AppendNode(
                                            new object[] { string.Format(resources.GetString("SlideNo"), slide.SlideIndex), resources.GetString("Slide"), "" },
                                            slidesNode,
                                            null);
                                        Tags slideTags = slide.Tags;
                                        if (!tgsList.Contains(slideTags)) tgsList.Add(slideTags);   // Store for cleanup later
                                        for (int i = 1; i <= slideTags.Count; i++)
                                        {
                                            ElementList.AppendNode(
                                                new object[] { slideTags.Name(i), resources.GetString("Slide"), slideTags[slideTags.Name(i)] },
                                                slideNode,
                                                slideTags);
                                        }
                                        Shapes shapes = slide.Shapes;
                                        foreach (Shape shape in shapes)
                                        {
                                            // Shape Tags
                                            Tags shapeTags = shape.Tags;
                                            if (!tgsList.Contains(shapeTags)) tgsList.Add(shapeTags);   // Store for cleanup later
                                            TreeListNode shapeNode = ElementList.AppendNode(
                                                new object[] { shape.Name, resources.GetString("Shape"), "" },
                                                slideNode,
                                                null);
                                            for (int i = 1; i <= shapeTags.Count; i++)
                                            {
                                                ElementList.AppendNode(
                                                    new object[] { shapeTags.Name(i), resources.GetString("Shape"), shapeTags.Value(i) },
                                                    shapeNode,
                                                    shapeTags);
                                            }

                                            // Group Items
                                            if (shape.Type == MsoShapeType.msoGroup)
                                            {
                                                foreach (Shape gi in PowerPointHelpers.GetGroupItems(shape))
                                                {
                                                    // Group Item Tags
                                                    Tags gTags = gi.Tags;
                                                    if (!tgsList.Contains(gTags)) tgsList.Add(gTags);   // Store for cleanup later
                                                    TreeListNode giNode = ElementList.AppendNode(
                                                        new object[] { gi.Name, resources.GetString("GroupItem"), "" },
                                                        shapeNode,
                                                        null);
                                                    for (int i = 1; i <= gTags.Count; i++)
                                                    {
                                                        ElementList.AppendNode(
                                                            new object[] { gTags.Name(i), resources.GetString("GroupItem"), gTags.Value(i) },
                                                            giNode,
                                                            gTags);
                                                    }
                                                    if (giNode.Nodes.Count == 0) ElementList.DeleteNode(giNode);

                                                    Marshal.ReleaseComObject(gi);
                                                }
                                            }

                                            if (shapeNode.Nodes.Count == 0) ElementList.DeleteNode(shapeNode);

                                            Marshal.ReleaseComObject(shape);
                                        }
                                        if (slideNode.Nodes.Count == 0) ElementList.DeleteNode(slideNode);

                                        Marshal.ReleaseComObject(shapes);
                                    }
                                    if (slidesNode.Nodes.Count == 0) ElementList.DeleteNode(slidesNode);

                                    Marshal.ReleaseComObject(selSlides);
                                }

                                Marshal.ReleaseComObject(activePane);
                                #endregion (bii) Slides selection
                            }
                            break;
                    }
                    // Removes the Selection heading when nothing under it was kept, for example
                    // after a master-view scan or an unhandled selection type.
                    if (rootNode.Nodes.Count == 0) ElementList.DeleteNode(rootNode);

                    #endregion (b) context level selection
                }

                #region Finished

                // A single placeholder row with a null Tag is shown when no tags were found; its
                // null Tag keeps it uneditable and always visible under filtering.
                if (ElementList.Nodes.Count == 0) ElementList.AppendNode(new object[] { resources.GetString("NoTagsFound"), "", "" }, -1, null);

                #endregion Finished
            }
            catch (Exception e)
            {
                // On any failure CleanUp discards the partial tree and one error row replaces it,
                // so the list never shows a half-built scan.
                UiHelpers.LogError(e);
                CleanUp();
                ElementList.AppendNode(new object[] { resources.GetString("ErrorScanningForTags"), "", "" }, -1, null);
            }
            finally
            {
                // Released in reverse order of acquisition. Each is null-checked because the
                // failure may have happened before it was set, and in presentation scope dw and
                // pptSel are never set.
                if (pptSel != null)
                    Marshal.ReleaseComObject(pptSel);

                if (dw != null)
                    Marshal.ReleaseComObject(dw);

                if (pptPres != null)
                    Marshal.ReleaseComObject(pptPres);
            }

            // Expanding happens before EndUnboundLoad, so the tree appears fully expanded when
            // updates resume.
            ElementList.ExpandAll();

            ElementList.EndUnboundLoad();
        }

        /// <summary>
        /// Called before each scan and when the form closes. Clearing the rows first means no row
        /// still refers to a wrapper once that wrapper is released.
        /// </summary>
        private void CleanUp()
        {
            ElementList.ClearNodes();
            foreach (PP.Tags tgs in tgsList)
            {
                Marshal.ReleaseComObject(tgs);
            }
            tgsList.Clear();
        }

        #endregion Methods

        #region Event handlers

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Both radio buttons share this handler, and a scope switch changes the checked state of
        /// both, so one switch can trigger two scans. Each scan starts with CleanUp, so the final
        /// tree is the same.
        /// </summary>
        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            ScanTags();
        }

        /// <summary>
        /// Writes a cell edit back to PowerPoint before the editor commits it. Grouping rows are
        /// already blocked in ShowingEditor, so only tag rows normally reach this point with a Tags
        /// object.
        /// </summary>
        private void ElementList_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Typing in the auto-filter row changes the filter, not a tag, so nothing is written.
            if (ElementList.Nodes.AutoFilterNode.Focused) return;

            string oldValue = ElementList.ActiveEditor.OldEditValue as string;
            string newValue = e.Value as string;
            Tags tgs = ElementList.FocusedNode.Tag as Tags;
            // Non-string values, unchanged text and rows without a Tags collection end the handler
            // without touching PowerPoint.
            if (oldValue == null || newValue == null || oldValue.Equals(newValue) || tgs == null) return;

            var node = ElementList.FocusedNode;
            if (ElementList.FocusedColumn == TagName)
            {
                // Renaming is done as add-then-delete: the old value is read and stored under the
                // new name before the old name is removed. Example: renaming Status to State with
                // the value draft runs Add("State", "draft") and then Delete("Status").
                tgs.Add(newValue, tgs[oldValue]);
                tgs.Delete(oldValue);
                // Updating the row's name cell keeps later edits and deletes on this row pointing
                // at the new tag name.
                node[TagName] = newValue;
            }
            else if (ElementList.FocusedColumn == TagValue)
            {
                // A value edit calls Add with the row's current name, relying on Add to replace
                // the value of an existing tag.
                tgs.Add((string)node[TagName], newValue);
            }
        }

        /// <summary>
        /// Deletes only the tag rows selected in the tree, after a Yes/No prompt whose default
        /// button is No.
        /// </summary>
        private void DeleteSelectedTagsButton_Click(object sender, EventArgs e)
        {
            if (UiHelpers.AskQuestion(resources.GetString("ConfirmDeleteSelectedTags"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Delete(true);
            }
        }

        /// <summary>
        /// Like deleting selected tags, but a selected tag whose collection belongs to a shape also
        /// deletes that shape.
        /// </summary>
        private void DeleteSelectedShapesButton_Click(object sender, EventArgs e)
        {
            if (UiHelpers.AskQuestion(resources.GetString("ConfirmDeleteSelectedShapes"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Delete(true, true);
            }
        }

        /// <summary>
        /// The confirmation text depends on scope, and Delete(false) removes every tag row
        /// currently in the tree, whether or not it is selected.
        /// </summary>
        private void DeleteAllTagsButton_Click(object sender, EventArgs e)
        {
            if (UiHelpers.AskQuestion(RadioPresentation.Checked ? resources.GetString("ConfirmDeleteAllPresentation") : resources.GetString("ConfirmDeleteAllSelection"),
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    FormLocation.NearCursor,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Delete(false);
            }

        }

        /// <summary>
        /// selected limits deletion to highlighted rows; shape additionally deletes the shape that
        /// owns each deleted tag. The walk only deletes in PowerPoint and removes no rows; ScanTags
        /// then rebuilds the tree from the result.
        /// </summary>
        private void Delete(bool selected, bool shape = false)
        {
            for (int i = ElementList.Nodes.Count - 1; i >= 0; i--)
            {
                Delete(ElementList.Nodes[i], selected, shape);
            }
            ScanTags();
        }

        /// <summary>
        /// Visits children before the node itself, last to first. Grouping rows have a null Tag, so
        /// selecting one deletes nothing unless its tag rows are selected too.
        /// </summary>
        private void Delete(TreeListNode node, bool selected, bool shape)
        {
            if (node.HasChildren)
            {
                for (int i = node.Nodes.Count - 1; i >= 0; i--)
                {
                    Delete(node.Nodes[i], selected, shape);
                }
            }
            // True when deletion is not limited to the selection, or when this row is selected.
            if ((selected && node.Selected) || !selected)
            {
                if (node.Tag != null)
                {
                    Tags t = node.Tag as Tags;
                    if (t != null)
                    {
                        // Any COM failure for one row is swallowed so that the remaining rows are
                        // still processed.
                        try
                        {
                            // The tag is removed by the name in the row's TagName cell, which
                            // ValidatingEditor keeps current after a rename.
                            t.Delete((string)node[TagName]);
                            if (shape)
                            {
                                // A shape is deleted only when the collection's Parent is a Shape;
                                // for slide and presentation tags only the tag itself is removed.
                                Shape s = t.Parent as Shape;
                                if (s != null)
                                {
                                    s.Delete();
                                    Marshal.ReleaseComObject(s);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Grouping, placeholder and error rows have a null Tag and cannot be edited; the Object
        /// Type column is also read-only in the designer.
        /// </summary>
        private void ElementList_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (ElementList.FocusedNode.Tag == null) e.Cancel = true;
        }

        /// <summary>
        /// Rows without a Tag are always kept visible and bypass the default filtering, so the
        /// auto-filter row narrows the tag rows while their headings stay in place.
        /// </summary>
        private void ElementList_FilterNode(object sender, DevExpress.XtraTreeList.FilterNodeEventArgs e)
        {
            if (e.Node.Tag == null)
            {
                e.Node.Visible = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only changes expansion; the tree is not rescanned.
        /// </summary>
        private void ExpandAllButton_Click(object sender, EventArgs e)
        {
            ElementList.ExpandAll();
        }

        private void CollapseAllButton_Click(object sender, EventArgs e)
        {
            ElementList.CollapseAll();
        }

        /// <summary>
        /// Adds one tag, built from the trimmed Name and Value boxes, to the presentation or to
        /// each object in the current selection, then rescans so the new tag appears in the tree.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            if (RadioPresentation.Checked)
            {
                #region Presentation

                // The presentation is looked up at click time, so the tag goes to whichever
                // presentation is active now.
                PP.Presentation presentation = PowerPointHelpers.PptApp.ActivePresentation;
                PP.Tags presTags = presentation.Tags;
                presTags.Add(NameEdit.Text.Trim(), ValueEdit.Text.Trim());
                Marshal.ReleaseComObject(presTags);
                Marshal.ReleaseComObject(presentation);

                #endregion Presentation
            }
            else
            {
                #region Selection

                // In selection scope the target follows PowerPoint's current selection, which may
                // differ from what the tree showed at the last scan.
                Selection pptSel = PowerPointHelpers.PptApp.ActiveWindow.Selection;
                switch (pptSel.Type)
                {
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        {
                            #region Shape selection

                            // Same choice as in ScanTags: the selected group members when the
                            // selection is inside a group, otherwise the selected shapes; every
                            // one receives the same tag.
                            ShapeRange shapes = pptSel.HasChildShapeRange ? pptSel.ChildShapeRange : pptSel.ShapeRange;
                            foreach (Shape shape in shapes)
                            {
                                var shapeTags = shape.Tags;
                                shapeTags.Add(NameEdit.Text.Trim(), ValueEdit.Text.Trim());
                                Marshal.ReleaseComObject(shapeTags);
                                Marshal.ReleaseComObject(shape);
                            }
                            Marshal.ReleaseComObject(shapes);

                            #endregion Shape selection
                        }
                        break;
                    case PpSelectionType.ppSelectionSlides:
                        {
                            #region Slides selection

                            SlideRange selSlides = null;
                            try
                            {
                                selSlides = pptSel.SlideRange;
                            }
                            catch { } // SlideRange not available in Master views
                            // In master views no slide receives the tag, but the rescan below
                            // still runs.
                            if (selSlides != null)
                            {
                                foreach (Slide slide in selSlides)
                                {
                                    var slideTags = slide.Tags;
                                    slideTags.Add(NameEdit.Text.Trim(), ValueEdit.Text.Trim());
                                    Marshal.ReleaseComObject(slideTags);
                                    Marshal.ReleaseComObject(slide);
                                }
                            }
                            #endregion Slides selection
                        }
                        break;
                }

                #endregion Selection
            }

            // Rescanning replaces the whole tree, so it comes back fully expanded and the earlier
            // focus and selection are lost.
            ScanTags();
        }

        #endregion Event handlers
    }
}
