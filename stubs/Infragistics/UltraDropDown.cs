// Small replacement of the grid library's drop-down list (not the real product): an invisible control that
// holds a DataTable and gives a grid column its list (ValueMember = stored value, DisplayMember = shown text).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A value list for grid columns; it never shows itself, the grid's cells show its items.</summary>
    public class UltraDropDown : Control, ISupportInitialize
    {
        private object dataSource;

        public event InitializeLayoutEventHandler InitializeLayout;

        public event DropDownEventHandler AfterCloseUp;

        public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout();

        public string ValueMember { get; set; }

        public string DisplayMember { get; set; }

        /// <summary>The DataTable of the list; InitializeLayout is raised for each table set.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                DisplayLayout.Bands.Items.Clear();
                if (value is DataTable table)
                {
                    DisplayLayout.Bands.Items.Add(new UltraGridBand(0, table, null));
                    InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(false);
        }

        internal void RaiseAfterCloseUp()
        {
            AfterCloseUp?.Invoke(this, new DropDownEventArgs());
        }

        /// <summary>The list as (stored value, shown text) pairs, read from the table now.</summary>
        internal List<KeyValuePair<object, string>> Items()
        {
            var items = new List<KeyValuePair<object, string>>();
            if (!(dataSource is DataTable table) || table.Columns.Count == 0)
            {
                return items;
            }

            var valueColumn = Column(table, ValueMember) ?? table.Columns[0];
            var textColumn = Column(table, DisplayMember) ?? valueColumn;
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    items.Add(new KeyValuePair<object, string>(row[valueColumn], Convert.ToString(row[textColumn])));
                }
            }

            return items;
        }

        /// <summary>The text shown for a stored value (compared as text), or null when it is not in the list.</summary>
        internal string TextFor(object value)
        {
            var key = Convert.ToString(value);
            foreach (var item in Items())
            {
                if (Convert.ToString(item.Key) == key)
                {
                    return item.Value;
                }
            }

            return null;
        }

        /// <summary>The stored value of a shown text; index is the picked position when known.</summary>
        internal bool TryValue(string text, int index, out object value)
        {
            var items = Items();
            if (index >= 0 && index < items.Count && items[index].Value == text)
            {
                value = items[index].Key;
                return true;
            }

            var found = items.FindIndex(i => i.Value == text);
            found = found >= 0 ? found : items.FindIndex(i => string.Equals(i.Value, text, StringComparison.OrdinalIgnoreCase));
            value = found < 0 ? null : items[found].Key;
            return found >= 0;
        }

        private static DataColumn Column(DataTable table, string name)
        {
            return string.IsNullOrEmpty(name) || !table.Columns.Contains(name) ? null : table.Columns[name];
        }
    }
}
