// Small replacement of the grid library's rows and cells (not the real product): a row is a DataRow of a
// band, a cell reads and writes that DataRow's field.
using System;
using System.Data;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A data row of a band; Index is its position in the rows the band shows.</summary>
    public class UltraGridRow
    {
        internal UltraGridRow(UltraGridBand band, DataRow dataRow, int index)
        {
            Band = band;
            DataRow = dataRow;
            Index = index;
        }

        internal UltraGridBand Band { get; }

        internal DataRow DataRow { get; }

        public int Index { get; }

        public CellsCollection Cells => new CellsCollection(this);

        /// <summary>Child rows are always shown for the active row, so there is nothing to expand.</summary>
        public void ExpandAll()
        {
        }
    }

    /// <summary>The field of a row in a column.</summary>
    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; }

        public UltraGridColumn Column { get; }

        /// <summary>The DataRow's value (DBNull.Value when empty); setting writes the DataRow.</summary>
        public object Value
        {
            get { return Row.DataRow[Column.Key]; }
            set { Row.DataRow[Column.Key] = value ?? DBNull.Value; }
        }

        /// <summary>Text colour and bold set here are painted on the displayed cell.</summary>
        public Appearance Appearance => Row.Band.View.Owner.AppearanceOf(Row.DataRow, Column.Key);

        internal bool SameAs(UltraGridCell other)
        {
            return other != null && other.Row.DataRow == Row.DataRow && other.Column.Key == Column.Key;
        }
    }

    /// <summary>The rows of band 0 in table order.</summary>
    public class RowsCollection
    {
        private readonly UltraGrid grid;

        internal RowsCollection(UltraGrid grid)
        {
            this.grid = grid;
        }

        public int Count => grid.RowCount(0);

        public UltraGridRow this[int index] => grid.RowAt(0, index);

        /// <summary>Child rows are always shown for the active row, so there is nothing to expand.</summary>
        public void ExpandAll(bool recursive)
        {
        }
    }

    /// <summary>The cells of a row, by column key.</summary>
    public class CellsCollection
    {
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        public UltraGridCell this[string key] => new UltraGridCell(row, row.Band.Columns[key]);
    }
}
