using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENROVAN.Tests
{
    /// <summary>
    /// Does the host's part once for the test run, as the stand-in's start does: registry keys and a fresh shared folder
    /// seeded with the add-in's shipped data.
    /// </summary>
    public static class Host
    {
        public static readonly string SharedFolder = Prepare();

        private static string Prepare()
        {
            var folder = Path.Combine(Path.GetTempPath(), "fenrovan-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MASTERCAM_SHARED", folder);
            return Mastercam.Program.Install();
        }

        /// <summary>A new empty folder under the temp folder.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "fenrovan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
