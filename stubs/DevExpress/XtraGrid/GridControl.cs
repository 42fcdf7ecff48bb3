// Stands in for DevExpress.XtraGrid.GridControl, built on a WinForms DataGridView that its main view (a GridView) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView, ISupportInitialize
    {
        /// <summary>The handle of the row where new items are typed.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            RowHeadersWidth = 24;
            BackgroundColor = SystemColors.Window;
        }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; value?.Attach(); }
        }

        public BaseView FocusedView => mainView;
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        private ToolTipController toolTipController;

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set { toolTipController = value; value?.SetToolTip(this, null); }
        }

        /// <summary>The rows: a list or a binding list (a plain list is wrapped so rows can be added and removed).</summary>
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                base.DataSource = value is IList && !(value is IBindingList) ? new BindingSource { DataSource = value } : value;
                mainView?.Attach();
            }
        }

        public event KeyEventHandler ProcessGridKey;

        /// <summary>The binding source the rows come through, if the grid made one.</summary>
        internal object BaseBindingSource() => base.DataSource;

        public BaseView GetViewAt(Point p) => ClientRectangle.Contains(p) ? mainView : null;

        public void BeginInit() { }
        public void EndInit() { mainView?.Attach(); }

        public void RefreshDataSource()
        {
            (base.DataSource as BindingSource)?.ResetBindings(false);
            Refresh();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            ProcessGridKey?.Invoke(this, e);
            if (!e.Handled) base.OnKeyDown(e);
        }
    }
}
