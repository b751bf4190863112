using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using FENROVAN.AT;
using Infragistics.Win.UltraWinGrid;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.IO.Types;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Automated testing: while enabled, the add-in shows no dialogs, and a recorded job is run
    /// headless through the same pipeline as the screens' OK button, then dumped for comparison.
    /// </summary>
    public class ATFService : SingletonBehaviour<ATFService>
    {
        public bool AutomatedTestingEnabled { get; set; }

        /// <summary>
        /// Logs the message to the host's event log and returns the failure code.
        /// </summary>
        public MCamReturn LogError(string message)
        {
            return SingletonBehaviour<UtilityService>.Instance.LogAutomatedTestError(message, MessageSeverityType.Error);
        }

        /// <summary>
        /// Processes the cutlist DataSet (MaterialTable, PartsList, relation MaterialOrder) as the
        /// OK button does, then writes the files found in each material's output folder to
        /// Globals.AutomatedTestingDumpFile under the temp folder. ErrorExit when the run fails.
        /// </summary>
        public MCamReturn ProcessAutomatedTest(DataSet dataSet, string opsDatabase, string definitionFile, Definition definition)
        {
            if (dataSet == null || definition == null || !File.Exists(opsDatabase) || !File.Exists(definitionFile))
            {
                LogError("Automated test is missing its data set, definition, operations library or nesting file.");
                return MCamReturn.ErrorExit;
            }

            AutomatedTestingEnabled = true;
            var outputFolder = definition.MySettings.OutputFolder;
            var dumpFile = Path.Combine(SettingsManager.TempDirectory, Globals.AutomatedTestingDumpFile);
            // Output of earlier runs is cleared so the dump lists only this run's files.
            if (File.Exists(dumpFile))
            {
                File.Delete(dumpFile);
            }
            if (Directory.Exists(outputFolder))
            {
                foreach (var folder in Directory.GetDirectories(outputFolder))
                {
                    Directory.Delete(folder, true);
                }
            }

            using (var grid = new UltraGrid())
            {
                grid.DataSource = dataSet;
                if (SingletonBehaviour<ATPManager>.Instance.Process(grid, definition) != MCamReturn.NoErrors)
                {
                    LogError("Automated test failed to process " + definition.MySettings.Cutlist);
                    return MCamReturn.ErrorExit;
                }
            }

            // Process has filled in the output paths of the grid's material objects.
            var state = new ATPDumpState();
            foreach (var material in dataSet.Tables["MaterialTable"].Rows.Cast<DataRow>().Select(r => r["TheMaterialObject"] as Material).Where(m => m != null))
            {
                state.ATPDumpInfo.Add(new ATPDumpInfo { Dump = CreateDump(material) });
            }

            Directory.CreateDirectory(Path.GetDirectoryName(dumpFile));
            using (var writer = XmlWriter.Create(dumpFile, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(ATPDumpState)).WriteObject(writer, state);
            }
            return MCamReturn.NoErrors;
        }

        private static ATPDump CreateDump(Material material)
        {
            var folder = material.SafeOutputFolder;
            var files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToList() : new System.Collections.Generic.List<string>();
            MastercamFile Find(params string[] extensions) => new MastercamFile
            {
                FilePath = files.Where(f => extensions.Any(e => string.Equals(Path.GetExtension(f), "." + e, StringComparison.OrdinalIgnoreCase))).ToList()
            };

            var dump = new ATPDump
            {
                DumpDirectory = folder,
                MastercamFile = Find(Globals.ExtMcx, Globals.ExtEducational),
                NCIFile = Find(Globals.ExtNci),
                NCFile = Find(Globals.ExtNc),
                BitmapFile = Find(Globals.ExtBmp),
                PostErrorFile = Find(Globals.ExtErr),
                ReportXmlFilePath = File.Exists(material.ReportFilePath) ? material.ReportFilePath : string.Empty,
                NestingINIFilePath = File.Exists(material.NestListFilePath) ? material.NestListFilePath : string.Empty
            };
            dump.MCXFileCount = dump.MastercamFile.FilePath.Count;
            dump.NCIFileCount = dump.NCIFile.FilePath.Count;
            dump.NCFileCount = dump.NCFile.FilePath.Count;
            dump.BitmapFileCount = dump.BitmapFile.FilePath.Count;
            dump.PostErroFileCount = dump.PostErrorFile.FilePath.Count;
            return dump;
        }
    }
}
