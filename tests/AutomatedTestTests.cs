using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using FENROVAN.AT;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.UI;
using Infragistics.Win.UltraWinGrid;
using Mastercam.App.Types;
using Mastercam.IO;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The automated-test playback commands: a recorded job (the seven-line ATF file) is replayed headless through
    /// ATFService and ATPManager.Process, and ATPDumpFile.xml lists what the run produced.
    /// </summary>
    public class AutomatedTestTests
    {
        /// <summary>
        /// The fixed path where playback writes its dump. ReadDump reads it, and the
        /// failing-playback test requires it to be absent.
        /// </summary>
        private static readonly string DumpFile = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestingDumpFile);

        // The host's seeded operations library (its first operation is an outside contour) and machine definition.
        private static readonly string Library = Path.Combine(MastercamSettings.SharedRouterFolder, "Ops", "Router operations.mcam-operations");
        private static readonly string Machine = Path.Combine(MastercamSettings.SharedRouterPostsFolder, "ROUTER DEFAULT.mcam-rmd");

        public AutomatedTestTests()
        {
            // The value is discarded; the test relies only on the getter running before each test
            // case.
            _ = Host.SharedFolder;
        }

        /// <summary>
        /// Both products replay the same recorded job, so both must produce the same Oak output;
        /// only the ATF file name and the command differ.
        /// </summary>
        [Theory]
        [InlineData(Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile)]
        [InlineData(Globals.CabinetProduct.Mastercam, Globals.AutomatedTestIntermediateMastercamFile)]
        public void PlayBack_machines_the_recorded_job_and_dumps_the_files_it_produced(Globals.CabinetProduct product, string atfFile)
        {
            // No opId is given, so the strategy maps OUTSIDE to operation 1, the seeded library's
            // contour.
            RecordJob(Host.NewFolder(), product, atfFile);

            Assert.Equal(MCamReturn.NoErrors, PlayBack(product));

            // Single() requires exactly one dump entry, which fits the job's one material.
            var dump = ReadDump().ATPDumpInfo.Single().Dump;
            // Output goes to one subfolder per material under the automated-test output folder;
            // the cutlist's only material is Oak.
            var folder = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, "Oak");
            Assert.Equal(folder, dump.DumpDirectory);
            Assert.Contains(Path.Combine(folder, "shelf.mcam"), dump.MastercamFile.FilePath);
            // Contains, not Equal, because the list may hold more drawings than shelf.mcam; the
            // count field must still match the list's length.
            Assert.Equal(dump.MastercamFile.FilePath.Count, dump.MCXFileCount);
            // Of the listed bitmaps, exactly one may end in shelf.bmp, and it must sit in the Oak
            // folder; other bitmaps are only counted.
            Assert.Equal(new[] { Path.Combine(folder, "shelf.bmp") }, dump.BitmapFile.FilePath.Where(f => f.EndsWith("shelf.bmp")));
            Assert.Equal(dump.BitmapFile.FilePath.Count, dump.BitmapFileCount);
            Assert.Equal(Path.Combine(folder, "Oak.xml"), dump.ReportXmlFilePath);
            Assert.Equal(Path.Combine(folder, "Nestlist.ini"), dump.NestingINIFilePath);
            // Passing f as the message makes a failure name the listed file that is missing from
            // disk.
            Assert.All(dump.MastercamFile.FilePath.Concat(dump.BitmapFile.FilePath).Concat(dump.NCFile.FilePath), f => Assert.True(File.Exists(f), f));
        }

        [Fact]
        public void PlayBack_fails_without_a_dump_when_the_strategy_level_has_no_library_operation()
        {
            // Operation 99 replaces the library's contour in the strategy, so the OUTSIDE level
            // maps to an operation the library lacks.
            RecordJob(Host.NewFolder(), Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile, 99);

            Assert.NotEqual(MCamReturn.NoErrors, PlayBack(Globals.CabinetProduct.Kcdw));
            // DumpFile is the same fixed path the passing playbacks write, so this holds only if
            // the failed run leaves no file there.
            Assert.False(File.Exists(DumpFile));
        }

        [Fact]
        public void PlayBack_of_two_materials_with_posting_writes_each_material_its_drawings_nc_nest_list_report_and_secondary_machining()
        {
            var folder = Host.NewFolder();
            Dxf.Write(folder, "DOOR1F", Dxf.Rectangle("OUTSIDE", 30, 20));
            Dxf.Write(folder, "DOOR1B", Dxf.Rectangle("OUTSIDE", 30, 20));
            // PostAllFiles "1" asks for NC output. The two extra lines add a Birch front and back
            // door beside the Oak shelf, and the front door's Mirror column is 1.
            RecordJob(folder, Globals.CabinetProduct.Kcdw, Globals.AutomatedTestIntermediateFile, null, "1",
                "DOOR1F.dxf,door,20,30,0.75,Birch,1,1,0,1,F", "DOOR1B.dxf,door back,20,30,0.75,Birch,1,1,0,0,B");

            Assert.Equal(MCamReturn.NoErrors, PlayBack(Globals.CabinetProduct.Kcdw));

            // Each material gets its own folder holding its first part's drawing and NC file, a
            // Nestlist.ini and a report named after the material.
            foreach (var (material, part) in new[] { ("Oak", "shelf"), ("Birch", "DOOR1F") })
            {
                var output = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, material);
                Assert.True(File.Exists(Path.Combine(output, part + ".mcam")), part);
                Assert.True(File.Exists(Path.Combine(output, part + ".nc")), part);
                Assert.True(File.Exists(Path.Combine(output, "Nestlist.ini")), material);
                var report = XDocument.Load(Path.Combine(output, material + ".xml"));
                // The report's SHEET-IMAGE entries must equal the folder's *Sheet*.bmp files in
                // the order Directory.GetFiles returns them.
                Assert.Equal(report.Descendants("SHEET-IMAGE").Select(e => e.Value), Directory.GetFiles(output, "*Sheet*.bmp"));
                Assert.All(report.Descendants("SHEET-NC-FILE"), e => Assert.True(File.Exists(e.Value), e.Value));
            }
            // The door's Mirror column flips it about the Y axis.
            Assert.Contains("LINE\t1\t1\t10\t1\t0\t0\t0\t-30\t0\t0", File.ReadAllLines(Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, "Birch", "DOOR1F.mcam")));
            // The back door DOOR1B must be named in the Birch folder's MachiningRequired.txt,
            // matched case-insensitively.
            var required = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestOutputFolder, "Birch", "MachiningRequired.txt");
            Assert.Contains("DOOR1B", File.ReadAllText(required), System.StringComparison.OrdinalIgnoreCase);
            // SanitizeFilePath must leave this output path unchanged.
            Assert.Equal(required, UtilityService.Instance.SanitizeFilePath(required));
        }

        [Fact]
        public void Mastercam_mode_recording_keeps_the_job_in_the_configuration_the_master_names_and_plays_it_back()
        {
            var folder = Host.NewFolder();
            RecordJob(folder, Globals.CabinetProduct.Mastercam, Globals.AutomatedTestIntermediateMastercamFile);
            // With the recorded ATF file deleted, the playback at the end can pass only on the
            // file the record command below writes again.
            File.Delete(Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestIntermediateMastercamFile));
            // An earlier Run chose the Mastercam configuration, took drawings from the job's folder (where the job's output
            // goes, beside its drawings) and set the options to the flat drawing.
            var mastercam = Path.Combine(MastercamSettings.SharedDefinitionsFolder, "Mastercam.xml");
            var earlier = DefinitionManager.Read(mastercam);
            earlier.MySettings.LastSelectedActiveDirectory = folder;
            earlier.MySettings.UseGeometryDepths = "0";
            DefinitionManager.Commit(mastercam, earlier);
            // Committing "Mastercam" as the master is how the record command finds the
            // configuration that was just rewritten.
            MasterDefinitionManager.Instance.Commit("Mastercam");
            // This command runs in a new process, whose MasterDefinitionManager is made anew.
            typeof(SingletonBehaviour<MasterDefinitionManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // The handler is registered before the record command runs. It fills in the view when
            // it appears and then confirms with OK.
            Host.WhenShown<MastercamView>(view =>
            {
                // As Open cutlist does once the file is chosen, then the strategy, machine and output folder boxes.
                var definition = new Definition { Product = Globals.CabinetProduct.Mastercam };
                definition.MySettings.Cutlist = Path.Combine(folder, "cutlist.txt");
                // The grid's data source is built from this parsed definition, so parsing must
                // succeed first.
                Assert.True(CutlistManager.Instance.ParseCutlist(definition));
                Host.Find<UltraGrid>(view, "grdFilesList").DataSource = DataTableManager.Instance.CustomDataSource(definition);
                Host.Find<TextBox>(view, "txtActiveStrategy").SetFilePathTextEx(Path.Combine(folder, "strategy.xml"));
                Host.Find<TextBox>(view, "txtMachineDef").SetFilePathTextEx(Machine);
                Host.Find<TextBox>(view, "txtOutputFolder").SetFilePathTextEx(folder);
                Host.Find<Button>(view, "cmdOK").PerformClick();
            });
            // Runs the record command, which shows the MastercamView handled above.
            Assert.Equal(MCamReturn.NoErrors, new CMainFrontEnd().RunMastercamAutomatedTestRecord(0));

            // The strategy chosen in the view is saved into Mastercam.xml. The output lands in
            // folder/Oak because the output folder box was set to the job's folder.
            Assert.Equal(Path.Combine(folder, "strategy.xml"), DefinitionManager.Read(mastercam).MySettings.StrategyPath);
            Assert.True(File.Exists(Path.Combine(folder, "Oak", "shelf.mcam")));
            // Replays from the ATF file that the record command wrote.
            Assert.Equal(MCamReturn.NoErrors, PlayBack(Globals.CabinetProduct.Mastercam));
        }

        [Fact]
        public void Purging_the_output_folder_removes_its_folders_with_what_they_hold_once_the_user_agrees()
        {
            var output = Host.NewFolder();
            // Parent of Oak/Sheets is the Oak folder itself, so earlier holds a subfolder and the
            // file written next.
            var earlier = Directory.CreateDirectory(Path.Combine(output, "Oak", "Sheets")).Parent.FullName;
            File.WriteAllText(Path.Combine(earlier, "shelf.nc"), string.Empty);

            // The confirmation the purge asks for is answered Yes; disposing the returned object
            // at the end of the using stops answering.
            using (Host.Answer(Host.Click("Yes")))
            {
                UtilityService.Instance.PurgeOutputFolder(output);
            }

            // The Oak folder is gone together with its Sheets subfolder and shelf.nc.
            Assert.False(Directory.Exists(earlier));
        }

        /// <summary>
        /// Mastercam uses its own playback command, and every other product uses the generic one;
        /// both get the argument 0.
        /// </summary>
        private static MCamReturn PlayBack(Globals.CabinetProduct product)
        {
            var frontEnd = new CMainFrontEnd();
            return product == Globals.CabinetProduct.Mastercam ? frontEnd.RunMastercamAutomatedTestPlayBack(0) : frontEnd.RunAutomatedTestPlayBack(0);
        }

        private static ATPDumpState ReadDump()
        {
            // XmlReader.Create throws if the dump file is missing, so callers must check for a
            // dump only after a successful playback.
            using (var reader = XmlReader.Create(DumpFile))
            {
                return (ATPDumpState)new DataContractSerializer(typeof(ATPDumpState)).ReadObject(reader);
            }
        }

        /// <summary>
        /// Writes what the record commands write: a one-part cutlist (material Oak, 20 x 10 part "shelf" outlined on
        /// level OUTSIDE), the definition, a strategy mapping the level to operation opId (the seeded library's contour
        /// when null), and the ATF file pointing at them and at the host's seeded library and machine definition.
        /// </summary>
        private static void RecordJob(string folder, Globals.CabinetProduct product, string atfFile, int? opId = null, string postAllFiles = "0", params string[] moreParts)
        {
            // A 20 by 10 rectangle on level OUTSIDE, the level the strategy below maps.
            Dxf.Write(folder, "shelf", Dxf.Rectangle("OUTSIDE", 20, 10));
            var cutlist = Path.Combine(folder, "cutlist.txt");
            // Mastercam cutlists name the drawing by full path. Other products use the bare name,
            // which the parser resolves against the cutlist's folder, as CutlistTests shows.
            var drawing = product == Globals.CabinetProduct.Mastercam ? Path.Combine(folder, "shelf.dxf") : "shelf.dxf";
            // The extra parts follow the shelf line, so the shelf is always the first part.
            File.WriteAllLines(cutlist, new[] { drawing + ",shelf,10,20,0.75,Oak,1,1,0,0,F" }.Concat(moreParts));

            var definition = new Definition { Product = product };
            definition.MySettings.UseGeometryDepths = "0";
            definition.MySettings.PostAllFiles = postAllFiles;
            var definitionFile = Path.Combine(folder, "definition.xml");
            DefinitionManager.Commit(definitionFile, definition);

            var strategy = new Strategy { OperationsFile = Library, LevelScanFile = Path.Combine(folder, "levels.xml"), StrategyFile = Path.Combine(folder, "strategy.xml") };
            strategy.AddLevel("OUTSIDE");
            // With no opId, operation 1 is used.
            strategy.AddOperation(opId ?? 1);
            using (var writer = XmlWriter.Create(strategy.StrategyFile))
            {
                new DataContractSerializer(typeof(Strategy)).WriteObject(writer, strategy);
            }
            // The ATF file has seven lines, in this order: definition, cutlist, strategy, machine
            // definition, operations library, nesting defaults and level scan file.
            File.WriteAllLines(Path.Combine(SettingsManager.TempDirectory, atfFile), new[]
            {
                definitionFile, cutlist, Path.Combine(folder, "strategy.xml"), Machine, Library,
                Path.Combine(SettingsManager.SharedDirectory, Globals.PathNestingDefx), Path.Combine(folder, "levels.xml")
            });
        }
    }
}
