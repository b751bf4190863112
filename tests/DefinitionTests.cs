/*
 * Checks that a definition committed to an XML file reads back with its name and settings, and
 * that the product it reads back depends on the automated-testing flag. With the flag off, the
 * product follows MasterDefinitionManager's Name. With it on, the product stored in the file is
 * kept.
 */
using System.IO;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using Xunit;

namespace FENROVAN.Tests
{
    public class DefinitionTests
    {
        [Fact]
        public void A_committed_definition_reads_back_with_its_settings_and_the_product_of_the_active_configuration()
        {
            // Host.NewFolder gives a fresh temp folder, so the file never meets one from an
            // earlier run.
            var file = Path.Combine(Host.NewFolder(), "Job.xml");
            var definition = new Definition { Name = "Job", Product = Globals.CabinetProduct.Mastercam };
            definition.MySettings.OutputFolder = "/out";
            definition.MySettings.PostAllFiles = "1";
            definition.MySettings.SheetLength = "60";
            DefinitionManager.Commit(file, definition);

            // Both are process-wide singletons, so these assignments carry over to later tests in
            // the run.
            ATFService.Instance.AutomatedTestingEnabled = false;
            MasterDefinitionManager.Instance.Name = "CabinetVision";
            var read = DefinitionManager.Read(file);

            Assert.Equal("Job", read.Name);
            Assert.Equal("/out", read.MySettings.OutputFolder);
            Assert.Equal("1", read.MySettings.PostAllFiles);
            Assert.Equal("60", read.MySettings.SheetLength);
            Assert.Equal(Globals.CabinetProduct.CabinetVision, read.Product);

            // Only the automated tests trust the stored product number.
            ATFService.Instance.AutomatedTestingEnabled = true;
            Assert.Equal(Globals.CabinetProduct.Mastercam, DefinitionManager.Read(file).Product);
            // Turned off again so the flag is left as the first read in this test had it.
            ATFService.Instance.AutomatedTestingEnabled = false;
        }
    }
}
