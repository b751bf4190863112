/*
 * Checks that MasterDefinitionManager stores the chosen configuration in the master file and that
 * a fresh instance reads it back. Masters naming nothing readable must fail to read.
 * DigitalSignatureVerifier must refuse both a missing file and the test assembly. The tests write
 * MastercamSettings.AtpMasterFile directly, so they share that file.
 */
using System.IO;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.Code.Services;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The active configuration as CMainFrontEnd.Initialize finds it (FindMasterDefinition, MasterExists, Read) after
    /// the configuration list commits a choice, and the signature gate before launching another program.
    /// </summary>
    public class ConfigurationTests
    {
        public ConfigurationTests()
        {
            _ = Host.SharedFolder;
        }

        [Fact]
        public void A_chosen_configuration_is_remembered_by_the_next_command()
        {
            // Deleting the master first makes the first manager start with no master at all.
            File.Delete(MastercamSettings.AtpMasterFile);
            var first = new MasterDefinitionManager();
            first.FindMasterDefinition();
            Assert.False(first.MasterExists());

            var definitionFile = Path.Combine(MastercamSettings.SharedDefinitionsFolder, "CabinetVision.xml");
            if (!File.Exists(definitionFile))
            {
                // The empty definition is written only when none exists, so an existing
                // CabinetVision.xml is left as it is.
                DefinitionManager.Commit(definitionFile, new Definition());
            }
            first.Commit("CabinetVision");

            // A second instance stands for the next command and must find the committed choice
            // from the file alone.
            var next = new MasterDefinitionManager();
            next.FindMasterDefinition();
            Assert.True(next.MasterExists());
            Assert.True(next.Read());
            Assert.Equal("CabinetVision", next.Name);
            Assert.Equal(definitionFile, next.FullPath);
            Assert.Equal(first.FullPath, next.FullPath);
        }

        /// <summary>
        /// The cases are truncated XML, an empty name, and a name for which no definition file is
        /// expected.
        /// </summary>
        [Theory]
        [InlineData("<ATP-MASTER><NAME>KCDw</NAME>")]
        [InlineData("<ATP-MASTER><NAME></NAME></ATP-MASTER>")]
        [InlineData("<ATP-MASTER><NAME>Deleted configuration</NAME></ATP-MASTER>")]
        public void A_master_that_names_no_readable_configuration_fails_to_read(string master)
        {
            File.WriteAllText(MastercamSettings.AtpMasterFile, master);
            var manager = new MasterDefinitionManager();
            manager.FindMasterDefinition();

            // The master file exists, so MasterExists passes, but Read must fail and leave Name
            // null.
            Assert.True(manager.MasterExists());
            Assert.False(manager.Read());
            Assert.Null(manager.Name);
        }

        [Fact]
        public void Only_a_trusted_signature_passes_the_launch_gate()
        {
            // The path is quoted as on a command line, and it names a file that does not exist in
            // the fresh folder.
            Assert.False(DigitalSignatureVerifier.HasValidSignature("\"" + Path.Combine(Host.NewFolder(), "ActiveReports_Viewer.exe") + "\""));
            Assert.False(DigitalSignatureVerifier.HasValidSignature("\"" + typeof(ConfigurationTests).Assembly.Location + "\""));
        }
    }
}
