// Small replacement of the grid library's display (not the real product): the DataGridView that shows one band
// and the cell types that route each committed edit through the grid's BeforeCellUpdate.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The DataGridView showing one band of an <see cref="UltraGrid"/>.</summary>
    internal sealed class GridView : DataGridView
    {
        internal GridView(UltraGrid owner)
        {
            Owner = owner;
            Dock = DockStyle.Fill;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            BackgroundColor = System.Drawing.SystemColors.Window;
        }

        internal UltraGrid Owner { get; }

        internal UltraGridBand Band { get; set; }

        /// <summary>A click on a row selector also makes its row the current row, keeping the selected rows.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!ContainsFocus)
            {
                Focus();
            }

            base.OnMouseDown(e);
            var hit = HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.RowHeader && CurrentCell != null && hit.RowIndex != CurrentCell.RowIndex)
            {
                var selected = SelectedRows.Cast<DataGridViewRow>().ToList();
                CurrentCell = this[CurrentCell.ColumnIndex, hit.RowIndex];
                selected.ForEach(r => r.Selected = true);
            }
        }

        /// <summary>Removes the columns, scrolled back to the first one: Mono's DataGridView keeps its first shown
        /// column through Columns.Clear and then paints columns that are gone.</summary>
        internal void ClearColumns()
        {
            if (ColumnCount > 0)
            {
                HorizontalScrollBar.Value = 0;
                OnResize(EventArgs.Empty); // Mono takes the first shown column from the scroll bar here
            }

            Columns.Clear();
        }

        /// <summary>Delete on selected rows deletes them through the grid (events and prompt).</summary>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode && SelectedRows.Count > 0)
            {
                Owner.DeleteRows(this, true, true);
                return true;
            }

            return base.ProcessDataGridViewKey(e);
        }
    }

    internal sealed class TextCell : DataGridViewTextBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            var style = cellStyle;
            var old = GetFormattedValue(Value, RowIndex, ref style, null, null, DataGridViewDataErrorContexts.Formatting);
            return UltraGrid.ParseEdit(this, old, formattedValue, formattedValue, true,
                () => base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
        }
    }

    internal sealed class CheckCell : DataGridViewCheckBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            var style = cellStyle;
            var old = GetFormattedValue(Value, RowIndex, ref style, null, null, DataGridViewDataErrorContexts.Formatting);
            return UltraGrid.ParseEdit(this, old, formattedValue, formattedValue, true,
                () => base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
        }
    }

    /// <summary>A cell of a DropDownList/DropDownValidate column: stores the list's value, shows its text, and
    /// shows a value that is not in the list as it is. A text that is not in the list is refused.</summary>
    internal sealed class ListCell : DataGridViewComboBoxCell
    {
        private UltraDropDown List => (DataGridView as GridView)?.Band?.Columns[OwningColumn.Name].ValueList;

        internal bool Validates => ((GridView)DataGridView).Band.Columns[OwningColumn.Name].Style == ColumnStyle.DropDownValidate;

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return (OwningColumn == null ? null : List?.TextFor(value)) ?? Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            var style = cellStyle;
            var old = GetFormattedValue(Value, RowIndex, ref style, null, null, DataGridViewDataErrorContexts.Formatting);
            var index = DataGridView.EditingControl is ComboBox box ? box.SelectedIndex : -1;
            object value = null;
            var known = List != null && List.TryValue(Convert.ToString(formattedValue), index, out value);
            return UltraGrid.ParseEdit(this, old, formattedValue, value, known, () =>
                value == null || value == DBNull.Value || ValueType == null || ValueType.IsInstanceOfType(value)
                    ? value
                    : Convert.ChangeType(value, ValueType, CultureInfo.CurrentCulture));
        }

        /// <summary>The list is read from the drop-down each time the cell is edited.</summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            Items.Clear();
            if (List != null)
            {
                foreach (var item in List.Items())
                {
                    Items.Add(item.Value);
                }
            }

            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
        }
    }
}
