// Small replacement of the grid library's enumerations (not the real product): only the members the add-in names.
namespace Infragistics.Win
{
    /// <summary>A boolean that may also be left at its default.</summary>
    public enum DefaultableBoolean { Default, True, False }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum Alpha { Default, UseAlphaLevel, Transparent }

    public enum TextTrimming { Default, EllipsisCharacter }
}

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The grid actions PerformAction carries out.</summary>
    public enum UltraGridAction { EnterEditMode, ExitEditMode }

    /// <summary>How a column's cells are edited: text, a button, or a list from the column's ValueList.</summary>
    public enum ColumnStyle { Edit, EditButton, Button, DropDownList, DropDownValidate }

    public enum HeaderClickAction { Default, Select }

    public enum RowConnectorStyle { Default, Solid, Dashed }

    public enum SortIndicator { None, Ascending, Descending }

    public enum PerformAutoSizeType { VisibleRows }

    public enum ButtonDisplayStyle { Default, Always, OnCellActivate }

    public enum ColumnAutoSizeMode { Default, None, VisibleRows, AllRowsInBand }

    public enum AllowColSizing { Default, Free }

    public enum AllowColMoving { Default, NotAllowed }

    public enum TipStyle { Default, Show }

    /// <summary>Which row GetRow returns.</summary>
    public enum ChildRow { First }
}
