/*
 * Round-trips a strategy through StrategyManager and checks that its level–operation pairs come
 * back unchanged, a -1 operation included, and that the saved text stores the level-scan path with
 * the %mcamdir% token instead of the shared folder.
 */
using System.IO;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using Xunit;

namespace FENROVAN.Tests
{
    public class StrategyTests
    {
        [Fact]
        public void A_saved_strategy_keeps_its_level_operation_pairs_and_stores_its_paths_relative_to_the_shared_folder()
        {
            var shared = Host.SharedFolder;
            var file = Path.Combine(shared, "ATP", "Strategies", "Doors.xml");
            var strategy = new Strategy
            {
                StrategyFile = file,
                LevelScanFile = Path.Combine(shared, "ATP", "Levels", "Doors.xml"),
                OperationsFile = Path.Combine(shared, "Router", "Ops", "Doors.mcam-operations")
            };
            strategy.AddLevel("OUTLINE");
            strategy.AddOperation(3);
            strategy.AddLevel("DRILL 5MM");
            strategy.AddOperation(-1);
            StrategyManager.Serialize(strategy, file);

            // Reads the raw file to see that the stored path begins with the token.
            Assert.Contains(@"%mcamdir%\ATP\Levels\Doors.xml", File.ReadAllText(file));
            var read = StrategyManager.Deserialize(file);
            Assert.Equal(new object[] { "OUTLINE", "DRILL 5MM" }, read.GetLevels().ToArray());
            Assert.Equal(new object[] { 3, -1 }, read.GetOperationsList().ToArray());
            // SwapTokenPath turns the read operations path back into a full one, and only the file
            // names are compared.
            Assert.Equal(Path.GetFileName(strategy.OperationsFile), Path.GetFileName(UtilityService.Instance.SwapTokenPath(read.OperationsFile)));
        }
    }
}
