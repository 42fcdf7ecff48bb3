using telteZo.Core;
using telteZo.Helpers;
using telteZo.Modules.DesignChecker.Findings;
using telteZo.Modules.DesignChecker.FixOptions;
using telteZo.Modules.DesignChecker.Model;
using telteZo.Modules.DesignChecker.Rules;
using telteZo.Resources;
using telteZo.Resources.Modules.DesignChecker;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraWizard;
using Svg;

namespace telteZo.Modules.DesignChecker {
    /// <summary>
    /// Represents the task pane of the PowerPoint add-in.
    /// </summary>
    public partial class CheckTaskPane : UserControl {

        /// <summary>
        /// Shared by all instances of the pane; created once when the type is first used.
        /// </summary>
        private static CustomizableResourceManager resources = new CustomizableResourceManager(typeof(telteZo.Resources.Modules.DesignChecker.CheckTaskPane));

        #region TreeList filters

        /// <summary>
        /// Represents a filter for counting nodes to specific level.
        /// </summary>
        private class TreeListNodeCountByLevelOperation : TreeListOperation {

            #region Members

            /// <summary>
            /// Level to filter.
            /// </summary>
            private int level;

            /// <summary>
            /// Column to filter.
            /// </summary>
            private TreeListColumn column;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the number of visited nodes.
            /// </summary>
            public int Count { get; private set; }

            #endregion

            /// <summary>
            /// Creates a new instance from <see cref="TreeListNodeCountByLevelOperation"/>
            /// class.
            /// </summary>
            /// <param name="column">Column to filter.</param>
            /// <param name="level">Level from count nodes.</param>
            public TreeListNodeCountByLevelOperation(TreeListColumn column, int level) {
                // The column is only read in Execute, so it must belong to the tree list this
                // operation is run against.
                this.column = column;
                // Level is compared inclusively, so zero counts only nodes whose level value is
                // zero or negative.
                this.level = level;
            }

            /// <summary>
            /// Implementation of filter for counting nodes to level.
            /// </summary>
            /// <param name="node">Examined node.</param>
            public override void Execute(TreeListNode node) {
                // The column value is cast to int, so the column must hold boxed int levels; a
                // null or other type throws here. Nodes at the given level and every shallower
                // level are counted, e.g. level 2 counts levels 1 and 2.
                if ((int)node[column] <= this.level)
                    this.Count++;
            }
        }

        #endregion

        /// <summary>
        /// Represents the type of node in rule-finding tree list (CheckTaskPane).
        /// </summary>
        private enum FindingNodeType {

            /// <summary>
            /// Node represents the <see cref="Rules.Rule.Category"/>.
            /// </summary>
            Category = 1,

            /// <summary>
            /// Node represents the <see cref="Rules.Rule"/>.
            /// </summary>
            Rule = 2,

            /// <summary>
            /// Node represents the <see cref="PowerPointSlide"/>.
            /// </summary>
            Slide = 3,

            /// <summary>
            /// Node represents the group of <see cref="Findings.Finding"/>.
            /// </summary>
            FindingGroup = 4,

            /// <summary>
            /// Node represents the <see cref="Findings.Finding"/>.
            /// </summary>
            Finding = 5
        }
    }
}
