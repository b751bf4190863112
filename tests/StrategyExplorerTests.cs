/*
 * Drives a live strategy explorer window through its toolbar tools, buttons and grid, and checks
 * the grid rows and the files it saves. Each test first builds its input on disk: SavedStrategy
 * writes a strategy with its own copy of the operations library and a level list, and WriteLevels
 * writes a level list alone. Dialogs are answered by the actions passed to Host.Answer, in the
 * order the comments name the prompts, around the click that raises them. Type fills an editable
 * box and Folder picks a tree node; Rows and Edit read and change the grid through its visible
 * DataGridView.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The strategy explorer as a user drives it: its buttons and menus, its grid, and the answers to the prompts and
    /// dialogs it shows.
    /// </summary>
    public class StrategyExplorerTests
    {
        /// <summary>
        /// The shared operations library that SavedStrategy copies for each strategy and that the
        /// new-strategy test opens directly.
        /// </summary>
        private static string Library => Path.Combine(MastercamSettings.SharedRouterFolder, "Ops", "Router operations.mcam-operations");

        /// <summary>
        /// One definition is passed to every view this class creates.
        /// </summary>
        private readonly Definition definition = Host.ActiveDefinition();

        public StrategyExplorerTests()
        {
            // The level and strategy files are written straight into these folders;
            // CreateDirectory does nothing when a folder already exists.
            Directory.CreateDirectory(MastercamSettings.SharedLevelsFolder);
            Directory.CreateDirectory(MastercamSettings.SharedStrategiesFolder);
        }

        [Fact]
        public void A_cancelled_close_keeps_the_toolbar_working()
        {
            using (var view = new StrategyExplorerView(SavedStrategy("Close", "OUTLINE", "POCKET"), definition))
            {
                view.Show();
                var grid = Host.Find<UltraGrid>(view, "grdStrategy");
                Host.Tool(view, "btnAddNewLevel").PerformClick();

                // Exit asks to save the changed strategy (No), then whether to close (Cancel).
                using (Host.Answer(Host.Click("No"), Host.Click("Cancel")))
                {
                    Host.Tool(view, "mnuExit").PerformClick();
                }

                Assert.True(view.Visible);
                Host.Tool(view, "btnAddNewLevel").PerformClick();
                // Two saved rows, plus the level added before Exit, plus the one added after the
                // cancelled close, gives 4.
                Assert.Equal(4, grid.Rows.Count);
            }
        }

        [Fact]
        public void A_new_operation_keeps_the_unsaved_level_names()
        {
            using (var view = new StrategyExplorerView(SavedStrategy("Edges", "OUTLINE", "DRILL 5MM"), definition))
            {
                view.Show();
                var grid = Host.Find<UltraGrid>(view, "grdStrategy");
                // Renames the first row's level from OUTLINE to EDGE in the grid without saving
                // the strategy.
                Edit(grid, 0, ApplicationStrings.Level, cell => cell.Text = "EDGE");
                using (Host.Answer(Host.Click("OK")))
                {
                    Host.Tool(view, "btnNewContourOperation").PerformClick();
                }

                // Rows joins level and operation id, so "EDGE 1" shows the new name kept with
                // operation 1, and the second row still pairs DRILL 5MM with 2.
                Assert.Equal(new[] { "EDGE 1", "DRILL 5MM 2" }, Rows(grid));
            }
        }

        [Fact]
        public void A_strategy_whose_level_list_was_shortened_opens_with_the_grid_laid_out()
        {
            var shortened = SavedStrategy("Shortened", "OUTLINE", "DRILL 5MM", "POCKET");
            // Overwrites the Shortened level file SavedStrategy just wrote, leaving two levels
            // while the strategy still pairs three.
            WriteLevels("Shortened", "OUTLINE", "DRILL 5MM");
            using (var view = new StrategyExplorerView(shortened, definition))
            {
                view.Show();
                // Lets queued window messages run so the grid's layout is done before positions
                // are read.
                Application.DoEvents();
                var grid = Host.Find<UltraGrid>(view, "grdStrategy");
                var caption = grid.Controls.OfType<Label>().Single();
                var rows = grid.Controls.OfType<DataGridView>().Single(v => v.Visible);

                Assert.Equal(new[] { "OUTLINE 1", "DRILL 5MM 2" }, Rows(grid));
                Assert.True(caption.Visible);
                // The visible rows must start at or below the caption's bottom edge.
                Assert.True(rows.Top >= caption.Bottom, "the caption covers the grid");
            }
        }

        [Fact]
        public void A_scan_appended_to_the_open_level_list_is_saved_on_OK()
        {
            var first = Host.NewFolder();
            // The two drawings share OUTLINE, so appending the second scan adds only ENGRAVE.
            Dxf.Write(first, "a", Dxf.Line("OUTLINE", 0, 0, 100, 0), Dxf.Line("POCKET", 0, 1, 100, 1));
            var second = Host.NewFolder();
            Dxf.Write(second, "b", Dxf.Line("ENGRAVE", 0, 0, 100, 0), Dxf.Line("OUTLINE", 0, 1, 100, 1));

            using (var view = new StrategyExplorerView(definition))
            {
                view.Show();
                using (Host.Answer(Type("Cabinets", "OK"), Folder(first)))
                {
                    Host.Tool(view, "btnNewLevelScan").PerformClick();
                }

                // The same name again: Yes adds the scanned levels to the open list.
                using (Host.Answer(Type("Cabinets", "OK"), Host.Click("Yes"), Folder(second)))
                {
                    Host.Tool(view, "btnNewLevelScan").PerformClick();
                }

                Assert.Equal(3, Host.Find<UltraGrid>(view, "grdStrategy").Rows.Count);

                // OK asks to save the changed level list (Yes), then whether to close (OK).
                using (Host.Answer(Host.Click("Yes"), Host.Click("OK")))
                {
                    Host.Find<Button>(view, "cmdOK").PerformClick();
                }
            }

            // The saved list keeps the first scan's order and puts the new level last, with
            // OUTLINE listed once.
            Assert.Equal(new[] { "OUTLINE", "POCKET", "ENGRAVE" }, LevelManager.Deserialize(Path.Combine(MastercamSettings.SharedLevelsFolder, "Cabinets.xml")));
        }

        [Fact]
        public void New_strategy_saves_an_unnamed_strategy_under_the_name_the_user_gives_before_clearing_it()
        {
            // A one-level list named Fresh, opened below through the level-scan file dialog.
            var levels = WriteLevels("Fresh", "OUTLINE");
            var file = Path.Combine(MastercamSettings.SharedStrategiesFolder, "Fresh.xml");
            using (var view = new StrategyExplorerView(definition))
            {
                view.Show();
                var grid = Host.Find<UltraGrid>(view, "grdStrategy");
                using (Host.Answer(Type(levels, "Open")))
                {
                    Host.Find<Button>(view, "cmdOpenLevelScan").PerformClick();
                }
                using (Host.Answer(Type(Library, "Open")))
                {
                    Host.Find<Button>(view, "cmdOpenOperationsFile").PerformClick();
                }
                // Picking the first entry in the operation box stores operation id 1, as the saved
                // strategy checks below.
                Edit(grid, 0, ApplicationStrings.Operation, cell => ((ComboBox)cell).SelectedIndex = 0);

                // Clear the strategy (Yes), save it first (Yes), under this name.
                using (Host.Answer(Host.Click("Yes"), Host.Click("Yes"), Type(file, "Save")))
                {
                    Host.Tool(view, "btnNewStrategy").PerformClick();
                }

                // Once the strategy has been saved, clearing it leaves the grid empty.
                Assert.Equal(0, grid.Rows.Count);
            }

            var saved = StrategyManager.Deserialize(file);
            Assert.Equal(new object[] { "OUTLINE" }, saved.GetLevels().ToArray());
            Assert.Equal(new object[] { 1 }, saved.GetOperationsList().ToArray());
        }

        /// <summary>A strategy saved in the shared folder: the levels in turn take the library's operations 1, 2, 3...</summary>
        private static string SavedStrategy(string name, params string[] levels)
        {
            // Each strategy gets its own copy of the library, named after it; true lets the copy
            // overwrite one left by an earlier run.
            var library = Path.Combine(MastercamSettings.SharedRouterFolder, "Ops", name + ".mcam-operations");
            File.Copy(Library, library, true);
            var strategy = new Strategy
            {
                StrategyFile = Path.Combine(MastercamSettings.SharedStrategiesFolder, name + ".xml"),
                LevelScanFile = WriteLevels(name, levels),
                OperationsFile = library
            };
            // Pairs level i with operation i + 1, e.g. OUTLINE and POCKET become (OUTLINE, 1) and
            // (POCKET, 2).
            for (var i = 0; i < levels.Length; i++)
            {
                strategy.AddLevel(levels[i]);
                strategy.AddOperation(i + 1);
            }
            var file = strategy.StrategyFile;
            StrategyManager.Serialize(strategy, file);
            // Returns the strategy file path, which is what the view's constructor is given.
            return file;
        }

        private static string WriteLevels(string name, params string[] levels)
        {
            var file = Path.Combine(MastercamSettings.SharedLevelsFolder, name + ".xml");
            // Writes one LEVEL element per name, in the given order, replacing any existing file
            // of that name.
            File.WriteAllText(file, "<LEVELS>" + string.Concat(levels.Select(l => "<LEVEL>" + l + "</LEVEL>")) + "</LEVELS>");
            return file;
        }

        /// <summary>Each grid row as its level and operation id.</summary>
        private static string[] Rows(UltraGrid grid) => Enumerable.Range(0, grid.Rows.Count)
            .Select(i => grid.Rows[i].Cells[ApplicationStrings.Level].Value + " " + grid.Rows[i].Cells[ApplicationStrings.Operation].Value).ToArray();

        /// <summary>Edits the grid cell as a user does, through its editing control.</summary>
        private static void Edit(UltraGrid grid, int row, string column, Action<Control> edit)
        {
            // The grid shows its rows through a child DataGridView, and only the visible one is
            // edited.
            var rows = grid.Controls.OfType<DataGridView>().Single(v => v.Visible);
            rows.CurrentCell = rows.Rows[row].Cells[column];
            // Starts editing with the cell's text selected, so that EditingControl is the live
            // editor the action then changes.
            rows.BeginEdit(true);
            edit(rows.EditingControl);
            // Commits the edit, and DoEvents lets the handlers it triggers run before the test
            // reads the grid.
            rows.EndEdit();
            Application.DoEvents();
        }

        /// <summary>Types the text into the dialog's editable box (a name, a file name) and clicks the button.</summary>
        private static Action<Form> Type(string text, string button) => dialog =>
        {
            // Takes the first ComboBox whose style allows typing, the editable name or file-name
            // box.
            Host.All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = text;
            Host.Click(button)(dialog);
        };

        /// <summary>Picks the folder in the folder browser, opening My Computer and the folders on the way, and clicks OK.</summary>
        private static Action<Form> Folder(string path) => dialog =>
        {
            var tree = Host.All(dialog).OfType<TreeView>().Single();
            tree.SelectedNode = Node(tree.Nodes, path);
            Host.Click("OK")(dialog);
        };

        private static TreeNode Node(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                // A node without a string Tag is treated as an empty path, so it is neither
                // matched nor opened.
                var folder = node.Tag as string ?? string.Empty;
                if (folder == path)
                {
                    return node;
                }

                // Because && binds tighter than ||, the prefix test applies only to tags starting
                // with "/"; Desktop and My Computer nodes are always opened and searched.
                if (folder == "Desktop://" || folder == "MyComputer://" || folder.StartsWith("/") && path.StartsWith(folder))
                {
                    // Expands the node as a user opening it would, then searches its children; a
                    // branch with no match lets the loop go on to the next sibling.
                    node.Expand();
                    var found = Node(node.Nodes, path);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            // Null when no node at this level or below has the path as its tag.
            return null;
        }
    }
}
