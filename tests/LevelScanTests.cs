/*
 * Exercises LevelManager's level-list files. The first test scans DXF drawings from two folders
 * into one XML list: names that differ only in case count once, level "0" is left out with
 * FilterLevel "1", and a second scan in append mode adds only the new name at the end. The second
 * test writes a grid's Level column to a list file and reads it back, then shows Deserialize
 * returning null for XML of another shape.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The strategy explorer's level lists: the scan of a folder of drawings and the list file written from the grid.
    /// </summary>
    public class LevelScanTests
    {
        /// <summary>
        /// xUnit runs the constructor before each test; reading SharedFolder makes Host prepare the
        /// shared folder before any manager is used.
        /// </summary>
        public LevelScanTests()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
        }

        [Fact]
        public void LevelScan_writes_the_distinct_level_names_of_the_drawings_and_appends_a_later_scan()
        {
            var definition = new Definition();
            // With this filter on, level "0" from drawing a must not appear in the list.
            definition.MySettings.FilterLevel = "1";
            var first = Host.NewFolder();
            Dxf.Write(first, "a", Dxf.Line("OUTLINE", 0, 0, 100, 0), Dxf.Line("DRILL 5MM", 0, 1, 100, 1), Dxf.Line("0", 0, 2, 100, 2));
            Dxf.Write(first, "b", Dxf.Line("drill 5mm", 0, 0, 100, 0), Dxf.Line("POCKET", 0, 1, 100, 1));
            var second = Host.NewFolder();
            Dxf.Write(second, "c", Dxf.Line("ENGRAVE", 0, 0, 100, 0), Dxf.Line("OUTLINE", 0, 1, 100, 1));
            var levelFile = Path.Combine(Host.NewFolder(), "Cabinets.xml");

            var written = LevelManager.Instance.LevelScan(false, new StrategyLevels(first, Directory.GetFiles(first, "*.dxf"), levelFile, definition));
            Assert.Equal(levelFile, written);
            // Sorted and compared ignoring case, because the assertion does not fix which spelling
            // of DRILL 5MM / drill 5mm survives.
            Assert.Equal(new[] { "DRILL 5MM", "OUTLINE", "POCKET" }, LevelManager.Deserialize(levelFile).OrderBy(n => n, StringComparer.OrdinalIgnoreCase),
                StringComparer.OrdinalIgnoreCase);

            // True appends: OUTLINE is already listed, so only ENGRAVE is added, making 3 + 1 = 4
            // names.
            LevelManager.Instance.LevelScan(true, new StrategyLevels(second, Directory.GetFiles(second, "*.dxf"), levelFile, definition));
            var levels = LevelManager.Deserialize(levelFile).ToList();
            Assert.Equal(4, levels.Count);
            Assert.Equal("ENGRAVE", levels[3]);
        }

        [Fact]
        public void The_grid_level_column_round_trips_through_the_level_list_file()
        {
            var table = new DataTable("Strategy");
            table.Columns.Add(ApplicationStrings.Level, typeof(string));
            table.Columns.Add(ApplicationStrings.Operation, typeof(string));
            table.Columns.Add(ApplicationStrings.Edit, typeof(string));
            // The third name holds &, < and >, so the round trip also checks that XML escaping
            // comes back unchanged.
            foreach (var level in new[] { "POCKET", "OUTLINE", "DRILL & <5MM>" })
            {
                // Only the Level column is filled; Operation and Edit stay DBNull.
                table.Rows.Add(level);
            }
            // The Levels subfolder is not created by the test; Path.Combine only builds the path.
            var levelFile = Path.Combine(Host.NewFolder(), "Levels", "Doors.xml");

            using (var grid = new UltraGrid())
            {
                grid.DataSource = table;
                LevelManager.Instance.UpdateLevelScanFile(levelFile, grid);
            }

            // Compared in order without sorting, so the file keeps the grid's row order.
            Assert.Equal(new[] { "POCKET", "OUTLINE", "DRILL & <5MM>" }, LevelManager.Deserialize(levelFile));
            var notAList = Path.Combine(Host.NewFolder(), "strategy.xml");
            File.WriteAllText(notAList, "<STRATEGY><LEVEL>x</LEVEL></STRATEGY>");
            Assert.Null(LevelManager.Deserialize(notAList));
        }
    }
}
