/*
 * Edits a strategy: each level read from a level scan file is paired in the grid with one
 * operation from an operations file, and the pairs are saved as a strategy file. Three path boxes
 * hold the active strategy, level scan and operations files. After any rebuild of the grid from
 * those files, SaveGridData snapshots row assignments into a Strategy and LoadGridData writes them
 * back by row position. Two flags track unsaved work: isLevelDirty for changes to the level list,
 * which LevelManager writes from the grid, and isDirty for strategy changes. Open, save, new and
 * close commands check these flags first, and the handlers that OnViewLoad attaches are detached
 * again by OnCloseMe.
 */
namespace FENROVAN.UI
{
    #region Using Directives

    using Code;
    using Code.Help;
    using Code.Managers;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    
    using Interaction = Microsoft.VisualBasic.Interaction;

    using Mastercam.App;
    using Mastercam.App.Exceptions;
    using Mastercam.Database;
    using Mastercam.Database.Types;
    using Mastercam.IO;
    using Mastercam.Operations;
    using Mastercam.Support;

    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Properties;

    using ResourceStrings;

    #endregion

    /// <summary>
    /// Machine Strategy Explorer for FENROVAN
    /// </summary>
    public partial class StrategyExplorerView : Form
    {
        #region Private Fields

        /// <summary>
        /// Set when rows are inserted or deleted, a non-level cell changes, a level is added or a
        /// level file is written; cleared only by SaveStrategy and ResetGrid. The close,
        /// new-strategy and remove-all prompts read it, and callers of OnSave test it afterwards to
        /// learn whether the save went through.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Set when the level column is edited, rows are moved or removed, or a scan is merged into
        /// the loaded list; cleared when the level file is written (SaveLevelScanFile,
        /// SaveLevelScanFileSilent), by SaveStrategy and by ResetGrid. While it is set, OK, Save,
        /// Save As and the open buttons first offer to write the level file.
        /// </summary>
        private bool isLevelDirty;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Machine definition from the caller; its settings supply the level filter, the search
        /// mask and the machine used on close, and OnOk writes the chosen strategy path back into
        /// it and commits it.
        /// </summary>
        public Definition Definition { get; private set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// StrategyExplorerView initializes a new instance of the <see cref="StrategyExplorerView"/> class. 
        /// </summary>
        /// <param name="activeStrategy">Current active strategy</param>
        /// <param name="definition">Machine definition</param>
        public StrategyExplorerView(string activeStrategy, Definition definition)
        {
            // Must run first, because LoadActiveStrategy writes into the path boxes and grid that
            // it creates.
            InitializeComponent();

            Definition = definition;
            // Fills the path boxes and the grid from the strategy file before the form is shown;
            // an exception here reaches the caller, since nothing in this constructor catches it.
            LoadActiveStrategy(activeStrategy);

            // Only this constructor attaches BeforeRowsDeleted; the designer attaches
            // OnGridBeforeRowsDeleted to the same grid event as well.
            grdStrategy.BeforeRowsDeleted += BeforeRowsDeleted;
        }

        /// <summary>
        /// StrategyExplorerView initializes a new instance of the <see cref="StrategyExplorerView"/> class. 
        /// </summary>
        /// <param name="definition">Machine definition</param>
        public StrategyExplorerView(Definition definition)
        {
            // Starts with empty path boxes and an unbound grid, so the user opens or builds a
            // strategy from scratch.
            InitializeComponent();
            Definition = definition;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// OnCloseClick handles the close button click event
        /// </summary>
        /// <param name="sender"><see cref="object"/></param>
        /// <param name="e"><see cref="EventArgs"/></param>
        public void OnCloseClick(object sender, EventArgs e)
        {
            // Replaces the current Mastercam file with a new one before the form closes. The
            // designer attaches this method to cmdClose, and OnViewLoad later adds OnCloseMe to
            // the same button, which runs after this one because handlers run in the order they
            // were attached.
            Mastercam.IO.FileManager.New(false);

            Close();
        }

        #endregion Public Methods

        #region Public Event Handlers

        /// <summary>
        /// Returns true when the first column of any row equals levelToFind after both are trimmed
        /// and lower-cased, so "Top " and "top" count as one level. A DBNull cell compares as an
        /// empty string. Any exception, including one from a null levelToFind, is logged and
        /// reported as no match.
        /// </summary>
        private bool LevelNameExists(DataRowCollection rows, string levelToFind)
        {
            try
            {

                for (var i = 0; i < rows.Count; ++i)
                {
                    var theRow = rows[i];

                    if (string.CompareOrdinal(theRow[0].ToString().ToLower().Trim(), levelToFind.ToLower().Trim()) == 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonBehaviour<UtilityService>.Instance.LogMessage(ex);
                return false;
            }
            return false;

        }

        /// <summary>
        /// Display a standard message for failure to edit
        /// </summary>
        private void FailedToEditOperationMessage()
        {
            // Wraps the edit-failed text in a MastercamException and passes it through
            // UtilityService before the dialog shows it.
            DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(new MastercamException(ApplicationStrings.EditOperationFailedMessage)));
        }

        /// <summary>
        /// The customizer is reached through the static Resources.Customizer, so these prompt texts
        /// are set on UltraWinGrid's shared customizer rather than on grdStrategy alone; the
        /// strings come from ApplicationStrings.
        /// </summary>
        private void BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // Customize the message prompt (which will have the row caption substituted in for the * character)...
            Infragistics.Shared.ResourceCustomizer resources = Infragistics.Win.UltraWinGrid.Resources.Customizer;

            resources.SetCustomizedString("DeleteSingleRowPrompt", ApplicationStrings.DeleteSingleRowPrompt);
            resources.SetCustomizedString("DeleteMultipleRowsPrompt", ApplicationStrings.DeleteMultipleRowsPrompt);
        }

        private void AddNewOperationToList()
        {
            // The operations file path becomes Mastercam's current file name and the open database
            // is saved into it, so the operation just committed is in the file that the drop-down
            // list is rebuilt from below.
            string filename = txtOperationsFile.GetFilePathValueEx();

            FileManager.CurrentFileName = filename;

            FileManager.Save();

            // Snapshots each row's level and operation id before the grid is rebuilt; -1 stands
            // for no selected row. Null means the snapshot failed, and the grid is then left as it
            // was.
            var data = SaveGridData(-1);
            if (data == null)
            {
                return;
            }

            // The refill reads the levels back from the level file, so unsaved level edits are
            // written to it first.
            if (isLevelDirty)
            {
                SaveLevelScanFileSilent();
            }

            // Rebuilding gives a table holding level names only, so LoadGridData must follow to
            // put the saved operation ids back into rows 0, 1, 2 and so on.
            FillGridWithLevelsAndOperations(txtLevelScan.GetFilePathValueEx(), txtOperationsFile.GetFilePathValueEx());
            LoadGridData(data);
        }

        /// <summary>
        /// Validates a strategy before it is saved.
        /// Checks for level/operation bindings, missing levels (can occur from renaming a level)
        /// and missing operations.
        /// </summary>
        /// <returns>Returns true if the strategy is valid, false if it is not..</returns>
        private bool ValidateStrategy()
        {
            // Commits any cell still in edit mode to the data table, so a value typed but not yet
            // accepted is checked as well.
            grdStrategy.UpdateData();

            // Stops at the first row whose Level text is empty or whose Operation cell is DBNull.
            // A row from OnAddLevel holds an empty string in Operation rather than DBNull, so it
            // passes once a level name is typed, and SaveGridData stores -1 for it.
            var n = grdStrategy.Rows.Count - 1;
            for (var i = 0; i <= n; ++i)
            {
                // Check for level/operation placeholders
                if (string.IsNullOrEmpty(grdStrategy.Rows[i].Cells[ApplicationStrings.Level].Value.ToString()) ||
                     grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value == DBNull.Value)
                {
                    return false;
                }
            }
            return true;
        }

        private void FillGridWithLevels(string levels)
        {
            try
            {
                // Unbinding first means a null or failed deserialization leaves the grid empty and
                // unbound rather than showing the old rows.
                grdStrategy.DataSource = null;

                var levelNames = LevelManager.Deserialize(levels);

                if (levelNames == null)
                {
                    return;
                }

                // Three string columns, Level, Operation and Edit; OnGridInitializeLayout turns
                // Edit into a button column. Rows added here carry only a Level value.
                var theTable = new DataTable("Strategy");

                theTable.Columns.Add(ApplicationStrings.Level, typeof(string));
                theTable.Columns.Add(ApplicationStrings.Operation, typeof(string));
                theTable.Columns.Add(ApplicationStrings.Edit, typeof(string));

                // FilterLevel "1" drops the level named exactly "0": levels 0, 10 and 20 give two
                // rows, 10 and 20. The comparison is exact, so a name such as " 0" stays.
                var applyFilter = (Definition.MySettings.FilterLevel == "1");

                // Add the levels, without level 0 when the filter is on
                foreach (string item in levelNames)
                {
                    if (applyFilter && item == "0")
                    {
                        continue;
                    }
                    else
                    {
                        theTable.Rows.Add(item);
                    }
                }
                // The operations drop-down is not rebound here, so it keeps the list from the last
                // FillGridWithLevelsAndOperations call.
                grdStrategy.DataSource = theTable;
            }

            catch (Exception xcp)
            {
                // During automated testing the error is not shown; the grid then stays unbound,
                // since binding is the last step in the try block.
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        private void FillGridWithLevelsAndOperations(string levels, string theOps)
        {
            try
            {
                // Unlike FillGridWithLevels, this keeps level 0 whatever FilterLevel says, and it
                // also rebinds cboOperationsList to the given operations file.
                grdStrategy.DataSource = null;
                var levelNames = LevelManager.Deserialize(levels);

                if (levelNames == null) return;

                var table = new DataTable();

                table.Columns.Add(ApplicationStrings.Level, typeof(string));
                table.Columns.Add(ApplicationStrings.Operation, typeof(string));
                table.Columns.Add(ApplicationStrings.Edit, typeof(string));

                foreach (var item in levelNames)
                {
                    table.Rows.Add(item);
                }
                // The drop-down rows come from the operations file; its "OP ID" column is the
                // value a grid cell stores, which is why SaveGridData parses Operation cells as
                // integers.
                cboOperationsList.DataSource = SingletonBehaviour<DataTableManager>.Instance.MakeOperationsTable(theOps);
                cboOperationsList.ValueMember = "OP ID";
                // Each DisplayMember assignment replaces the one before, so OperationComment, the
                // last, is the member left in effect.
                cboOperationsList.DisplayMember = ApplicationStrings.OperationType;
                cboOperationsList.DisplayMember = ApplicationStrings.ToolNumber;
                cboOperationsList.DisplayMember = ApplicationStrings.ToolComment;
                cboOperationsList.DisplayMember = ApplicationStrings.OperationComment;
                cboOperationsList.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.VisibleRows;
                cboOperationsList.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;

                // The first row is made active because the move and remove handlers read
                // ActiveRow.Index.
                grdStrategy.DataSource = table;
                grdStrategy.ActiveRow = grdStrategy.GetRow(ChildRow.First);
            }

            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        /// <summary>
        /// Null when the grid is unbound or bound to something other than a DataTable; SwapRowData
        /// and MoveFirstLast then fail inside their try blocks.
        /// </summary>
        private DataTable GetDataSource()
        {
            return grdStrategy.DataSource as DataTable;
        }

        private void LoadActiveStrategy(string strategy)
        {
            // The three paths stored in the strategy go through SwapTokenPath before display,
            // while SaveGridData(string) stores them through SetTokenPath.
            var data = StrategyManager.Deserialize(strategy);

            
            var strategyPath = SingletonBehaviour<UtilityService>.Instance.SwapTokenPath(data.StrategyFile);
            var levelPath = SingletonBehaviour<UtilityService>.Instance.SwapTokenPath(data.LevelScanFile);
            var operationsPath = SingletonBehaviour<UtilityService>.Instance.SwapTokenPath(data.OperationsFile);
            
            // ResetGrid clears both flags and the level and strategy boxes; all three boxes are
            // then set from the strategy data.
            ResetGrid();
            txtActiveStrategy.SetFilePathTextEx(strategyPath);
            txtLevelScan.SetFilePathTextEx(levelPath);
            txtOperationsFile.SetFilePathTextEx(operationsPath);

            // The grid must hold its level rows before LoadGridData writes operation ids into them
            // by index, so this order cannot change.
            FillGridWithLevelsAndOperations(txtLevelScan.GetFilePathValueEx(), txtOperationsFile.GetFilePathValueEx());
            LoadGridData(data);
            // The grid caption shows the strategy argument exactly as passed.
            grdStrategy.Text = strategy;
        }

        private void LoadGridData(Strategy data)
        {
            try
            {
                // Ids go into rows in order: ids 5, -1 and 7 put 5 in row 0, the
                // select-an-operation text in row 1 and 7 in row 2. More ids than rows raises an
                // index error, which the catch reports after ending the update.
                var operationIds = data.GetOperationsList();
                var i = 0;
                // BeginUpdate holds back repainting while many cells change; the catch calls
                // EndUpdate too, so painting resumes after an error.
                grdStrategy.BeginUpdate();
                foreach (int item in operationIds)
                {
                    // -1 marks a row with no operation. The placeholder text is not a number, so
                    // SaveGridData turns it back into -1 on the next snapshot.
                    if (item == -1)
                    {
                        // Placeholder
                        grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value = ApplicationStrings.SelectAnOperationMessage;
                    }
                    else
                    {
                        grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value = item;
                    }
                    i++;
                }
                grdStrategy.EndUpdate();
            }

            catch (Exception xcp)
            {
                grdStrategy.EndUpdate();
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }
        
        private void ResetGrid()
        {
            // Dropping the data source, the display layout and all stored layouts makes the next
            // binding start from a default layout.
            grdStrategy.DataSource = null;
            grdStrategy.ResetDisplayLayout();
            grdStrategy.Layouts.Clear();

            // txtOperationsFile is left as it is; OnOpenLevelScan still reads and restores it
            // around this call.
            txtLevelScan.SetFilePathTextEx(string.Empty);
            txtActiveStrategy.SetFilePathTextEx(string.Empty);

            grdStrategy.Text = null;
            // Both flags clear, so closing right after a reset asks nothing.
            isDirty = false;
            isLevelDirty = false;
        }

        /// <summary>
        /// Builds a strategy from the grid data.
        /// </summary>
        /// <param name="theSelected">The selected row.</param>
        /// <returns>The strategy, or null on failure.</returns>
        private Strategy SaveGridData(int theSelected)
        {
            // theSelected goes to the Strategy constructor unchanged: AddNewOperationToList passes
            // -1 and OnGridClickCellButton the index of the edited row.
            var data = new Strategy(theSelected);

            try
            {
                var n = grdStrategy.Rows.Count - 1;
                // Rows holds the last row index, not the count: four grid rows give 3, and an
                // empty grid gives -1 with the loop skipped.
                data.Rows = n;
                for (var i = 0; i <= n; i++)
                {
                    // Level text goes in as shown; a DBNull level becomes an empty string through
                    // ToString.
                    data.AddLevel(grdStrategy.Rows[i].Cells[ApplicationStrings.Level].Value.ToString());

                    // Operation cells map to ids: DBNull, empty text and any text that is not an
                    // integer, such as the placeholder message, all become -1, while "12" becomes
                    // 12.
                    if (grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value == DBNull.Value)
                    {
                        data.AddOperation(-1);
                    }
                    else
                    {
                        var opId = grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value.ToString();
                        if (string.IsNullOrEmpty(opId))
                        {
                            data.AddOperation(-1);
                        }
                        else
                        {
                            int value;
                            if (int.TryParse(opId, out value))
                            {
                                data.AddOperation(value);
                            }
                            else
                            {
                                data.AddOperation(-1);
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, the error is shown even during automated testing;
                // null tells callers to skip the rebuild.
                DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
                return null;
            }

            return data;
        }

        private Strategy SaveGridData(string filename)
        {
            // Level and strategy paths are stored through SetTokenPath with their file types, and
            // LoadActiveStrategy reverses this with SwapTokenPath when the file is opened.
            var level = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(txtLevelScan.GetFilePathValueEx(), Globals.FileType.Level);
            var strategy = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(filename, Globals.FileType.Strategy);
            var opFile = txtOperationsFile.GetFilePathValueEx();
            string op;
            // The operations file type follows the running product: Mill, Router, Wire or Lathe.
            // Any other product returns null at once, and SaveStrategy then writes nothing and
            // leaves the flags set.
            switch(Configuration.GetCurrentProduct())
            {
                case ProductType.MILL:
                    op = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(opFile, Globals.FileType.MillOps);
                    break;
                case ProductType.ROUTER:
                    op = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(opFile, Globals.FileType.RouterOps);
                    break;
                case ProductType.WIRE:
                    op = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(opFile, Globals.FileType.WireOps);
                    break;
                case ProductType.LATHE:
                    op = SingletonBehaviour<UtilityService>.Instance.SetTokenPath(opFile, Globals.FileType.LatheOps);
                    break;
                default:
                    return null;
            }

            // An empty tokenized operations path also stops the save with null.
            if (string.IsNullOrEmpty(op))
            {
                return null;
            }

            var data = new Strategy
            {
                StrategyFile = strategy,
                LevelScanFile = level,
                OperationsFile = op
            };

            try
            {
                // Rows are read as in SaveGridData(int): Rows is the last index, and DBNull, empty
                // or non-numeric operation cells become -1.
                var n = grdStrategy.Rows.Count - 1;
                data.Rows = n;
                for (var i = 0; i <= n; i++)
                {
                    data.AddLevel(grdStrategy.Rows[i].Cells[ApplicationStrings.Level].Value.ToString());

                    if (grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value == DBNull.Value)
                    {
                        data.AddOperation(-1);
                    }
                    else
                    {
                        var opId = grdStrategy.Rows[i].Cells[ApplicationStrings.Operation].Value.ToString();
                        if (string.IsNullOrEmpty(opId))
                        {
                            data.AddOperation(-1);
                        }
                        else
                        {
                            int value;
                            if (int.TryParse(opId, out value))
                            {
                                data.AddOperation(value);
                            }
                            else
                            {
                                data.AddOperation(-1);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After reporting, null makes SaveStrategy return without writing, so the file and
                // both dirty flags stay as they were.
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
                }
                return null;
            }

            return data;
        }

        /// <summary>
        /// Save the current Level Scan to file.
        /// </summary>
        private bool SaveLevelScanFile()
        {
            // Yes writes the grid's levels over the current level file, No writes them to a new
            // file named by the user, and Cancel writes nothing. True lets the caller go on with
            // its command; false stops it.
            var retval = MessageBox.Show(this, ApplicationStrings.LevelListModifiedPrompt,
                                         ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNoCancel,
                                         MessageBoxIcon.Question);
            switch (retval)
            {
                case DialogResult.Yes:
                    SingletonBehaviour<LevelManager>.Instance.UpdateLevelScanFile(txtLevelScan.GetFilePathValueEx(), grdStrategy);
                    // Writing the level file counts as a strategy change, so isDirty is raised as
                    // the level flag clears.
                    isDirty = true;
                    isLevelDirty = false;
                    return true;
                case DialogResult.No:
                    // An empty name, as from a cancelled input box, returns false and stops the
                    // caller.
                    var filename = Interaction.InputBox(ApplicationStrings.TypeNameForLevelGroup,
                                                        ApplicationStrings.ApplicationTitle, null, 100, 100);

                    if (string.IsNullOrEmpty(filename))
                    {
                        return false;
                    }

                    // Invalid path characters are removed and .xml is appended, so a name with
                    // nothing to remove, such as Part1, becomes Part1.xml in the shared levels
                    // folder.
                    filename = SingletonBehaviour<UtilityService>.Instance.RemoveInvalidCharactersFromPath(filename);
                    filename += ".xml";
                    var strFileName = Path.Combine(MastercamSettings.SharedLevelsFolder, filename);

                    // An existing file of that name is replaced only after the user confirms.
                    if (File.Exists(strFileName))
                    {
                        var dr = MessageBox.Show(this, ApplicationStrings.LevelScanExistsPrompt,
                                                 ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo,
                                                 MessageBoxIcon.Question);

                        if (dr != DialogResult.Yes)
                        {
                            return false;
                        }
                    }

                    SingletonBehaviour<LevelManager>.Instance.UpdateLevelScanFile(strFileName, grdStrategy);
                    isDirty = true;
                    isLevelDirty = false;
                    // The level box now points at the new file, so later level saves and grid
                    // rebuilds use it.
                    txtLevelScan.SetFilePathTextEx(strFileName);

                    return true;
                case DialogResult.Cancel:
                    return false;
                default:
                    // Any other dialog result lets the caller continue without writing.
                    return true;
            }
        }

        private void SaveLevelScanFileSilent()
        {
            // Writes the grid's levels to the current level file with no prompt. It is used after
            // row deletion, after an operation edit and before a new operation is added to the
            // list.
            SingletonBehaviour<LevelManager>.Instance.UpdateLevelScanFile(txtLevelScan.GetFilePathValueEx(), grdStrategy);
            isDirty = true;
            isLevelDirty = false;
        }

        private void SaveStrategy(string filename)
        {
            try
            {
                // Null means the paths or grid rows could not be read; the flags and active
                // strategy then stay as they were.
                var data = SaveGridData(filename);

                if (data == null)
                {
                    return;
                }

                // StrategyManager writes the strategy to filename; an exception here skips the
                // flag reset below and is reported by the catch.
                StrategyManager.Serialize(data, filename);

                // Only a finished write clears both flags, which is how OnNewStrategy, OnCloseMe
                // and OnRemoveAllLevels tell whether their OnSave call saved.
                isDirty = false;
                isLevelDirty = false;
                // The saved file becomes the active strategy, so the next Save writes to it
                // without asking for a name.
                txtActiveStrategy.SetFilePathTextEx(filename);
            }
            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        /// <summary>
        /// Builds a new table in which the two rows' Level and Operation values change places and
        /// every other row is copied in order, then binds the grid to it. Rows A, B, C with indexes
        /// 1 and 2 give A, C, B. The Edit column is not copied. Any error, such as an index past
        /// the end, is logged and the method returns false.
        /// </summary>
        private bool SwapRowData(int firstRow, int secondRow)
        {
            var retval = true;

            try
            {
                var theTable = GetDataSource();
                var rows = theTable.Rows;
                var swap = new DataTable();

                swap.Columns.Add(ApplicationStrings.Level, typeof(string));
                swap.Columns.Add(ApplicationStrings.Operation, typeof(string));
                swap.Columns.Add(ApplicationStrings.Edit, typeof(string));
                
                // Get the current rows
                var f = rows[firstRow];
                var s = rows[secondRow];

                var x = 0;
                foreach (DataRow dr in rows)
                {
                    if (x == firstRow)
                    {
                        // Replace first row with second
                        var r = swap.NewRow();
                        r[ApplicationStrings.Level] = s[ApplicationStrings.Level];
                        r[ApplicationStrings.Operation] = s[ApplicationStrings.Operation];
                        swap.Rows.Add(r);
                    }
                    else if (x == secondRow)
                    {
                        // Replace second row with first
                        var r = swap.NewRow();
                        r[ApplicationStrings.Level] = f[ApplicationStrings.Level];
                        r[ApplicationStrings.Operation] = f[ApplicationStrings.Operation];
                        swap.Rows.Add(r);   
                    }
                    else
                    {
                        // Copy other rows over unchanged
                        var r = swap.NewRow();
                        r[ApplicationStrings.Level] = dr[ApplicationStrings.Level];
                        r[ApplicationStrings.Operation] = dr[ApplicationStrings.Operation];
                        swap.Rows.Add(r);   
                    }

                    x++;
                }
                // The grid is unbound and flushed before the new table is bound in place of the
                // old one.
                grdStrategy.DataSource = null;
                grdStrategy.UpdateData();

                grdStrategy.DataSource = swap;

            }
            catch (Exception ex)
            {
                SingletonBehaviour<UtilityService>.Instance.LogMessage(ex);
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Lets pending window messages run so the drop-down finishes closing, then gives focus to
        /// cmdApply; any error is only logged.
        /// </summary>
        private void OnOperationsListAfterCloseUp(object sender, DropDownEventArgs e)
        {
            try
            {
                Application.DoEvents();
                cmdApply.Focus();
            }
            catch (Exception ex)
            {
                SingletonBehaviour<UtilityService>.Instance.LogMessage(ex);
            }
        }

        private void OnOperationsListInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //Specify Columns we don't want to show
            e.Layout.Bands[0].Columns["OP ID"].Hidden = true;

            // The hidden "OP ID" column is still the value member set in
            // FillGridWithLevelsAndOperations; only the descriptive columns show, with long text
            // cut by an ellipsis and widths fitted to all rows.
            e.Layout.Override.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
        }

        private void OnOperationsListLeave(object sender, EventArgs e)
        {
            Application.DoEvents();
        }

        private void OnHelp(object sender, EventArgs e)
        {
            // Opens the same help page as the F1 key in OnViewKeyDown.
            HelpBrowser.Show("Machine\\Strategy_Explorer_ATP.htm");
        }

        private void OnOk(object sender, EventArgs e)
        {
            // When the level list changed and the user cancels or does not finish saving it, OK
            // does nothing and the form stays open.
            if (isLevelDirty && !SaveLevelScanFile())
            {
                return;
            }

            try
            {
                // The strategy is saved only when the active path names a file that exists; a
                // strategy never saved is not written here, and the form then closes, where
                // OnViewClosing shows its unsaved-changes prompt.
                var strategyFile = txtActiveStrategy.GetFilePathValueEx();

                if (!string.IsNullOrEmpty(strategyFile) && File.Exists(strategyFile))
                {
                    SaveStrategy(strategyFile);

                    // SaveStrategy handles its own errors, so these lines run after it in every
                    // case: the definition records the strategy path and is written to the master
                    // definition file.
                    Definition.MySettings.StrategyPath = strategyFile;
                    DefinitionManager.Commit(SingletonBehaviour<MasterDefinitionManager>.Instance.FullPath, Definition);
                }
            }
            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
                // An error skips Close, but the finally block below still starts a new Mastercam
                // file.
                return;
            }
            finally
            {
                FileManager.New(false);
            }

            Close();
        }

        private void OnOpenLevelScan(object sender, EventArgs e)
        {
            if (isLevelDirty && !SaveLevelScanFile())
            {
                return;
            }

            // The shared levels folder is created if missing before the selection dialog opens.
            var foldername = MastercamSettings.SharedLevelsFolder;
            if (!Directory.Exists(foldername))
            {
                Directory.CreateDirectory(foldername);
            }
            var newFile = SingletonBehaviour<ATPManager>.Instance.SelectLevelList(this);

            if (!string.IsNullOrEmpty(newFile) && File.Exists(newFile))
            {
                // The operations path is read before ResetGrid and written back after it; the new
                // grid holds levels only, and the operations drop-down is not rebound.
                var theOps = txtOperationsFile.GetFilePathValueEx();
                ResetGrid();
                txtLevelScan.SetFilePathTextEx(newFile);
                txtOperationsFile.SetFilePathTextEx(theOps);
                FillGridWithLevels(newFile);
            }
        }

        private void OnOpenOperationsFile(object sender, EventArgs e)
        {
            try
            {
                // Operations cannot be picked without a level list, since the grid rows are built
                // from the level file.
                if (txtLevelScan.GetFilePathValueEx().Length == 0)
                {
                    DialogManager.OK(ApplicationStrings.SelectLevelScanMessage, ApplicationStrings.ApplicationTitle);
                    return;
                }

                if (isLevelDirty && !SaveLevelScanFile())
                {
                    return;
                }

                var file = SingletonBehaviour<ATPManager>.Instance.SelectOperationsFile(this);

                // Rebuilding gives new level-only rows, so operations chosen earlier are not
                // carried over to them.
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                {
                    txtOperationsFile.SetFilePathTextEx(file);
                    FillGridWithLevelsAndOperations(txtLevelScan.GetFilePathValueEx(), file);
                }
            }
            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        private void OnOpenStrategy(object sender, EventArgs e)
        {
            // A grid with rows is replaced only after the user agrees; an empty grid is replaced
            // without asking.
            if (grdStrategy.Rows.Count > 0)
            {
                var dr = MessageBox.Show(this, ApplicationStrings.SelectingStrategyClearGridPrompt,
                                         ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question);
                if (dr != DialogResult.Yes)
                {
                    return;
                }
            }

            var foldername = MastercamSettings.SharedStrategiesFolder;
            if (!Directory.Exists(foldername))
            {
                Directory.CreateDirectory(foldername);
            }

            var strategyFile = SingletonBehaviour<ATPManager>.Instance.SelectStrategy(this);

            if (string.IsNullOrEmpty(strategyFile) || !File.Exists(strategyFile))
            {
                return;
            }

            try
            {
                // Any failure while loading, including a file that cannot be deserialized, is
                // shown as an invalid file; the finally block puts the default cursor back.
                Cursor = Cursors.WaitCursor;
                LoadActiveStrategy(strategyFile);
            }
            catch
            {
                DialogManager.Error(ApplicationStrings.InvalidFile, ApplicationStrings.ApplicationTitle);
            }
            finally
            {
                var tempCursor = Cursor;
                if (tempCursor != null && tempCursor != Cursors.Default)
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private void OnViewClosing(object sender, CancelEventArgs e)
        {
            // With nothing unsaved the form closes with no prompt.
            if (!isDirty && !isLevelDirty)
            {
                return;
            }

            var dr = MessageBox.Show(this, ApplicationStrings.CurrentStrategyChangedPrompt,
                                     ApplicationStrings.ApplicationTitle, MessageBoxButtons.OKCancel,
                                     MessageBoxIcon.Question);
            // OK lets the form close and the unsaved changes go unsaved; Cancel keeps it open.
            e.Cancel = (dr == DialogResult.Cancel);

            // The strategy path is copied from the box text on either answer, into the in-memory
            // definition only; nothing here commits it.
            Definition.MySettings.StrategyPath = txtActiveStrategy.Text;
        }

        private void OnViewClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after every close, whichever command led to it, and passes the definition's
            // machine to CreateMachineGroup.
            SingletonBehaviour<UtilityService>.Instance.CreateMachineGroup(Definition.MySettings.MachineDefinition, false);
        }

        private void OnViewKeyDown(object sender, KeyEventArgs e)
        {

            // KeyPreview is on in the designer, so F1 reaches this handler even while a child
            // control has focus.
            if (e.KeyCode != Keys.F1)
            {
                return;
            }
            HelpBrowser.Show("Machine\\Strategy_Explorer_ATP.htm");
        }

        private void OnViewLoad(object sender, EventArgs e)
        {
            // One ToolTip object serves all six buttons of the settings area.
            var tt = new ToolTip();

            tt.SetToolTip(cmdClose, ApplicationStrings.CloseMenuItem);
            tt.SetToolTip(cmdHelp, ApplicationStrings.HelpMenuItem);
            tt.SetToolTip(cmdOK, ApplicationStrings.OK);
            tt.SetToolTip(cmdOpenLevelScan, ApplicationStrings.SelectLevelList);
            tt.SetToolTip(cmdOpenStrategy, ApplicationStrings.SelectStrategyMenuItem);
            tt.SetToolTip(cmdOpenOperationsFile, ApplicationStrings.SelectOperationsFile);

            // Menu items and toolbar buttons share one handler per command, so both routes behave
            // alike; OnCloseMe removes every one of these subscriptions.
            mnuSave.Click += OnSave;
            btnSave.Click += OnSave;
            mnuSaveAs.Click += OnSaveAs;
            btnSaveAs.Click += OnSaveAs;
            mnuExit.Click += OnCloseMe;
            // cmdClose already runs OnCloseClick from the designer; OnCloseMe is added after it.
            cmdClose.Click += OnCloseMe;
            mnuNewStrategy.Click += OnNewStrategy;
            btnNewStrategy.Click += OnNewStrategy;
            mnuAddNewLevel.Click += OnAddLevel;
            btnAddNewLevel.Click += OnAddLevel;
            mnuNewLevelScan.Click += OnNewLevelScan;
            btnNewLevelScan.Click += OnNewLevelScan;
            mnuNewContourOperation.Click += OnNewContourOperation;
            btnNewContourOperation.Click += OnNewContourOperation;
            mnuNewPocketOperation.Click += OnNewPocketOperation;
            btnNewPocketOperation.Click += OnNewPocketOperation;
            mnuNewEngraveOperation.Click += OnNewEngraveOperation;
            btnNewEngraveOperation.Click += OnNewEngraveOperation;
            mnuNewCircleMillOperation.Click += OnNewCircleMillOperation;
            btnNewCircleMillOperation.Click += OnNewCircleMillOperation;
            mnuNewHelixBoreOperation.Click += OnNewHelixBoreOperation;
            btnNewHelixDrillOperation.Click += OnNewHelixBoreOperation;
            mnuNewDrillOperation.Click += OnNewDrillOperation;
            btnNewDrillOperation.Click += OnNewDrillOperation;
            mnuNewBlockDrillOperation.Click += OnNewBlockDrillOperation;
            btnNewBlockDrillOperation.Click += OnNewBlockDrillOperation;
            mnuMoveOperationUp.Click += OnMoveOperationUp;
            mnuMoveOperationDown.Click += OnMoveOperationDown;
            mnuMoveOperationFirst.Click += OnMoveOperationFirst;
            mnuMoveOperationLast.Click += OnMoveOperationLast;
            mnuRemoveLevel.Click += OnRemoveLevel;
            mnuRemoveAllLevels.Click += OnRemoveAllLevels;

            // Key events on the three path boxes are swallowed, so paths change only through the
            // open buttons and SetFilePathTextEx.
            txtActiveStrategy.KeyDown += OnTextBoxKeyDown;
            txtActiveStrategy.KeyPress += OnTextBoxKeyPress;
            txtLevelScan.KeyDown += OnTextBoxKeyDown;
            txtLevelScan.KeyPress += OnTextBoxKeyPress;
            txtOperationsFile.KeyDown += OnTextBoxKeyDown;
            txtOperationsFile.KeyPress += OnTextBoxKeyPress;
            

            #region Localization Stuff

            // Texts from ApplicationStrings replace those applied from the form's resources in
            // InitializeComponent.
            btnNewStrategy.Text = ApplicationStrings.NewStrategy;
            btnSave.Text = ApplicationStrings.Save;
            btnSaveAs.Text = ApplicationStrings.SaveAs;
            
            btnNewOperation.Text = ApplicationStrings.AddNewOperation;
            btnNewBlockDrillOperation.Text = ApplicationStrings.BlockDrill;
            btnNewCircleMillOperation.Text = ApplicationStrings.CircleMill;
            btnNewContourOperation.Text = ApplicationStrings.Contour;
            btnNewDrillOperation.Text = ApplicationStrings.Drill;
            btnNewEngraveOperation.Text = ApplicationStrings.Engrave;
            btnNewHelixDrillOperation.Text = ApplicationStrings.HelixBore;
            btnNewPocketOperation.Text = ApplicationStrings.Pocket;

            btnNewLevelScan.Text = ApplicationStrings.LevelScan;
            btnAddNewLevel.Text = ApplicationStrings.AddANewLevel;

            mnuFileMain.Text = ApplicationStrings.FileMenuItem;
            mnuExit.Text = ApplicationStrings.ExitMenuItem;

            mnuStrategyMain.Text = ApplicationStrings.Strategy;
            mnuNewStrategy.Text = ApplicationStrings.NewStrategy;
            mnuSave.Text = ApplicationStrings.Save;
            mnuSaveAs.Text = ApplicationStrings.SaveAs;

            mnuLevelsMain.Text = ApplicationStrings.LevelScan;
            mnuAddNewLevel.Text = ApplicationStrings.AddANewLevel;
            mnuNewLevelScan.Text = ApplicationStrings.LevelScan;
            
            mnuNewOperation.Text = ApplicationStrings.AddNewOperation;
            mnuNewBlockDrillOperation.Text = ApplicationStrings.BlockDrill;
            mnuNewStrategy.Text = ApplicationStrings.NewStrategy;
            mnuNewCircleMillOperation.Text = ApplicationStrings.CircleMill;
            mnuNewContourOperation.Text = ApplicationStrings.Contour;
            mnuNewDrillOperation.Text = ApplicationStrings.Drill;
            mnuNewEngraveOperation.Text = ApplicationStrings.Engrave;
            mnuNewHelixBoreOperation.Text = ApplicationStrings.HelixBore;
            mnuNewPocketOperation.Text = ApplicationStrings.Pocket;

            mnuMoveOperationDown.Text = ApplicationStrings.MoveDown;
            mnuMoveOperationFirst.Text = ApplicationStrings.MoveFirst;
            mnuMoveOperationLast.Text = ApplicationStrings.MoveLast;
            mnuMoveOperationUp.Text = ApplicationStrings.MoveUp;
            mnuRemoveAllLevels.Text = ApplicationStrings.RemoveAllLevels;
            mnuRemoveLevel.Text = ApplicationStrings.RemoveLevel;

            #endregion Localization Stuff

            this.FixFlatStyleEx();
            

        }

        private void OnGridAfterCellListCloseUp(object sender, CellEventArgs e)
        {
            try
            {
                // Moves focus off the grid once an Operation cell's list closes; any error is
                // ignored.
                cmdApply.Focus();
            }
            catch
            {
                // Do nothing
            }
        }

        private void OnGridAfterCellUpdate(object sender, CellEventArgs e)
        {
            // Leaves edit mode as soon as a cell value is written, so each choice is committed to
            // the table straight away.
            grdStrategy.PerformAction(UltraGridAction.ExitEditMode);
        }

        private void OnGridAfterRowInsert(object sender, RowEventArgs e)
        {
            try
            {
                // A new row changes the strategy; AcceptChanges then marks all table rows as
                // unchanged.
                isDirty = true;
                var ds = (DataTable)grdStrategy.DataSource;
                ds.AcceptChanges();
            }

            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        private void OnGridAfterRowsDeleted(object sender, EventArgs e)
        {
            try
            {
                // The silent save writes the level file at once, which clears isLevelDirty again
                // and raises isDirty: after a delete the level file is current and only the
                // strategy is unsaved.
                isLevelDirty = true;
                isDirty = true;
                var ds = (DataTable)grdStrategy.DataSource;
                ds.AcceptChanges();
                SaveLevelScanFileSilent();
            }

            catch (Exception xcp)
            {
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                }
            }
        }

        private void OnGridBeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // Turns off the grid's own confirmation, so rows are deleted without a prompt.
            e.DisplayPromptMsg = false;
        }

        private void OnGridCellChange(object sender, CellEventArgs e)
        {
            // Column 0 is Level, the first column of every table built here: a level edit marks
            // the level list, any other column marks the strategy.
            if (e.Cell.Column.Index == 0)
            {
                isLevelDirty = true;
                return;
            }

            isDirty = true;
        }

        private void OnGridClickCellButton(object sender, CellEventArgs e)
        {
            try
            {
                // The edited row comes from the active cell. Its Operation value is converted to
                // an id; a DBNull, empty or placeholder cell cannot convert, and the error is only
                // logged before the form shows again.
                var row = grdStrategy.ActiveCell.Row.Index;
               
                var opId = Convert.ToInt32(grdStrategy.Rows[row].Cells[ApplicationStrings.Operation].Value);
                var op = SearchManager.GetOperation(opId);
                // Operation types the validation manager does not support are refused with a
                // warning before the form hides.
                var ok = SingletonBehaviour<ValidationManager>.Instance.IsOperationTypeSupported(op.Type);
                if (!ok)
                {
                    MessageBox.Show(this, ApplicationStrings.UnsupportedOperationForNETHookAPIMessage, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The form hides and pending messages run so Mastercam's editor opens with the
                // form out of view; the finally block shows it again on every path.
                this.Hide();
                Application.DoEvents();

                var res = op.EditOperation();
                // A cancelled edit leaves the operation and the grid unchanged.
                if (!res)
                {
                    return;
                }

                if (op.Commit())
                {
                    // The database is saved into the operations file, assignments are snapshot,
                    // the level file is written and the grid rebuilt and reloaded, so the
                    // drop-down shows the edited operation's new details.
                    var filename = txtOperationsFile.GetFilePathValueEx();
                    FileManager.CurrentFileName = filename;
                    FileManager.Save();

                    var data = SaveGridData(row);
                    if (data == null)
                    {
                        return;
                    }

                    SaveLevelScanFileSilent();
                    FillGridWithLevelsAndOperations(txtLevelScan.GetFilePathValueEx(), txtOperationsFile.GetFilePathValueEx());
                    LoadGridData(data);
                }
                else
                {
                    var msg = ApplicationStrings.EditOperationFailedMessage;
                    // This branch builds the exception directly rather than through UtilityService
                    // and shows it even during automated testing.
                    DialogManager.Exception(new MastercamException(msg));
                }
            }

            catch (Exception xcp)
            {
                SingletonBehaviour<UtilityService>.Instance.LogMessage(xcp);
            }
            finally
            {
                Show();
            }
        }

        private void OnGridInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Level cells take free text, are at least 275 wide and size to all rows in the band.
            e.Layout.Bands[0].Columns[ApplicationStrings.Level].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Edit;
            e.Layout.Bands[0].Columns[ApplicationStrings.Level].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            e.Layout.Bands[0].Columns[ApplicationStrings.Level].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Bands[0].Columns[ApplicationStrings.Level].MinWidth = 275;

            // Operation cells pick from cboOperationsList with the button always shown; a cell
            // stores the drop-down's value member, the hidden id.
            e.Layout.Bands[0].Columns[ApplicationStrings.Operation].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns[ApplicationStrings.Operation].ValueList = cboOperationsList;
            e.Layout.Bands[0].Columns[ApplicationStrings.Operation].CalculateAutoResizeWidth(PerformAutoSizeType.VisibleRows, true);
            e.Layout.Bands[0].Columns[ApplicationStrings.Operation].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns[ApplicationStrings.Operation].MinWidth = 275;

            // Edit is a fixed 40-wide button column showing the edit image; a click raises
            // ClickCellButton, handled by OnGridClickCellButton.
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].CellButtonAppearance.Image = Properties.Resources.EditOperation;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].CellButtonAppearance.ImageHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].CellButtonAppearance.ImageVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].Width = 40;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].LockedWidth = true;
            e.Layout.Bands[0].Columns[ApplicationStrings.Edit].AutoSizeMode = ColumnAutoSizeMode.None;

            e.Layout.Override.HeaderClickAction = HeaderClickAction.Select;
            e.Layout.Override.TipStyleScroll = TipStyle.Show;
            e.Layout.Override.TipStyleRowConnector = TipStyle.Show;

            e.Layout.Override.ShowCalculatingText = DefaultableBoolean.True;

            e.Layout.Override.RowAppearance.BackColorAlpha = Alpha.UseAlphaLevel;

            e.Layout.Override.RowAlternateAppearance = e.Layout.Override.RowAlternateAppearance;

            e.Layout.Override.CellAppearance.BackColorAlpha = Alpha.Transparent;
            // Cell and header appearances use alpha level 192 out of 255 with transparent
            // backgrounds.
            e.Layout.Override.CellAppearance.AlphaLevel = 192;

            e.Layout.Override.HeaderAppearance.AlphaLevel = 192;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Transparent;

            e.Layout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            e.Layout.Override.AllowColSizing = AllowColSizing.Free;

            e.Layout.Override.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;

            // Row selectors let whole rows be selected, and DeleteSelectedRows in OnRemoveLevel
            // acts on that selection.
            this.grdStrategy.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
        }

        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click on a grid with rows can open the menu.
            if (e.Button != MouseButtons.Right || grdStrategy.Rows.Count <= 0)
            {
                return;
            }

            // The menu opens only while focus is already inside the grid, at the mouse position
            // relative to it.
            if (grdStrategy.ContainsFocus)
            {
                contextMenuGrid.Show(grdStrategy, e.X, e.Y);
            }
        }


        /// <summary>
        /// Moves one row to the top or bottom through a new table. destination counts only in
        /// comparison with source: greater means the end, otherwise the top. Rows A, B, C, D with
        /// source 2 and destination 1 give C, A, B, D; source 1 and destination 3 give A, C, D, B.
        /// Only Level and Operation are copied.
        /// </summary>
        private void MoveFirstLast(int source, int destination)
        {
            try
            {
                var theTable = GetDataSource();
                var rows = theTable.Rows;
                var swap = new DataTable();

                swap.Columns.Add(ApplicationStrings.Level, typeof(string));
                swap.Columns.Add(ApplicationStrings.Operation, typeof(string));
                swap.Columns.Add(ApplicationStrings.Edit, typeof(string));
                var x = 0;

                // saveRow is created up front, filled from the source row, and added once, last
                // when moving down and first when moving up.
                var saveRow = swap.NewRow();

                if (destination > source)
                {
                    // Moving down
                    foreach (DataRow dr in rows)
                    {
                        if (x == source)
                        {
                            saveRow[ApplicationStrings.Level] = dr[ApplicationStrings.Level];
                            saveRow[ApplicationStrings.Operation] = dr[ApplicationStrings.Operation];
                        }
                        else
                        {
                            var newRow = swap.NewRow();
                            newRow[ApplicationStrings.Level] = dr[ApplicationStrings.Level];
                            newRow[ApplicationStrings.Operation] = dr[ApplicationStrings.Operation];
                            swap.Rows.Add(newRow);
                        }
                        
                        x++;
                    }
                    swap.Rows.Add(saveRow);
                }
                else
                {
                    // Moving up
                    // Find the row to move.
                    foreach (DataRow dr in rows)
                    {
                        // The first pass only finds the source row; it is added before the second
                        // pass copies the remaining rows in their order.
                        if (x == source)
                        {
                            saveRow[ApplicationStrings.Level] = dr[ApplicationStrings.Level];
                            saveRow[ApplicationStrings.Operation] = dr[ApplicationStrings.Operation];
                            break;
                        }
                        x++;
                    }
                    swap.Rows.Add(saveRow);

                    x = 0;
                    // Then copy the others
                    foreach (DataRow dr in rows)
                    {
                        if (x == source) { }
                        else
                        {
                            var newRow = swap.NewRow();
                            newRow[ApplicationStrings.Level] = dr[ApplicationStrings.Level];
                            newRow[ApplicationStrings.Operation] = dr[ApplicationStrings.Operation];
                            swap.Rows.Add(newRow);
                        }
                        x++;
                    }
                }

                grdStrategy.DataSource = null;
                grdStrategy.DataSource = swap;
                grdStrategy.UpdateData();
            }

            catch (Exception xcp)
            {
                 if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                 {
                     DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                 }
            }
         }
        #endregion
        #region Toolbar handlers

        private void OnSave(object sender, EventArgs e)
        {
            // An empty grid has nothing to save, and isDirty stays as it was.
            if (grdStrategy.Rows.Count == 0)
            {
                return;
            }

            // Validation runs before the level prompt, so an incomplete row stops the save before
            // any file is written.
            if (!ValidateStrategy())
            {
                MessageBox.Show(this, ApplicationStrings.InvalidStrategyPrompt, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK,MessageBoxIcon.Warning);
                return;
            }

            if (isLevelDirty && !SaveLevelScanFile())
            {
                return;
            }

            var strategyFile = txtActiveStrategy.GetFilePathValueEx();
            var folder = MastercamSettings.SharedStrategiesFolder;

            // The shared strategies folder is created if missing, since the dialog opens there.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // With no active strategy yet the user picks a name; a cancelled dialog leaves
            // FileName empty, and the Any check below then skips the save.
            if (strategyFile.Length == 0)
            {
                using (var sfd = new SaveFileDialog())
                {
                    sfd.AddExtension = true;
                    sfd.CheckFileExists = false;
                    sfd.CheckPathExists = true;
                    sfd.DefaultExt = "xml";
                    sfd.Filter = ApplicationStrings.StrategyFileFilterHeader + " (*.xml)|*.xml";
                    sfd.InitialDirectory = folder;
                    sfd.OverwritePrompt = true;
                    sfd.Title = ApplicationStrings.SaveStrategy;
                    sfd.ValidateNames = true;
                    sfd.ShowDialog(this);

                    strategyFile = sfd.FileName;
                }
            }

            // Any on a string is true when it holds at least one character.
            if (strategyFile.Any())
            {
                SaveStrategy(strategyFile);
            }
        }

        private void OnSaveAs(object sender, EventArgs e)
        {
            // Same checks as OnSave, but a name is always asked for, and the chosen file becomes
            // the active strategy.
            if (grdStrategy.Rows.Count == 0)
            {
                return;
            }

            if (!ValidateStrategy())
            {
                MessageBox.Show(this, ApplicationStrings.InvalidStrategyPrompt, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (isLevelDirty && !SaveLevelScanFile())
            {
                return;
            }

            using (var sfd = new SaveFileDialog())
            {
                sfd.AddExtension = true;
                sfd.CheckFileExists = false;
                sfd.CheckPathExists = true;
                sfd.DefaultExt = "xml";
                sfd.Filter = "Mastercam X ATP Strategy (*.xml)|*.xml";
                sfd.InitialDirectory = MastercamSettings.SharedStrategiesFolder;
                sfd.OverwritePrompt = true;
                sfd.Title = ApplicationStrings.SaveAsStrategy;
                sfd.ValidateNames = true;
                sfd.ShowDialog(this);

                var filename = sfd.FileName;

                // A cancelled dialog leaves the name empty and nothing is saved.
                if (!string.IsNullOrEmpty(filename))
                {
                    SaveStrategy(filename);
                }
            }
        }

        /// <summary>
        /// Asks first to clear the grid, then whether to save unsaved strategy changes. Cancel on
        /// the second prompt, or a save that does not happen, keeps everything. ResetGrid does not
        /// clear the operations file path.
        /// </summary>
        private void OnNewStrategy(object sender, EventArgs e)
        {
            var retval = MessageBox.Show(this, ApplicationStrings.ClearCurrentStrategyPrompt,
                                  ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (retval != DialogResult.Yes)
            {
                return;
            }

            // Only strategy changes are offered for saving here; No goes on to clear the grid
            // without saving.
            if (isDirty)
            {
                var retval2 = MessageBox.Show(this, ApplicationStrings.StrategyHasChangedPrompt,
                                              ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNoCancel,
                                              MessageBoxIcon.Question);
                switch (retval2)
                {
                    case DialogResult.Cancel:
                        return;
                    case DialogResult.Yes:
                        // Save asks for a file name when the strategy has none yet.
                        OnSave(sender, e);
                        if (isDirty)
                        {
                            return;
                        }
                        break;
                    default:
                        break;
                }
            }

            ResetGrid();
        }

        private void OnAddLevel(object sender, EventArgs e)
        {
            try
            {
                // A grid not yet bound to a table has nowhere to put a level, so nothing happens.
                var ds = (DataTable) grdStrategy.DataSource;

                if (ds == null)
                {
                    return;
                }

                var row = ds.NewRow();
                row[ApplicationStrings.Operation] = string.Empty;
                row[ApplicationStrings.Level] = string.Empty;
                // An index past the end appends the row. Both cells start as empty strings, so
                // ValidateStrategy refuses the strategy until a level name is typed.
                ds.Rows.InsertAt(row, ds.Rows.Count + 1);
                ds.AcceptChanges();
                // Binding the same table again makes the grid show the added row.
                grdStrategy.DataSource = null;
                grdStrategy.DataSource = ds;
                grdStrategy.UpdateData();
                // Only isDirty is raised; isLevelDirty follows when a level name is typed into the
                // new row.
                isDirty = true;
            }

            catch(Exception ex)
            {
                  if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                  {
                      DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
                  }
            }
        }

        private void OnNewLevelScan(object sender, EventArgs e)
        {
            // Set when the user chooses to add to an existing level file of the same name.
            var doAppend = false;

            var foldername = MastercamSettings.SharedLevelsFolder;
            if(!Directory.Exists(foldername))
                Directory.CreateDirectory(foldername);

            try
            {
                string filename;
                var copyToSingle = false;
                using (var scanView = new LevelScanView())
                {
                    scanView.ShowDialog(this);
                    // An empty name, as after cancelling the scan dialog, ends the command here.
                    filename = scanView.Levelname;
                }

                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                filename = SingletonBehaviour<UtilityService>.Instance.RemoveInvalidCharactersFromPath(filename);

                // A name already ending in .xml is kept, otherwise .xml is added, so Part1 and
                // Part1.xml name the same file.
                if (!filename.EndsWith(".xml"))
                {
                    filename += ".xml";
                }

                var strFileName = Path.Combine(foldername, filename);

                if (File.Exists(strFileName))
                {
                    var dr = MessageBox.Show(this, ApplicationStrings.LevelScanExistsPrompt,
                                             ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNoCancel,
                                             MessageBoxIcon.Question);
                    // Yes appends to the existing file, No goes on with doAppend still false, and
                    // Cancel stops.
                    switch(dr)
                    {
                            case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            doAppend = true;
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }

                // True only when the target file is the one already loaded, compared as exact
                // strings.
                copyToSingle = (txtLevelScan.GetFilePathValueEx() == strFileName);

                using (var fd = new FolderBrowserDialog())
                {
                    var masterDefinition = SingletonBehaviour<MasterDefinitionManager>.Instance.Name;
                    // Without a master definition name the folder dialog never opens and nothing
                    // is scanned.
                    if (string.IsNullOrEmpty(masterDefinition))
                    {
                        return;
                    }

                    var mask = Definition.MySettings.SearchMask;
                    fd.Description = ApplicationStrings.ChooseFolderForFileScanPrompt + " " + mask;
                    fd.ShowNewFolderButton = false;
                    fd.ShowDialog(this);

                    if (!Directory.Exists(fd.SelectedPath))
                    {
                        return;
                    }

                    var folderPath = fd.SelectedPath;
                    // Files are matched by "*" followed by the definition's search mask, in the
                    // chosen folder only, without subfolders.
                    var files = Directory.GetFiles(folderPath, "*" + mask);

                    if (!files.Any())
                    {
                        MessageBox.Show(this, ApplicationStrings.NoMatchingFilesFoundMessage + " " + folderPath, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // Appending to the loaded file merges into the grid instead of writing: each
                    // scanned level not already present, by LevelNameExists's trimmed
                    // case-insensitive match, becomes a new row, and isLevelDirty makes a later
                    // save prompt write the file. newRow itself is never added; it only gives
                    // access to the bound table.
                    if(doAppend && copyToSingle)
                    {
                        var data = new StrategyLevels(folderPath, files, Definition);

                        var scannedLevels = SingletonBehaviour<LevelManager>.Instance.LevelScan(data);
                        var dt = (DataTable)grdStrategy.DataSource;
                        if (dt != null)
                        {
                            var newRow = dt.NewRow();
                            var rows = newRow.Table.Rows;
                            foreach (string level in scannedLevels)
                            {
                                if (!LevelNameExists(rows, level))
                                {
                                    var dr = newRow.Table.NewRow();
                                    dr[ApplicationStrings.Level] = level;
                                    newRow.Table.Rows.Add(dr);
                                    isLevelDirty = true;
                                }
                            }
                        }
                        // The merge returns here, leaving the level file unchanged until a save.
                        return;
                    }
                    
                    // Other cases pass strFileName and doAppend to the scan and fill the grid from
                    // the returned level string.
                    var scanData = new StrategyLevels(folderPath, files, strFileName, Definition);
                    var levelstring = SingletonBehaviour<LevelManager>.Instance.LevelScan(doAppend, scanData);

                    if (!string.IsNullOrEmpty(levelstring))
                    {
                        // ResetGrid clears the level box, so it is set again after the grid is
                        // filled.
                        ResetGrid();
                        FillGridWithLevels(levelstring);
                        txtLevelScan.SetFilePathTextEx(strFileName);
                    }
                    else
                    {
                        // An empty result leaves the grid and level box as they were.
                        MessageBox.Show(this, ApplicationStrings.LevelScanFailedMessage, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception xcp)
            {
                  if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                  {
                      DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
                  }
            }
        }

        private void OnNewContourOperation(object sender, EventArgs e)
        {
            // Each new-operation command does nothing while the current Mastercam database holds
            // no operations.
            if (SearchManager.GetOperations().Any())
            {
                var op = new ContourOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewPocketOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new PocketOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewEngraveOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new EngraveOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewCircleMillOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new CircleMillOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewHelixBoreOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new HelixBoreOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewDrillOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new DrillOperation();
                CreateNewOperation(op);
            }
        }

        private void OnNewBlockDrillOperation(object sender, EventArgs e)
        {
            if (SearchManager.GetOperations().Any())
            {
                var op = new BlockDrillOperation();
                CreateNewOperation(op);
            }
        }

        private void CreateNewOperation(Operation operation)
        {
            // Display the session and tool settings
            var result = operation.EditOperation();
            // A confirmed edit is committed and the list rebuilt; a cancelled edit deletes the new
            // operation again.
            if (result)
            {
                if (operation.Commit())
                {
                    AddNewOperationToList();
                }
                else
                {
                    // A failed commit is reported, except during automated testing, and the
                    // operation is not deleted.
                    if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                    {
                        FailedToEditOperationMessage();
                    }
                }
            }
            else
            {
                operation.Delete();
            }
        }

        /// <summary>
        /// Offers to save strategy changes; Cancel, or a save that does not happen, keeps the form
        /// open. Every handler attached in OnViewLoad is detached once Close goes ahead.
        /// </summary>
        private void OnCloseMe(object sender, EventArgs e)
        {
            // Only strategy changes are asked about here; level-only changes are raised by
            // OnViewClosing when Close runs.
            if (isDirty)
            {
                var dr = MessageBox.Show(this, ApplicationStrings.StrategyHasChangedPrompt,
                                         ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNoCancel,
                                         MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                {
                    return;
                }

                if (dr == DialogResult.Yes)
                {
                    // Save asks for a file name when the strategy has none yet.
                    OnSave(sender, e);
                    if (isDirty)
                    {
                        return;
                    }
                }
            }

            // Cancel at the closing prompt keeps the form open, and then its handlers too.
            Close();
            if (Visible && DialogResult == DialogResult.None)
            {
                return;
            }

            // Removes, one for one, the subscriptions made in OnViewLoad.
            mnuSave.Click -= OnSave;
            btnSave.Click -= OnSave;
            mnuSaveAs.Click -= OnSaveAs;
            btnSaveAs.Click -= OnSaveAs;
            mnuExit.Click -= OnCloseMe;
            cmdClose.Click -= OnCloseMe;
            mnuNewStrategy.Click -= OnNewStrategy;
            btnNewStrategy.Click -= OnNewStrategy;
            mnuAddNewLevel.Click -= OnAddLevel;
            btnAddNewLevel.Click -= OnAddLevel;
            mnuNewLevelScan.Click -= OnNewLevelScan;
            btnNewLevelScan.Click -= OnNewLevelScan;
            mnuNewContourOperation.Click -= OnNewContourOperation;
            btnNewContourOperation.Click -= OnNewContourOperation;
            mnuNewPocketOperation.Click -= OnNewPocketOperation;
            btnNewPocketOperation.Click -= OnNewPocketOperation;
            mnuNewEngraveOperation.Click -= OnNewEngraveOperation;
            btnNewEngraveOperation.Click -= OnNewEngraveOperation;
            mnuNewCircleMillOperation.Click -= OnNewCircleMillOperation;
            btnNewCircleMillOperation.Click -= OnNewCircleMillOperation;
            mnuNewHelixBoreOperation.Click -= OnNewHelixBoreOperation;
            btnNewHelixDrillOperation.Click -= OnNewHelixBoreOperation;
            mnuNewDrillOperation.Click -= OnNewDrillOperation;
            btnNewDrillOperation.Click -= OnNewDrillOperation;
            mnuNewBlockDrillOperation.Click -= OnNewBlockDrillOperation;
            btnNewBlockDrillOperation.Click -= OnNewBlockDrillOperation;
            mnuMoveOperationUp.Click -= OnMoveOperationUp;
            mnuMoveOperationDown.Click -= OnMoveOperationDown;
            mnuMoveOperationFirst.Click -= OnMoveOperationFirst;
            mnuMoveOperationLast.Click -= OnMoveOperationLast;
            mnuRemoveLevel.Click -= OnRemoveLevel;
            mnuRemoveAllLevels.Click -= OnRemoveAllLevels;

            txtActiveStrategy.KeyDown -= OnTextBoxKeyDown;
            txtActiveStrategy.KeyPress -= OnTextBoxKeyPress;
            txtLevelScan.KeyDown -= OnTextBoxKeyDown;
            txtLevelScan.KeyPress -= OnTextBoxKeyPress;
            txtOperationsFile.KeyDown -= OnTextBoxKeyDown;
            txtOperationsFile.KeyPress -= OnTextBoxKeyPress;
        }

        private void OnMoveOperationUp(object sender, EventArgs e)
        {
            try
            {
                // A null ActiveRow throws here and the error is shown.
                var row = grdStrategy.ActiveRow.Index;
                // Row 3 swaps with row 2; row 0 has no row above it.
                if (row == 0) { return; }
                var otherRow = row - 1;
                SwapRowData(row, otherRow);
                // Row order is part of the level list that LevelManager writes from the grid, so
                // the level flag is raised.
                isLevelDirty = true;
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnMoveOperationDown(object sender, EventArgs e)
        {
            try
            {
                var row = grdStrategy.ActiveRow.Index;
                // The last row has no row below it.
                if (row == grdStrategy.Rows.Count - 1) { return; }
                var otherRow = row + 1;
                SwapRowData(row, otherRow);
                isLevelDirty = true;
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnMoveOperationFirst(object sender, EventArgs e)
        {
            try
            {
                var row = grdStrategy.ActiveRow.Index;
                // Any row below the first moves to the top: destination 1 is never greater than a
                // source of 1 or more, so MoveFirstLast takes its move-up path.
                if (row <= 0) { return; }
                MoveFirstLast(row, 1);
                isLevelDirty = true;
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnMoveOperationLast(object sender, EventArgs e)
        {
            try
            {
                var row = grdStrategy.ActiveRow.Index;
                if (row == grdStrategy.Rows.Count - 1) { return; }
                // Count - 1 is greater than any other source, so the row goes to the end.
                MoveFirstLast(row, grdStrategy.Rows.Count - 1);
                isLevelDirty = true;
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnRemoveLevel(object sender, EventArgs e)
        {
            try
            {
                // DeleteSelectedRows acts on the selected rows, which need not include the active
                // row, and shows no prompt.
                if (grdStrategy.ActiveRow.Index >= 0)
                {
                    grdStrategy.DeleteSelectedRows(false);
                    isLevelDirty = true;
                }
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnRemoveAllLevels(object sender, EventArgs e)
        {
            try
            {
                var retval = MessageBox.Show(this, ApplicationStrings.ClearCurrentStrategyPrompt,
                                             ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question);
                // Same prompts as OnNewStrategy, except the save question has no Cancel: No clears
                // without saving.
                if (retval != DialogResult.Yes) { return; }

                if (isDirty)
                {
                    var dr = MessageBox.Show(this, ApplicationStrings.StrategyHasChangedPrompt, ApplicationStrings.ApplicationTitle,MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (dr == DialogResult.Yes)
                    {
                        // Save asks for a file name when the strategy has none yet.
                        OnSave(sender, e);
                        if (isDirty)
                        {
                            return;
                        }
                    }
                }

                ResetGrid();
            }
            catch (Exception xcp)
            {
                  DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(xcp));
            }
        }

        private void OnTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallowing every key keeps the path boxes from taking typed text.
            e.Handled = true;
        }

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        #endregion
    }
}
