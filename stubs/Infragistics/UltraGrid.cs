// Small replacement of the grid library's data grid (not the real product), built on WinForms DataGridView.
// A DataTable is shown in one DataGridView; a DataSet shows its root table (band 0) on top and, below it, the
// child rows of the active band-0 row through the root table's first relation (band 1). DataSource keeps the
// object it was given; rows and cells read and write the DataRows; the grid raises the events the add-in uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A grid over a DataTable, or over a DataSet's root table and its child rows.</summary>
    public class UltraGrid : UserControl, ISupportInitialize
    {
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, Visible = false, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Splitter splitter = new Splitter { Dock = DockStyle.Top, Visible = false };
        private readonly GridView[] views;
        private readonly BindingSource[] sources = new BindingSource[2];
        private object dataSource;
        private GridView activeView;
        private UltraGridCell pendingUpdate;

        // Cell appearances set by the add-in, by DataRow and column key; painted while the rows are shown.
        private readonly Dictionary<Tuple<DataRow, string>, Appearance> looks = new Dictionary<Tuple<DataRow, string>, Appearance>();
        private Font bold;

        // quiet > 0: the grid itself moves or ends the edit, so no BeforeCellDeactivate is raised.
        private int quiet;

        // busy > 0: inside a DataGridView event; cell moves and edit-mode changes asked for then are deferred.
        private int busy;

        public UltraGrid()
        {
            // Band 0 and band 1 each get their own DataGridView, with the child rows in a second
            // view under a splitter, unlike the real grid, which draws child bands nested under
            // their parent rows in one control.
            views = new[] { new GridView(this), new GridView(this) };
            views[1].Visible = false;
            Controls.Add(views[1]);
            Controls.Add(splitter);
            Controls.Add(views[0]);
            Controls.Add(caption);
            Rows = new RowsCollection(this);
            foreach (var view in views)
            {
                Hook(view);
            }
        }

        public event InitializeLayoutEventHandler InitializeLayout;

        public event InitializeRowEventHandler InitializeRow;

        public event BeforeCellUpdateEventHandler BeforeCellUpdate;

        public event CellEventHandler AfterCellUpdate;

        public event CellEventHandler CellChange;

        public event CancelEventHandler BeforeCellDeactivate;

        public event CellEventHandler ClickCellButton;

        public event CellEventHandler AfterCellListCloseUp;

        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;

        public event EventHandler AfterRowsDeleted;

#pragma warning disable CS0067 // rows are added to the bound tables, never through the grid, so this is not raised
        public event RowEventHandler AfterRowInsert;
#pragma warning restore CS0067

        public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout();

        public LayoutsCollection Layouts { get; } = new LayoutsCollection();

        /// <summary>The band-0 rows in table order.</summary>
        public RowsCollection Rows { get; }

        public bool SupportThemes { get; set; }

        /// <summary>The DataSet or DataTable shown; setting it (even to the same object) binds again and raises
        /// InitializeLayout and InitializeRow, except for null, which empties the grid.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { Bind(value); }
        }

        /// <summary>The current cell of the band last used; setting the cell that is already active does nothing.</summary>
        public UltraGridCell ActiveCell
        {
            get
            {
                var view = activeView ?? views[0];
                var current = view.Band == null ? null : view.CurrentCell;
                if (current == null || current.RowIndex < 0 || current.RowIndex >= RowCount(view.Band.Index))
                {
                    return null;
                }

                return new UltraGridCell(RowAt(view.Band.Index, current.RowIndex), view.Band.Columns[view.Columns[current.ColumnIndex].Name]);
            }
            set
            {
                if (value == null || value.SameAs(ActiveCell))
                {
                    return;
                }

                if (busy > 0)
                {
                    Defer(() => ActiveCell = value);
                    return;
                }

                var live = value.Column.Live;
                var row = ViewIndexOf(value.Row);
                if (live != null && live.Visible && row >= 0)
                {
                    MoveTo(value.Row.Band.View, live.Index, row);
                }
            }
        }

        /// <summary>The row of the active cell, else band 0's current row; null when there is none.</summary>
        public UltraGridRow ActiveRow
        {
            get
            {
                var cell = ActiveCell;
                if (cell != null)
                {
                    return cell.Row;
                }

                var position = sources[0]?.Position ?? -1;
                return position >= 0 && position < RowCount(0) ? RowAt(0, position) : null;
            }
            set
            {
                var row = value == null ? -1 : ViewIndexOf(value);
                if (row < 0)
                {
                    return;
                }

                sources[value.Band.Index].Position = row;
                var first = value.Band.View.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                if (busy == 0 && first != null)
                {
                    MoveTo(value.Band.View, first.Index, row);
                }
            }
        }

        public UltraGridRow GetRow(ChildRow child)
        {
            return RowCount(0) > 0 ? RowAt(0, 0) : null;
        }

        /// <summary>EnterEditMode edits the active cell; ExitEditMode commits the edit to the DataRow.</summary>
        public bool PerformAction(UltraGridAction action, bool shift = false, bool control = false)
        {
            if (busy > 0)
            {
                Defer(() => PerformAction(action, shift, control));
                return true;
            }

            var view = activeView ?? views[0];
            if (view.CurrentCell == null)
            {
                return false;
            }

            if (action == UltraGridAction.EnterEditMode)
            {
                if (!view.ContainsFocus)
                {
                    view.Focus();
                }

                return view.IsCurrentCellInEditMode || view.BeginEdit(true);
            }

            return Commit(view);
        }

        /// <summary>Commits a pending edit of either band to the data source.</summary>
        public void UpdateData()
        {
            foreach (var view in views)
            {
                Commit(view);
            }
        }

        public void BeginUpdate()
        {
            // This only suspends the control's layout, so painting goes on; in the real grid,
            // BeginUpdate stops the grid from painting until EndUpdate.
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
        }

        /// <summary>The layout is rebuilt on every binding, so there is nothing to reset.</summary>
        public void ResetDisplayLayout()
        {
        }

        /// <summary>Deletes the selected rows (or the rows of the selected cells) of the band last used.</summary>
        public void DeleteSelectedRows(bool displayPrompt)
        {
            DeleteRows(activeView ?? views[0], displayPrompt, false);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            caption.Text = Text;
            caption.Visible = !string.IsNullOrEmpty(Text);
            base.OnTextChanged(e);
        }

        internal int RowCount(int band)
        {
            return sources[band]?.Count ?? 0;
        }

        internal UltraGridRow RowAt(int band, int index)
        {
            return new UltraGridRow(DisplayLayout.Bands[band], ((DataRowView)sources[band][index]).Row, index);
        }

        internal Appearance AppearanceOf(DataRow row, string key)
        {
            var id = Tuple.Create(row, key);
            if (!looks.TryGetValue(id, out var look))
            {
                look = new Appearance { Changed = a => Invalidate(true) };
                looks[id] = look;
            }

            return look;
        }

        /// <summary>The position of a row in the rows its band shows now, or -1.</summary>
        internal int ViewIndexOf(UltraGridRow row)
        {
            var source = sources[row.Band.Index];
            if (source == null || row.Band.View?.Band != row.Band)
            {
                return -1;
            }

            for (var i = 0; i < source.Count && i < row.Band.View.RowCount; i++)
            {
                if (((DataRowView)source[i]).Row == row.DataRow)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>Called by a cell when the DataGridView commits an edit: raises BeforeCellUpdate for a changed
        /// value and returns the old value when the update is cancelled or a list value is unknown.</summary>
        internal static object ParseEdit(DataGridViewCell c, object oldText, object text, object newValue, bool known, Func<object> parse)
        {
            var view = (GridView)c.DataGridView;
            var grid = view.Owner;
            if (view.Band == null || c.RowIndex < 0 || c.RowIndex >= grid.RowCount(view.Band.Index))
            {
                return parse();
            }

            grid.busy++;
            try
            {
                grid.pendingUpdate = null;
                var cell = new UltraGridCell(grid.RowAt(view.Band.Index, c.RowIndex), view.Band.Columns[c.OwningColumn.Name]);
                if (Equals(oldText, text))
                {
                    return cell.Value;
                }

                // A text the column's type can't hold throws here, before BeforeCellUpdate (the view's DataError).
                var parsed = known ? parse() : null;
                var e = new BeforeCellUpdateEventArgs(cell, newValue ?? DBNull.Value);
                if (known)
                {
                    grid.BeforeCellUpdate?.Invoke(grid, e);
                }

                if (!known || e.Cancel)
                {
                    if (view.EditingControl != null)
                    {
                        grid.quiet++;
                        view.EditingControl.Text = Convert.ToString(oldText);
                        grid.quiet--;
                    }

                    return cell.Value;
                }

                grid.pendingUpdate = cell;
                return parsed;
            }
            finally
            {
                grid.busy--;
            }
        }

        internal void DeleteRows(GridView view, bool prompt, bool fromKey)
        {
            var source = view.Band == null ? null : sources[view.Band.Index];
            var indexes = view.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
            if (indexes.Count == 0)
            {
                indexes = view.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).ToList();
            }

            var rows = indexes.Where(i => source != null && i >= 0 && i < source.Count).Distinct()
                .Select(i => (DataRowView)source[i]).ToList();
            if (rows.Count == 0)
            {
                return;
            }

            var e = new BeforeRowsDeletedEventArgs(prompt);
            BeforeRowsDeleted?.Invoke(this, e);
            if (e.DisplayPromptMsg && !AskDelete(rows.Count))
            {
                return;
            }

            quiet++;
            try
            {
                view.CancelEdit();
                foreach (var row in rows)
                {
                    row.Delete();
                }
            }
            finally
            {
                quiet--;
            }

            if (fromKey)
            {
                Defer(() => AfterRowsDeleted?.Invoke(this, EventArgs.Empty));
            }
            else
            {
                AfterRowsDeleted?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool AskDelete(int count)
        {
            var texts = Resources.Customizer;
            var single = count == 1;
            var text = single
                ? texts.Get("DeleteSingleRowPrompt", "Delete the selected row?")
                : texts.Get("DeleteMultipleRowsPrompt", "Delete the {0} selected rows?");
            var title = single
                ? texts.Get("DeleteSingleRowMessageTitle", "Delete Row")
                : texts.Get("DeleteRowsMessageTitle", "Delete Rows");
            return MessageBox.Show(this, text.Replace("{0}", count.ToString()), title,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void Bind(object value)
        {
            quiet++;
            try
            {
                foreach (var view in views)
                {
                    view.CancelEdit();
                    view.DataSource = null;
                    view.ClearColumns();
                    view.Band = null;
                }
            }
            finally
            {
                quiet--;
            }

            if (sources[0] != null)
            {
                sources[0].ListChanged -= OnRootListChanged;
                sources[1]?.Dispose();
                sources[0].Dispose();
            }

            sources[0] = sources[1] = null;
            if (value != dataSource)
            {
                looks.Clear();
            }

            DisplayLayout.Bands.Items.Clear();
            activeView = null;
            pendingUpdate = null;
            dataSource = value;

            var table = value as DataTable;
            DataRelation relation = null;
            if (value is DataSet set && set.Tables.Count > 0)
            {
                table = set.Tables.Cast<DataTable>().FirstOrDefault(t => t.ParentRelations.Count == 0) ?? set.Tables[0];
                // Only the root table's first child relation becomes band 1, and deeper levels are
                // not shown, whereas the real grid makes a child band of every relation in the
                // DataSet.
                relation = table.ChildRelations.Count > 0 ? table.ChildRelations[0] : null;
            }

            views[0].Dock = relation == null ? DockStyle.Fill : DockStyle.Top;
            views[1].Visible = splitter.Visible = relation != null;
            if (table == null)
            {
                return;
            }

            sources[0] = new BindingSource { DataSource = table };
            AddBand(0, table);
            if (relation != null)
            {
                var detail = sources[1] = new BindingSource { DataSource = sources[0], DataMember = relation.RelationName };

                // Mono's detail view would go on to the new parent's rows at its old position, which may be past them.
                sources[0].CurrentChanged += (s, e) => detail.Position = 0;
                AddBand(1, relation.ChildTable);
                views[0].Height = Math.Max(60, (ClientSize.Height - caption.Height) / 2);
            }

            try
            {
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
            }
            finally
            {
                quiet++;
                try
                {
                    foreach (var band in DisplayLayout.Bands.Items)
                    {
                        band.AutoFit = DisplayLayout.AutoFitColumns;
                        band.BuildColumns();
                        band.View.DataSource = sources[band.Index];
                    }
                }
                finally
                {
                    quiet--;
                }

                sources[0].ListChanged += OnRootListChanged;
            }

            for (var i = 0; i < RowCount(0); i++)
            {
                InitializeRow?.Invoke(this, new InitializeRowEventArgs(RowAt(0, i)));
            }
        }

        private void AddBand(int index, DataTable table)
        {
            var band = new UltraGridBand(index, table, views[index]);
            views[index].Band = band;
            DisplayLayout.Bands.Items.Add(band);
        }

        private void OnRootListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded && e.NewIndex >= 0 && e.NewIndex < RowCount(0))
            {
                InitializeRow?.Invoke(this, new InitializeRowEventArgs(RowAt(0, e.NewIndex)));
            }
        }

        private void MoveTo(GridView view, int column, int row)
        {
            quiet++;
            try
            {
                view.CurrentCell = view[column, row];
                activeView = view;
            }
            finally
            {
                quiet--;
            }
        }

        private bool Commit(GridView view)
        {
            if (view.Band == null || busy > 0)
            {
                return true;
            }

            quiet++;
            try
            {
                var ok = !view.IsCurrentCellInEditMode || view.EndEdit();
                if (ok)
                {
                    sources[view.Band.Index]?.EndEdit();
                }

                return ok;
            }
            finally
            {
                quiet--;
            }
        }

        private void Defer(Action action)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private UltraGridCell CellAt(GridView view, int column, int row)
        {
            if (view.Band == null || row < 0 || row >= RowCount(view.Band.Index) || column < 0)
            {
                return null;
            }

            return new UltraGridCell(RowAt(view.Band.Index, row), view.Band.Columns[view.Columns[column].Name]);
        }

        private void Raise(CellEventHandler handler, UltraGridCell cell)
        {
            if (cell == null || handler == null)
            {
                return;
            }

            busy++;
            try
            {
                handler(this, new CellEventArgs(cell));
            }
            finally
            {
                busy--;
            }
        }

        private MouseEventArgs Translate(Control view, MouseEventArgs e)
        {
            var p = PointToClient(view.PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        private void Hook(GridView view)
        {
            EventHandler changed = (s, e) =>
            {
                if (quiet == 0 && view.IsCurrentCellInEditMode && view.CurrentCell != null)
                {
                    Raise(CellChange, CellAt(view, view.CurrentCell.ColumnIndex, view.CurrentCell.RowIndex));
                }
            };
            EventHandler listClosed = (s, e) =>
            {
                var cell = ActiveCell;
                Raise(AfterCellListCloseUp, cell);
                cell?.Column.ValueList?.RaiseAfterCloseUp();
            };

            view.Enter += (s, e) => activeView = view;
            view.Leave += (s, e) => Commit(view);
            view.DataError += (s, e) =>
            {
                // A value the column can't hold: the edit ends with the old value and the error is shown.
                e.ThrowException = false;
                if ((e.Context & DataGridViewDataErrorContexts.Commit) != 0 && view.CancelEdit())
                {
                    pendingUpdate = null;
                    Defer(() => MessageBox.Show(this, e.Exception.Message, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error));
                }
            };
            view.CellFormatting += (s, e) =>
            {
                var cell = CellAt(view, e.ColumnIndex, e.RowIndex);
                if (cell != null && looks.TryGetValue(Tuple.Create(cell.Row.DataRow, cell.Column.Key), out var look))
                {
                    e.CellStyle.ForeColor = look.ForeColor.IsEmpty ? e.CellStyle.ForeColor : look.ForeColor;
                    e.CellStyle.Font = look.FontData.Bold == DefaultableBoolean.True ? bold ?? (bold = new Font(view.Font, FontStyle.Bold)) : e.CellStyle.Font;
                }
            };
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.MouseUp += (s, e) => OnMouseUp(Translate(view, e));
            view.MouseDown += (s, e) => OnMouseDown(Translate(view, e));
            view.CellValueChanged += (s, e) =>
            {
                var cell = pendingUpdate;
                if (cell != null && cell.SameAs(CellAt(view, e.ColumnIndex, e.RowIndex)))
                {
                    pendingUpdate = null;
                    Raise(AfterCellUpdate, cell);
                }
            };
            view.CellValidating += (s, e) =>
            {
                // An edit accepted just now is written first; the deactivation it ends is not offered for cancel.
                var pending = pendingUpdate;
                if (quiet > 0 || BeforeCellDeactivate == null || (pending != null && pending.SameAs(CellAt(view, e.ColumnIndex, e.RowIndex))))
                {
                    return;
                }

                var args = new CancelEventArgs();
                busy++;
                try
                {
                    BeforeCellDeactivate(this, args);
                }
                finally
                {
                    busy--;
                }

                e.Cancel = args.Cancel;
            };
            view.EditingControlShowing += (s, e) =>
            {
                e.Control.TextChanged -= changed;
                if (e.Control is ComboBox box)
                {
                    box.DropDownClosed -= listClosed;
                    box.SelectedIndexChanged -= changed;
                }

                if (e.Control is ComboBox list && view.CurrentCell is ListCell cell)
                {
                    list.DropDownStyle = cell.Validates ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                    if (cell.Validates)
                    {
                        list.Text = Convert.ToString(cell.FormattedValue);
                    }

                    list.DropDownClosed += listClosed;
                    list.SelectedIndexChanged += changed;
                }

                e.Control.TextChanged += changed;
            };
            view.CellContentClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && view.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                {
                    Raise(CellChange, CellAt(view, e.ColumnIndex, e.RowIndex));
                }

                if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(view.Columns[e.ColumnIndex] is DataGridViewButtonColumn))
                {
                    return;
                }

                if (view.CurrentCell == null || view.CurrentCell.RowIndex != e.RowIndex || view.CurrentCell.ColumnIndex != e.ColumnIndex)
                {
                    MoveTo(view, e.ColumnIndex, e.RowIndex);
                }

                // Raised once the click is over: the handlers may rebind the grid.
                activeView = view;
                var clicked = ActiveCell;
                if (clicked != null)
                {
                    Defer(() => ClickCellButton?.Invoke(this, new CellEventArgs(clicked)));
                }
            };
        }
    }
}
