using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using FENROVAN.AT;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.Operations;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The automated-test playback commands: a recorded job (the seven-line ATF file) is replayed headless through
    /// ATFService and ATPManager.Process, and ATPDumpFile.xml lists what the run produced.
    /// </summary>
    public class AutomatedTestTests
    {
        private static readonly string DumpFile = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestingDumpFile);

        public AutomatedTestTests()
        {
            _ = Host.SharedFolder;
        }

        [Theory]
        [InlineData(Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile)]
        [InlineData(Globals.CabinetProduct.Mastercam, Globals.AutomatedTestIntermediateMastercamFile)]
        public void PlayBack_machines_the_recorded_job_and_dumps_the_files_it_produced(Globals.CabinetProduct product, string atfFile)
        {
            RecordJob(Host.NewFolder(), product, atfFile);

            Assert.Equal(MCamReturn.NoErrors, PlayBack(product));

            var dump = ReadDump().ATPDumpInfo.Single().Dump;
            var folder = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, "Oak");
            Assert.Equal(folder, dump.DumpDirectory);
            Assert.Contains(Path.Combine(folder, "shelf.mcam"), dump.MastercamFile.FilePath);
            Assert.Equal(dump.MastercamFile.FilePath.Count, dump.MCXFileCount);
            Assert.Equal(new[] { Path.Combine(folder, "shelf.bmp") }, dump.BitmapFile.FilePath.Where(f => f.EndsWith("shelf.bmp")));
            Assert.Equal(dump.BitmapFile.FilePath.Count, dump.BitmapFileCount);
            Assert.Equal(Path.Combine(folder, "Oak.xml"), dump.ReportXmlFilePath);
            Assert.Equal(Path.Combine(folder, "Nestlist.ini"), dump.NestingINIFilePath);
            Assert.All(dump.MastercamFile.FilePath.Concat(dump.BitmapFile.FilePath).Concat(dump.NCFile.FilePath), f => Assert.True(File.Exists(f), f));
        }

        [Fact]
        public void PlayBack_fails_without_a_dump_when_the_strategy_level_has_no_library_operation()
        {
            RecordJob(Host.NewFolder(), Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile, 99);

            Assert.NotEqual(MCamReturn.NoErrors, PlayBack(Globals.CabinetProduct.Kcdw));
            Assert.False(File.Exists(DumpFile));
        }

        [Fact]
        public void PlayBack_of_two_materials_with_posting_writes_each_material_its_drawings_nc_nest_list_report_and_secondary_machining()
        {
            var folder = Host.NewFolder();
            Dxf.Write(folder, "DOOR1F", Dxf.Rectangle("OUTSIDE", 30, 20));
            Dxf.Write(folder, "DOOR1B", Dxf.Rectangle("OUTSIDE", 30, 20));
            RecordJob(folder, Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile, null, "1",
                "DOOR1F.dxf,door,20,30,0.75,Birch,1,1,0,0,F", "DOOR1B.dxf,door back,20,30,0.75,Birch,1,1,0,0,B");

            Assert.Equal(MCamReturn.NoErrors, PlayBack(Globals.CabinetProduct.Kcdw));

            foreach (var (material, part) in new[] { ("Oak", "shelf"), ("Birch", "DOOR1F") })
            {
                var output = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, material);
                Assert.True(File.Exists(Path.Combine(output, part + ".mcam")), part);
                Assert.True(File.Exists(Path.Combine(output, part + ".nc")), part);
                Assert.True(File.Exists(Path.Combine(output, material + ".nc")), material);
                Assert.True(File.Exists(Path.Combine(output, "Nestlist.ini")), material);
                Assert.True(File.Exists(Path.Combine(output, material + ".xml")), material);
            }
            Assert.Contains("DOOR1B", File.ReadAllText(Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, "Birch", "MachiningRequired.txt")), System.StringComparison.OrdinalIgnoreCase);
        }

        private static MCamReturn PlayBack(Globals.CabinetProduct product)
        {
            var frontEnd = new CMainFrontEnd();
            return product == Globals.CabinetProduct.Mastercam ? frontEnd.RunMastercamAutomatedTestPlayBack(0) : frontEnd.RunAutomatedTestPlayBack(0);
        }

        private static ATPDumpState ReadDump()
        {
            using (var reader = XmlReader.Create(DumpFile))
            {
                return (ATPDumpState)new DataContractSerializer(typeof(ATPDumpState)).ReadObject(reader);
            }
        }

        /// <summary>
        /// Writes what the record commands write: a one-part cutlist (material Oak, 20 x 10 part "shelf" outlined on
        /// level OUTSIDE), the definition, an operations library with one contour, a strategy mapping the level to
        /// operation opId (the library's contour when null), a machine definition, and the ATF file pointing at them.
        /// </summary>
        private static void RecordJob(string folder, Globals.CabinetProduct product, string atfFile, int? opId = null, string postAllFiles = "0", params string[] moreParts)
        {
            Dxf.Write(folder, "shelf", Dxf.Rectangle("OUTSIDE", 20, 10));
            var cutlist = Path.Combine(folder, "cutlist.txt");
            var drawing = product == Globals.CabinetProduct.Mastercam ? Path.Combine(folder, "shelf.dxf") : "shelf.dxf";
            File.WriteAllLines(cutlist, new[] { drawing + ",shelf,10,20,0.75,Oak,1,1,0,0,F" }.Concat(moreParts));

            var definition = new Definition { Product = product };
            definition.MySettings.UseGeometryDepths = "0";
            definition.MySettings.PostAllFiles = postAllFiles;
            var definitionFile = Path.Combine(folder, "definition.xml");
            DefinitionManager.Commit(definitionFile, definition);

            FileManager.New();
            var contour = new ContourOperation { Name = "Outside", FeedRate = 200, SpindleSpeed = 18000 };
            contour.Linking.Depth = -0.8;
            contour.Commit();
            var operations = Path.Combine(folder, "library.mcam-operations");
            Assert.True(FileManager.SaveAs(operations));
            FileManager.New();

            var strategy = new Strategy { OperationsFile = operations, LevelScanFile = Path.Combine(folder, "levels.xml"), StrategyFile = Path.Combine(folder, "strategy.xml") };
            strategy.AddLevel("OUTSIDE");
            strategy.AddOperation(opId ?? contour.GetOperationID());
            using (var writer = XmlWriter.Create(strategy.StrategyFile))
            {
                new DataContractSerializer(typeof(Strategy)).WriteObject(writer, strategy);
            }
            var machine = Path.Combine(folder, "ROUTER DEFAULT.mcam-rmd");
            File.WriteAllText(machine, "router");

            File.WriteAllLines(Path.Combine(SettingsManager.TempDirectory, atfFile), new[]
            {
                definitionFile, cutlist, Path.Combine(folder, "strategy.xml"), machine, operations,
                Path.Combine(SettingsManager.SharedDirectory, Globals.PathNestingDefx), Path.Combine(folder, "levels.xml")
            });
        }
    }
}
