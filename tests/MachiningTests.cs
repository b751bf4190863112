using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.UI;
using Mastercam.App.Types;
using Mastercam.Database;
using Mastercam.IO;
using Mastercam.Operations;
using Mastercam.Operations.Types;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// Machining the open drawing (the single-file job): each level the strategy names gets its library operation,
    /// bound to the level's chains or drill points, at the depth the level's geometry gives.
    /// </summary>
    public class MachiningTests
    {
        public MachiningTests()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
        }

        [Fact]
        public void The_open_drawing_is_machined_level_by_level_and_saved_with_its_operations()
        {
            var (definition, drawing) = Prepare(Host.NewFolder(), -0.75);

            Assert.Equal(MCamReturn.NoErrors, ATPManager.Instance.ProcessSingleFile(definition));
            Assert.True(FileManager.Save());

            // Conventional cutting with a computer-compensated library contour reverses the chain and the compensation.
            Assert.Equal(new[] { "DEPTH\t-0.75", "TOPSTOCK\t0.1", "COMP\tControl", "CHAIN\tBackward\t2 3 4 1" }, Operation(drawing, "Outline"));
            Assert.Equal(new[] { "DEPTH\t-0.5", "TOPSTOCK\t0", "COMP\tComputer", "DRILLPOINT\t50\t50\t0\t5", "DRILLPOINT\t550\t50\t0\t6" }, Operation(drawing, "Drill 5"));
        }

        [Fact]
        public void With_the_top_of_part_at_zero_depths_count_down_from_the_panel_top_and_climb_cutting_keeps_the_library_direction()
        {
            var (definition, drawing) = Prepare(Host.NewFolder(), -0.75);
            definition.MySettings.SetZedTopOfPart = "0";
            definition.MySettings.SingleFileConventional = "0";

            Assert.Equal(MCamReturn.NoErrors, ATPManager.Instance.ProcessSingleFile(definition));
            Assert.True(FileManager.Save());

            Assert.Equal(new[] { "DEPTH\t0", "TOPSTOCK\t0.75", "COMP\tComputer", "CHAIN\tForward\t1 2 3 4" }, Operation(drawing, "Outline"));
            Assert.Equal(new[] { "DEPTH\t0.25", "TOPSTOCK\t0.75" }, Operation(drawing, "Drill 5").Take(2));
        }

        [Fact]
        public void Geometry_depths_refuse_a_level_with_nothing_below_zero_and_library_depths_do_not()
        {
            var (definition, drawing) = Prepare(Host.NewFolder(), 0);
            Assert.Equal(MCamReturn.ErrorExit, ATPManager.Instance.ProcessSingleFile(definition));

            FileManager.Open(drawing);
            definition.MySettings.UseGeometryDepths = "0";
            Assert.Equal(MCamReturn.NoErrors, ATPManager.Instance.ProcessSingleFile(definition));
            Assert.True(FileManager.Save());
            Assert.Equal("DEPTH\t-0.3", Operation(drawing, "Outline")[0]);
        }

        [Fact]
        public void New_strategy_on_the_single_file_screen_keeps_the_drawing_the_screen_was_opened_on()
        {
            var (definition, drawing) = Prepare(Host.NewFolder(), -0.75);
            using (var view = new SingleFileView(definition))
            {
                view.Show();

                // The strategy explorer opens, and its Close (nothing changed) starts a new host file.
                using (Host.Answer(explorer => Host.Find<Button>(explorer, "cmdClose").PerformClick()))
                {
                    Host.Tool(view, "btnNewStrategy").PerformClick();
                }
            }

            Assert.Equal(drawing, FileManager.CurrentFileName);
            Assert.Equal(MCamReturn.NoErrors, ATPManager.Instance.ProcessSingleFile(definition));
        }

        /// <summary>The depth, top of stock, compensation and chain or drill point lines of the saved operation.</summary>
        private static string[] Operation(string drawing, string name)
        {
            return File.ReadAllLines(drawing).SkipWhile(l => !l.StartsWith("OPERATION") || !l.EndsWith("\t" + name)).TakeWhile(l => l != "END")
                .Where(l => new[] { "DEPTH", "TOPSTOCK", "COMP", "CHAIN", "DRILLPOINT" }.Any(l.StartsWith)).ToArray();
        }

        /// <summary>
        /// A saved drawing of a 600 x 300 panel: its outline at outlineZ on level OUTLINE, and on level DRILL two holes
        /// (circles at Z 0) with a circle at Z -0.5 giving their depth; an operations library with a contour (computer
        /// compensation, library depth -0.3) and a drill; a strategy mapping OUTLINE to the contour and DRILL to the drill.
        /// </summary>
        private static (Definition, string) Prepare(string folder, double outlineZ)
        {
            FileManager.New();
            var contour = new ContourOperation { Name = "Outline", FeedRate = 300, SpindleSpeed = 18000 };
            contour.CutterComp.Direction = CutterCompDir.Computer;
            contour.Linking.TopStock = 0.1;
            contour.Linking.Depth = -0.3;
            contour.Commit();
            var drill = new DrillOperation { Name = "Drill 5" };
            drill.Commit();
            var library = Path.Combine(folder, "library.mcam-operations");
            Assert.True(FileManager.SaveAs(library));

            var strategy = new Strategy { OperationsFile = library, StrategyFile = Path.Combine(folder, "strategy.xml") };
            strategy.AddLevel("OUTLINE");
            strategy.AddOperation(contour.GetOperationID());
            strategy.AddLevel("DRILL");
            strategy.AddOperation(drill.GetOperationID());
            using (var writer = XmlWriter.Create(strategy.StrategyFile))
            {
                new DataContractSerializer(typeof(Strategy)).WriteObject(writer, strategy);
            }
            var definition = new Definition();
            definition.MySettings.StrategyPath = strategy.StrategyFile;

            var dxf = Dxf.Write(folder, "panel", Dxf.Rectangle("OUTLINE", 600, 300, outlineZ),
                Dxf.Circle("DRILL", 50, 50, 0, 2.5), Dxf.Circle("DRILL", 550, 50, 0, 2.5), Dxf.Circle("DRILL", 50, 50, -0.5, 2.5));
            FileManager.New();
            Assert.True(FileManager.Open(dxf));
            var drawing = Path.Combine(folder, "panel.mcam");
            Assert.True(FileManager.SaveAs(drawing));
            return (definition, drawing);
        }
    }
}
