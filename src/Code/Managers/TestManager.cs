/*
 * Records and replays automated nesting tests through a plain text hand-off file in
 * SettingsManager.TempDirectory. The record methods show a dialog, load the chosen strategy
 * through StrategyManager.Deserialize and write one path per line: ATP definition, cutlist,
 * strategy, machine definition, operations database, nesting definition and level file. The
 * playback methods read those lines back in the same order, rebuild a Definition, check that each
 * file exists, turn the cutlist into a DataSet of material and parts tables joined on MaterialId,
 * and pass it to ATFService.ProcessAutomatedTest. MastercamRecord pairs with MastercamPlayBack
 * through ATF_ATP_MCAM.txt, and Record pairs with PlayBack through ATF_ATP.txt, so a change to the
 * line order in one method needs the same change in its partner.
 */
using Mastercam.App.Types;
using Mastercam.IO;
using System;
using System.Data;
using System.IO;
using System.Linq;
using FENROVAN.UI;

namespace FENROVAN.Code.Managers
{
    public class TestManager : SingletonBehaviour<TestManager>
    {
        //Playback any nesting test files
        public MCamReturn MastercamPlayBack()
        {
            // Every failure path returns the value from ATFService.LogError; an exception is
            // logged with its message and then falls through to the generic failure at the end, so
            // that case makes two LogError calls.
            try
            {
                var tempFile = Path.Combine(SettingsManager.TempDirectory, "ATF_ATP_MCAM.txt");
                FileInfo fi = new System.IO.FileInfo(tempFile);
                if (!fi.Exists)
                {
                    return ATFService.Instance.LogError("Could not find file " + tempFile);
                }

                Definition definition;
                string opsDatabase, definitionFile;
                using (System.IO.StreamReader file = new System.IO.StreamReader(fi.FullName))
                {
                    // The first line is the ATP definition path; an empty temp file gives null
                    // here, and File.Exists returns false for null, so that case is logged as not
                    // found.
                    string tempATP = file.ReadLine();
                    if (!File.Exists(tempATP))
                    {
                        return ATFService.Instance.LogError("Could not find file " + tempATP);
                    }
                    // FullPath is set on the shared singleton and then used as the path to read,
                    // so it remains set after playback returns.
                    MasterDefinitionManager.Instance.FullPath = tempATP;
                    definition = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
                    //correct the location of the output folder regardless of location of tempATP
                    definition.MySettings.OutputFolder = Path.Combine(SettingsManager.TempDirectory, "ATP_ATDumpFiles");
                    //overload this value to get the cutlist
                    definition.MySettings.Cutlist = file.ReadLine();
                    // The remaining lines must come in the order the record method wrote them:
                    // strategy, machine definition, operations database, nesting definition; a
                    // line missing at end of file reads as null and fails the existence check
                    // below.
                    definition.MySettings.StrategyPath = file.ReadLine();
                    definition.MySettings.MachineDefinition = file.ReadLine();
                    opsDatabase = file.ReadLine();
                    definitionFile = file.ReadLine();
                }

                //Shutoff the debug mode display
                ATFService.Instance.AutomatedTestingEnabled = true;

                // The testing flag set just above stays on whether or not these checks pass, since
                // this method never turns it off. The message lists all five paths, not just the
                // missing ones, so whoever reads the log must compare them by hand.
                if (!File.Exists(definition.MySettings.Cutlist) || !File.Exists(definition.MySettings.MachineDefinition) || !File.Exists(definition.MySettings.StrategyPath) || !File.Exists(opsDatabase) || !File.Exists(definitionFile))
                {
                    var notfound = "Could not find one or more of the following files:";
                    notfound += System.Environment.NewLine;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.Cutlist;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.MachineDefinition;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.StrategyPath;
                    notfound += System.Environment.NewLine;
                    notfound += opsDatabase;
                    notfound += System.Environment.NewLine;
                    notfound += definitionFile;
                    return ATFService.Instance.LogError(notfound);
                }

                //Create the output folder when missing
                var di = new System.IO.DirectoryInfo(definition.MySettings.OutputFolder);

                // Directory.CreateDirectory also creates any missing parent folders, so the single
                // existence check is enough.
                if (!di.Exists)
                {
                    Directory.CreateDirectory(definition.MySettings.OutputFolder);
                }

                // The table builders below read CutlistManager.Instance.MaterialList and
                // PartsList, so this parse has to run before them; a false return stops before any
                // table is built.
                if (!CutlistManager.Instance.ParseCutlist(definition))
                {
                    return ATFService.Instance.LogError("Failed to successfully parse cutlist " + definition.MySettings.Cutlist);
                }

                var dataSet = new DataSet("Cutlist");

                #region Create Data Tables

                // The parts table is built from the material table looked up by the name
                // MaterialTable; that name and PartsList must match the TableName values the
                // builders assign, or the lookups return null and the next steps throw.
                dataSet.Tables.Add(DataTableManager.Instance.CreateMaterialTable(definition, CutlistManager.Instance.MaterialList));
                dataSet.Tables.Add(DataTableManager.Instance.CreatePartsTable(dataSet.Tables["MaterialTable"], CutlistManager.Instance.PartsList));

                // By ADO.NET default, adding the relation creates a unique constraint on
                // MaterialTable.MaterialId and a foreign key on PartsList.MaterialId, so a
                // duplicate material id, or a part whose material id has no matching row, throws
                // and ends in the catch.
                DataRelation rel = new DataRelation("MaterialOrder", dataSet.Tables["MaterialTable"].Columns["MaterialId"], dataSet.Tables["PartsList"].Columns["MaterialId"]);
                dataSet.Relations.Add(rel);
                #endregion

                var results = ATFService.Instance.ProcessAutomatedTest(dataSet, opsDatabase, definitionFile, definition);
                // Any result other than ErrorExit, not only NoErrors, is reported to the caller as
                // NoErrors.
                if (results != MCamReturn.ErrorExit)
                {
                    return MCamReturn.NoErrors;
                }
            }
            catch (Exception exc)
            {
                ATFService.Instance.LogError("Exception raised in Process Automated Test : " + exc.Message);
            }
            return ATFService.Instance.LogError("Failed to successfully Process Automated Test");
        }
        /// <summary>
        /// Follows the same sequence as MastercamPlayBack but reads ATF_ATP.txt, which Record
        /// writes; it is static, and it builds the parts table from an array copy of the parts
        /// list.
        /// </summary>
        internal static MCamReturn PlayBack()
        {
            try
            {
                var tempFile = Path.Combine(SettingsManager.TempDirectory, "ATF_ATP.txt");
                FileInfo fi = new System.IO.FileInfo(tempFile);
                if (!fi.Exists)
                {
                    return ATFService.Instance.LogError("Could not find file " + tempFile);
                }

                Definition definition;
                string opsDatabase, definitionFile;
                using (System.IO.StreamReader file = new System.IO.StreamReader(fi.FullName))
                {
                    string tempATP = file.ReadLine();
                    if (!File.Exists(tempATP))
                    {
                        return ATFService.Instance.LogError("Could not find file " + tempATP);
                    }
                    MasterDefinitionManager.Instance.FullPath = tempATP;
                    definition = DefinitionManager.Read(MasterDefinitionManager.Instance.FullPath);
                    //correct the location of the output folder regardless of location of tempATP
                    definition.MySettings.OutputFolder = Path.Combine(SettingsManager.TempDirectory, "ATP_ATDumpFiles");
                    // Line order must match what Record writes: cutlist, strategy, machine
                    // definition, operations database, nesting definition.
                    definition.MySettings.Cutlist = file.ReadLine();
                    definition.MySettings.StrategyPath = file.ReadLine();
                    definition.MySettings.MachineDefinition = file.ReadLine();
                    opsDatabase = file.ReadLine();
                    definitionFile = file.ReadLine();
                }

                //Shutoff the debug mode display
                ATFService.Instance.AutomatedTestingEnabled = true;

                // Trailing lines missing from the temp file come back as null and fail here, as do
                // paths that no longer exist.
                if (!File.Exists(definition.MySettings.Cutlist) || !File.Exists(definition.MySettings.MachineDefinition) || !File.Exists(definition.MySettings.StrategyPath) || !File.Exists(opsDatabase) || !File.Exists(definitionFile))
                {
                    var notfound = "Could not find one or more of the following files:";
                    notfound += System.Environment.NewLine;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.Cutlist;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.MachineDefinition;
                    notfound += System.Environment.NewLine;
                    notfound += definition.MySettings.StrategyPath;
                    notfound += System.Environment.NewLine;
                    notfound += opsDatabase;
                    notfound += System.Environment.NewLine;
                    notfound += definitionFile;
                    return ATFService.Instance.LogError(notfound);
                }

                //Create the output folder when missing
                var di = new System.IO.DirectoryInfo(definition.MySettings.OutputFolder);
                if (!di.Exists)
                {
                    Directory.CreateDirectory(definition.MySettings.OutputFolder);
                }

                if (!CutlistManager.Instance.ParseCutlist(definition))
                {
                    return ATFService.Instance.LogError("Failed to successfully parse cutlist " + definition.MySettings.Cutlist);
                }

                var dataSet = new DataSet("Cutlist");
                #region Create Data Tables
                dataSet.Tables.Add(DataTableManager.Instance.CreateMaterialTable(definition, CutlistManager.Instance.MaterialList));
                // ToArray copies PartsList, so the table is built from a snapshot of the list
                // taken at this moment.
                dataSet.Tables.Add(DataTableManager.Instance.CreatePartsTable(dataSet.Tables["MaterialTable"], CutlistManager.Instance.PartsList.ToArray<Part>()));

                DataRelation rel = new DataRelation("MaterialOrder", dataSet.Tables["MaterialTable"].Columns["MaterialId"], dataSet.Tables["PartsList"].Columns["MaterialId"]);
                dataSet.Relations.Add(rel);
                #endregion

                var results = ATFService.Instance.ProcessAutomatedTest(dataSet, opsDatabase, definitionFile, definition);
                if (results != MCamReturn.ErrorExit)
                {
                    return MCamReturn.NoErrors;
                }
            }
            catch (Exception exc)
            {
                // After logging the exception, control reaches the generic failure below, and its
                // LogError value is what the caller gets.
                ATFService.Instance.LogError("Exception raised in Test PlayBack : " + exc.Message);
            }
            return ATFService.Instance.LogError("Failed to successfully Process Automated Test");
        }
        /// <summary>
        /// The dialog must leave StrategyPath set in definition.MySettings; otherwise ErrorExit is
        /// returned and no hand-off file is written.
        /// </summary>
        internal static MCamReturn MastercamRecord(Definition definition)
        {
            try
            {
                using (MastercamView oView = new MastercamView(definition))
                {
                    oView.ShowDialog(WindowService.Instance.MastercamHandle);
                    if (string.IsNullOrEmpty(definition.MySettings.StrategyPath))
                    {
                        return MCamReturn.ErrorExit;
                    }
                    //Read the strategy to get the users selected level and database ops file
                    var strategy = StrategyManager.Deserialize(definition.MySettings.StrategyPath);
                    // A null result from Deserialize throws at this line and is caught below,
                    // while a default Strategy passes through with whatever default paths it
                    // holds.
                    var levelFile = UtilityService.Instance.SwapTokenPath(strategy.LevelScanFile);
                    var opsDatabase = UtilityService.Instance.SwapTokenPath(strategy.OperationsFile);

                    //Always working from the shared nesting definition
                    var definitionFile = Path.Combine(SettingsManager.SharedDirectory, "Nesting\\NESTING.DEFX");

                    //Add the an ATP in temp for this nesting
                    var atpDefinition = Path.Combine(SettingsManager.SharedDirectory, "ATP\\Definitions\\Mastercam.xml");
                    // This name ties the recording to MastercamPlayBack, and StreamWriter replaces
                    // any earlier file of the same name.
                    var tempFile = Path.Combine(SettingsManager.TempDirectory, "ATF_ATP_MCAM.txt");
                    using (StreamWriter file = new StreamWriter(tempFile))
                    {
                        // The order of these writes defines the lines the playback parses: ATP
                        // definition, cutlist, strategy, machine definition, operations database,
                        // nesting definition, level file.
                        file.WriteLine(atpDefinition);
                        // The cutlist line is always MastercamCutlist.txt in the last selected
                        // active directory, not definition.MySettings.Cutlist as in Record.
                        var cl = Path.Combine(definition.MySettings.LastSelectedActiveDirectory, "MastercamCutlist.txt");
                        file.WriteLine(cl);
                        file.WriteLine(definition.MySettings.StrategyPath); 
                        file.WriteLine(definition.MySettings.MachineDefinition); 
                        file.WriteLine(opsDatabase);
                        file.WriteLine(definitionFile);
                        file.WriteLine(levelFile);
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions from the dialog, the strategy read or the file write all end here and
                // return the LogError value instead of NoErrors.
                return ATFService.Instance.LogError("TestManager.Record: " + exc.Message);
            }

            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Same flow as MastercamRecord, using MainView and ATF_ATP.txt, but it runs only when the
        /// definition name differs from Mastercam; if the name equals Mastercam, nothing is shown
        /// or written and NoErrors is returned.
        /// </summary>
        internal static MCamReturn Record(Definition definition)
        {
            try
            {
                //Open Supported Machines dialog for logging
                MasterDefinitionManager.Instance.Name = "KCDw";
                // The name is read back from the singleton after being set, and the same property
                // later picks the ATP definition file, written as that name plus .xml under
                // ATP\Definitions.
                var definitionName = MasterDefinitionManager.Instance.Name;
                if (definitionName != "Mastercam")
                {
                    using (MainView atpView = new MainView(definitionName, definition))
                    {
                        atpView.ShowDialog(WindowService.Instance.MastercamHandle);
                    }
                    // The dialog's result is not checked; only whether it left StrategyPath set
                    // decides whether recording continues.
                    if (string.IsNullOrEmpty(definition.MySettings.StrategyPath))
                    {
                        return MCamReturn.ErrorExit;
                    }
                    //Read the strategy to get the users selected level and database ops file
                    var strategy = StrategyManager.Deserialize(definition.MySettings.StrategyPath);
                    var levelFile = UtilityService.Instance.SwapTokenPath(strategy.LevelScanFile);
                    var opsDatabase = UtilityService.Instance.SwapTokenPath(strategy.OperationsFile);

                    //Always working from the shared nesting definition
                    var definitionFile = Path.Combine(SettingsManager.SharedDirectory, "Nesting\\NESTING.DEFX");

                    //Add the an ATP in temp for this nesting
                    var atpDefinition = Path.Combine(SettingsManager.SharedDirectory, "ATP\\Definitions\\" + MasterDefinitionManager.Instance.Name + ".xml");
                    // StreamWriter replaces any earlier ATF_ATP.txt, which is the file PlayBack
                    // reads.
                    var tempFile = Path.Combine(SettingsManager.TempDirectory, "ATF_ATP.txt");
                    using (StreamWriter file = new StreamWriter(tempFile))
                    {
                        file.WriteLine(atpDefinition);
                        // Unlike MastercamRecord, the cutlist line is the path held in
                        // definition.MySettings.Cutlist, so that value must be set before playback
                        // can find it.
                        file.WriteLine(definition.MySettings.Cutlist);
                        file.WriteLine(definition.MySettings.StrategyPath);
                        file.WriteLine(definition.MySettings.MachineDefinition);
                        file.WriteLine(opsDatabase);
                        file.WriteLine(definitionFile);
                        file.WriteLine(levelFile);
                    }
                }
            }
            catch (Exception exc)
            {
                return ATFService.Instance.LogError("TestManager.Record: " + exc.Message);
            }
            return MCamReturn.NoErrors;
        }
    }
}
