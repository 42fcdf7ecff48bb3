/*
 * Lets the user pick an import template from a tree of styles and their templates, then exposes
 * the choice through SelectedTemplate after the form hides itself. The constructor fills the tree,
 * applies localized strings and grows the tree and the form to fit the nodes. Focus changes record
 * the focused template in a private field, which the import button copies into SelectedTemplate.
 * Cancel clears SelectedTemplate, and a double-click on a template commits it directly.
 */
using telteZo.Helpers;
using telteZo.Properties;
using telteZo.Resources;
using telteZo.Styles;
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace telteZo.Modules.ImportWizard
{
    public partial class ImportWizardForm : XtraForm
    {
        public ImportWizardForm()
        {
            InitializeComponent();
            Logo.Image = UiHelpers.GetLogo(Handle, false);
            TemplateImages.AddImage((Image)Resources.Styles.StyleManager.CustomizationStyle_Image);
            TemplateImages.AddImage((Image)Resources.Styles.StyleManager.CustomizationTemplate_Image);
            PopulateTree();
            Text = resources.GetString("Form_Text");
            Heading.Text = resources.GetString("Heading_Text");
            TemplateLabel.Text = resources.GetString("TargetStyleLabel_Text");
            CloseButton.Text = resources.GetString("CloseButton_Text");
            OkButton.Text = resources.GetString("OkButton_Text");
            CloseButton.Width = CloseButton.CalcBestSize().Width + 10;
            OkButton.Width = OkButton.CalcBestSize().Width + 10;
            // Each node is budgeted 20 pixels plus 2 for the border: with 5 nodes that is 102, so
            // a 57-pixel tree grows by 45 and the form by the same 45.
            int formHeight = TemplatesTree.AllNodesCount * 20 + 2;
            if (formHeight > TemplatesTree.Height)
            {
                // The cap keeps the form inside the current screen's working area by subtracting
                // the form's non-tree height and a 26-pixel margin.
                int maxHeight = PowerPointHelpers.GetCurrentScreen().WorkingArea.Height - (Height - TemplatesTree.Height) - 26;
                if (formHeight > maxHeight)
                    formHeight = maxHeight;
                int delHeight = formHeight - TemplatesTree.Height;
                TemplatesTree.Height = formHeight;
                Height += delHeight;
            };
        }

        private void PopulateTree()
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode first = null;
            TemplatesTree.BeginUnboundLoad();
            TemplatesTree.ClearNodes();
            StyleManager.Initialize();
            // Only styles that are neither Hidden nor QCW and whose folder holds ImportWizard.xml
            // appear; each becomes a root node tagged with its Style and given state image 0.
            foreach (Style s in StyleManager.Styles.Values.Where(s => !s.Hidden && !s.QCW))
                if (File.Exists(s.Path + @"ImportWizard.xml"))
                {
                    var styleNode = TemplatesTree.AppendNode(new object[] {s.Name}, -1, s);
                    styleNode.StateImageIndex = 0;
                    // Content templates are skipped, as are user templates with a non-blank Id.
                    // Initial focus goes to the first template listed, but any template marked
                    // Default replaces it, so the last Default one wins.
                    foreach (Template t in s.Templates.Where(t => !t.Content && (!t.User || string.IsNullOrWhiteSpace(t.Id))))
                    {
                        var node = TemplatesTree.AppendNode(new object[] {t.Name}, styleNode, t);
                        node.StateImageIndex = 1;
                        if (first == null || t.Default)
                            first = node;
                    }
                    if (styleNode.HasChildren)
                        styleNode.Expanded = true;
                }
            if (first != null)
                TemplatesTree.FocusedNode = first;
            TemplatesTree.EndUnboundLoad();
        }

        /// <summary>
        /// Tracks the focused template; it only becomes the result when the import button copies it
        /// into SelectedTemplate.
        /// </summary>
        private Template selectedTemplate = null;
        public Template SelectedTemplate { get; private set; }

        private void OkButton_Click(object sender, EventArgs e)
        {
            SelectedTemplate = selectedTemplate;
            Hide();
        }

        private void SelectStyleForm_Shown(object sender, EventArgs e)
        {
            // Focusing the first root, a style node, triggers FocusedNodeChanged, which steps
            // focus on to the next visible node, normally that style's first template.
            if (TemplatesTree.Nodes.Count > 0)
                TemplatesTree.SetFocusedNode(TemplatesTree.Nodes[0]);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            SelectedTemplate = null;
            Hide();
        }

        private void TemplatesTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (TemplatesTree.FocusedNode == null) return;
            // Style nodes cannot keep focus: focus moves to the next visible node, which re-enters
            // this handler until a template node is reached or there is no next node.
            if (TemplatesTree.FocusedNode.Tag is Template)
                selectedTemplate = TemplatesTree.FocusedNode.Tag as Template;
            else
                TemplatesTree.FocusedNode = TemplatesTree.FocusedNode.NextVisibleNode;
        }

        private void TemplatesTree_DoubleClick(object sender, EventArgs e)
        {
            // Hit-testing the mouse position makes a double-click on empty space or on a style
            // node do nothing; only a template node commits and hides the form.
            var hitInfo = TemplatesTree.CalcHitInfo(TemplatesTree.PointToClient(Control.MousePosition));
            if (hitInfo.Node == null) return;
            var template = hitInfo.Node.Tag as Template;
            if (template != null)
            {
                SelectedTemplate = template;
                Hide();
            };
        }

        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(Resources.Modules.ImportWizard.ImportWizardForm));
    }
}
