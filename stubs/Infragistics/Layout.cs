// Small replacement of the grid library's layout objects (not the real product): layout, override, bands,
// columns and headers. Each band describes one DataTable; its columns carry the settings the add-in makes and
// pass them on to the DataGridView columns that show the band. Look-only settings are kept and ignored.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The layout of a grid or drop-down: its bands and the settings shared by all bands.</summary>
    public class UltraGridLayout
    {
        public BandsCollection Bands { get; } = new BandsCollection();

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public RowConnectorStyle RowConnectorStyle { get; set; }

        /// <summary>Columns share the grid's width (DataGridView fill mode).</summary>
        public bool AutoFitColumns { get; set; }
    }

    /// <summary>Look and behaviour settings of a layout or band; the grid applies none of them.</summary>
    public class UltraGridOverride
    {
        public HeaderClickAction HeaderClickAction { get; set; }

        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

        public AllowColSizing AllowColSizing { get; set; }

        public AllowColMoving AllowColMoving { get; set; }

        public TipStyle TipStyleScroll { get; set; }

        public TipStyle TipStyleRowConnector { get; set; }

        public DefaultableBoolean ShowCalculatingText { get; set; }

        public DefaultableBoolean RowSelectors { get; set; }

        public Appearance RowAppearance { get; } = new Appearance();

        public Appearance RowAlternateAppearance { get; set; } = new Appearance();

        public Appearance CellAppearance { get; } = new Appearance();

        public Appearance HeaderAppearance { get; } = new Appearance();

        public Appearance EditCellAppearance { get; set; }
    }

    /// <summary>One level of the data: band 0 is the root table, band 1 the child table of its relation.</summary>
    public class UltraGridBand
    {
        internal UltraGridBand(int index, DataTable table, GridView view)
        {
            Index = index;
            Table = table;
            View = view;
            foreach (DataColumn dc in table.Columns)
            {
                Columns.Items.Add(new UltraGridColumn(this, dc));
            }
        }

        internal int Index { get; }

        internal DataTable Table { get; }

        /// <summary>The DataGridView showing this band (null for a drop-down's band).</summary>
        internal GridView View { get; }

        internal bool AutoFit { get; set; }

        public ColumnsCollection Columns { get; } = new ColumnsCollection();

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        /// <summary>Creates the view's columns from the band's shown columns (once bound, on each style or hidden
        /// change). Hidden columns stay out of the view: Mono counts their widths when it scrolls to a cell.</summary>
        internal void BuildColumns()
        {
            if (View == null)
            {
                return;
            }

            View.ClearColumns();
            View.AutoSizeColumnsMode = AutoFit ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            foreach (var column in Columns.Items.Where(c => !c.Hidden))
            {
                View.Columns.Add(column.CreateViewColumn());
            }
        }
    }

    /// <summary>A column of a band, keyed by the DataColumn's name.</summary>
    public class UltraGridColumn
    {
        private readonly DataColumn dataColumn;
        private bool hidden;
        private ColumnStyle style;
        private int width;
        private int minWidth;
        private bool lockedWidth;

        internal UltraGridColumn(UltraGridBand band, DataColumn dataColumn)
        {
            Band = band;
            this.dataColumn = dataColumn;
            Header = new ColumnHeader(this, dataColumn.Caption);
        }

        internal UltraGridBand Band { get; }

        /// <summary>The DataGridView column showing this column, if the band is shown.</summary>
        internal DataGridViewColumn Live => Band.View != null && Band.View.Columns.Contains(Key) ? Band.View.Columns[Key] : null;

        public string Key => dataColumn.ColumnName;

        public int Index => dataColumn.Ordinal;

        public ColumnHeader Header { get; }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; if (Band.View?.Band == Band && Band.View.ColumnCount > 0) Band.BuildColumns(); }
        }

        /// <summary>Button styles become a button column, list styles a drop-down list of the ValueList.</summary>
        public ColumnStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                if (Live != null)
                {
                    Band.BuildColumns();
                }
            }
        }

        /// <summary>The drop-down whose rows are this column's list; read each time the list is needed.</summary>
        public UltraDropDown ValueList { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; if (Live != null) Live.Width = value; }
        }

        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; if (Live != null) Live.MinimumWidth = Math.Max(2, value); }
        }

        public bool LockedWidth
        {
            get { return lockedWidth; }
            set { lockedWidth = value; if (Live != null) Live.Resizable = value ? DataGridViewTriState.False : DataGridViewTriState.True; }
        }

        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }

        public SortIndicator SortIndicator { get; set; }

        public Appearance CellButtonAppearance { get; } = new Appearance();

        /// <summary>The width that shows the column's displayed cells and header.</summary>
        public int CalculateAutoResizeWidth(PerformAutoSizeType type, bool includeHeader)
        {
            var live = Live;
            return live == null ? width : live.GetPreferredWidth(DataGridViewAutoSizeColumnMode.DisplayedCells, true);
        }

        internal bool IsList => style == ColumnStyle.DropDownList || style == ColumnStyle.DropDownValidate;

        internal DataGridViewColumn CreateViewColumn()
        {
            DataGridViewColumn c;
            if (style == ColumnStyle.Button || style == ColumnStyle.EditButton)
            {
                c = new DataGridViewButtonColumn { Text = "...", UseColumnTextForButtonValue = true };
            }
            else if (IsList)
            {
                c = new DataGridViewComboBoxColumn { CellTemplate = new ListCell(), DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox };
            }
            else if (dataColumn.DataType == typeof(bool))
            {
                c = new DataGridViewCheckBoxColumn { CellTemplate = new CheckCell() };
            }
            else
            {
                c = new DataGridViewTextBoxColumn { CellTemplate = new TextCell() };
            }

            c.Name = Key;
            c.DataPropertyName = Key;
            c.HeaderText = Header.Caption;
            c.Visible = !hidden;
            c.ReadOnly = dataColumn.ReadOnly;
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
            c.ValueType = dataColumn.DataType;
            c.MinimumWidth = Math.Max(2, minWidth);
            if (width > 0 || lockedWidth)
            {
                c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                c.Width = width > 0 ? width : c.Width;
                c.Resizable = lockedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
            }
            else if (!Band.AutoFit)
            {
                c.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            }

            return c;
        }
    }

    /// <summary>The header of a column.</summary>
    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private string caption;

        internal ColumnHeader(UltraGridColumn column, string caption)
        {
            this.column = column;
            this.caption = caption;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; if (column.Live != null) column.Live.HeaderText = value; }
        }
    }

    public class BandsCollection
    {
        internal List<UltraGridBand> Items { get; } = new List<UltraGridBand>();

        public UltraGridBand this[int index] => Items[index];
    }

    /// <summary>The columns of a band; an unknown key throws, as the add-in's layout code expects.</summary>
    public class ColumnsCollection
    {
        internal List<UltraGridColumn> Items { get; } = new List<UltraGridColumn>();

        public UltraGridColumn this[int index] => Items[index];

        public UltraGridColumn this[string key]
        {
            get
            {
                var column = Items.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    throw new KeyNotFoundException("No column '" + key + "' in the band.");
                }

                return column;
            }
        }
    }

    /// <summary>Saved layouts of a grid; the replacement keeps none.</summary>
    public class LayoutsCollection
    {
        public void Clear()
        {
        }
    }
}
