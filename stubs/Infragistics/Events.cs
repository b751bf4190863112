// Small replacement of the grid library's event delegates and argument classes (not the real product).
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);

    /// <summary>Raised after a data source was bound: the bands and columns exist and may be set up.</summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
        internal InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; }
    }

    /// <summary>Raised once for each row the grid shows.</summary>
    public class InitializeRowEventArgs : EventArgs
    {
        internal InitializeRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; }
    }

    public class CellEventArgs : EventArgs
    {
        internal CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; }
    }

    /// <summary>Raised before an edited value is written; Cancel keeps the old value.</summary>
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        internal BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue)
        {
            Cell = cell;
            NewValue = newValue;
        }

        public UltraGridCell Cell { get; }

        public object NewValue { get; }
    }

    /// <summary>Raised before rows are deleted; DisplayPromptMsg decides whether the user is asked.</summary>
    public class BeforeRowsDeletedEventArgs : EventArgs
    {
        internal BeforeRowsDeletedEventArgs(bool displayPromptMsg)
        {
            DisplayPromptMsg = displayPromptMsg;
        }

        public bool DisplayPromptMsg { get; set; }
    }

    public class RowEventArgs : EventArgs
    {
    }

    public class DropDownEventArgs : EventArgs
    {
    }
}
