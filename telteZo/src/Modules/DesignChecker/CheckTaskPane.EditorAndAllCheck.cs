/*
 * Blocks editing of the action cell for findings that are errors, and maps the tri-state all-rules
 * checkbox onto the Active flag of every rule in the current check.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.DragDrop;
using DevExpress.XtraTreeList.Nodes;
using telteZo.Properties;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace telteZo.Modules.DesignChecker
{
    public partial class CheckTaskPane : UserControl
    {
        private void FindingsTree_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (FindingsTree.FocusedColumn == FindingsActionColumn)
            {
                // A node whose finding cell holds no Finding, or a non-error one, opens its editor
                // normally.
                Findings.Finding finding = FindingsTree.FocusedNode[FindingsFindingColumn] as Findings.Finding;
                if (finding != null && finding.Error)
                    e.Cancel = true;
            }
        }

        private void AllCheck_CheckStateChanged(object sender, EventArgs e)
        {
            // While updatingAllCheck is set, state changes made to the checkbox leave every rule's
            // Active flag untouched.
            if (updatingAllCheck)
                return;
            CheckState cs = AllCheck.CheckState;
            // Indeterminate has no case, so a mixed state changes no rule.
            switch (cs)
            {
                case CheckState.Unchecked:
                    foreach (Rules.Rule r in checkInstance.Rules)
                    {
                        // Only rules whose flag differs are assigned.
                        if (r.Active)
                            r.Active = false;
                    }
                    break;

                case CheckState.Checked:
                    foreach (Rules.Rule r in checkInstance.Rules)
                    {
                        if (!r.Active)
                            r.Active = true;
                    }
                    break;
            }
        }
    }
}
