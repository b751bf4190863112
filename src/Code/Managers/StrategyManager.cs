/*
 * Saves and loads Strategy objects as XML files. Serialize passes the strategy's three file paths
 * through UtilityService.SetTokenPath, picking the operations file type from the running Mastercam
 * product, then writes the object with a DataContractSerializer. Deserialize first scans the file
 * as a flat list of key elements carrying Name and Value attributes. Only when that scan yields no
 * levels does it reread the file in the DataContract form that Serialize writes. Both show
 * exceptions in a Mastercam dialog unless automated testing is enabled, and neither rethrows.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace FENROVAN.Code.Managers
{
    public class StrategyManager : SingletonBehaviour<StrategyManager>
    {
        /// <summary>
        /// Changes the caller's object: after the call its path properties keep the values returned
        /// by SetTokenPath, so code reusing the same instance in memory sees those values, not the
        /// paths it passed in.
        /// </summary>
        internal static void Serialize(Strategy strategy, String file)
        {
            try
            {
                strategy.LevelScanFile = UtilityService.Instance.SetTokenPath(strategy.LevelScanFile, Globals.FileType.Level);
                strategy.StrategyFile = UtilityService.Instance.SetTokenPath(strategy.StrategyFile, Globals.FileType.Strategy);
                // Only Mill, Router, Wire and Lathe choose an operations file type; for any other
                // product OperationsFile is written unchanged.
                switch (Mastercam.Support.Configuration.GetCurrentProduct())
                {
                    case Mastercam.Database.Types.ProductType.Mill:
                        strategy.OperationsFile = UtilityService.Instance.SetTokenPath(strategy.OperationsFile, Globals.FileType.MillOps);
                        break;
                    case Mastercam.Database.Types.ProductType.Router:
                        strategy.OperationsFile = UtilityService.Instance.SetTokenPath(strategy.OperationsFile, Globals.FileType.RouterOps);
                        break;
                    case Mastercam.Database.Types.ProductType.Wire:
                        strategy.OperationsFile = UtilityService.Instance.SetTokenPath(strategy.OperationsFile, Globals.FileType.WireOps);
                        break;
                    case Mastercam.Database.Types.ProductType.Lathe:
                        strategy.OperationsFile = UtilityService.Instance.SetTokenPath(strategy.OperationsFile, Globals.FileType.LatheOps);
                        break;
                }
                // Output is UTF-8 and indented; the nested using blocks flush and dispose the
                // dictionary writer before the underlying writer.
                using (XmlWriter writer = XmlWriter.Create(file, new XmlWriterSettings() { Encoding = System.Text.Encoding.UTF8, CloseOutput = false, Indent = true }))
                {
                    using (XmlDictionaryWriter xmlDictionaryWriter = XmlDictionaryWriter.CreateDictionaryWriter(writer))
                    {
                        DataContractSerializer dataContractSerializer = new DataContractSerializer(typeof(Strategy));

                        dataContractSerializer.WriteObject(xmlDictionaryWriter, strategy);
                    }
                }
            }
            catch (Exception exc)
            {
                // The caller gets no signal that saving failed; the only report is a dialog, and
                // even that is suppressed during automated test runs.
                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    Mastercam.IO.DialogManager.Exception(UtilityService.Instance.GetMastercamException(exc));
                }
            }
        }
        /// <summary>
        /// Because exceptions are caught, the result is whatever has been built when the failure
        /// happens, which may be the untouched default Strategy.
        /// </summary>
        internal static Strategy Deserialize(String filename)
        {
            //default
            Strategy strategy = new Strategy();

            try
            {
                using (XmlTextReader reader = new XmlTextReader(filename))
                {
                    // Clearing XmlResolver stops the reader from fetching external DTDs or
                    // entities that the file refers to.
                    reader.XmlResolver = null;
                    string attrValue;
                    int operation;
                    while (reader.Read())
                    {
                        // The check ignores letter case and runs on every node the reader visits,
                        // including end elements, for which GetAttribute returns null.
                        if (reader.Name.ToLower() == "key")
                        {
                            string attrName = reader.GetAttribute("Name");
                            // The exact names are matched before the default branch, so
                            // LevelsFiles and OperationsFile set the path properties and are not
                            // added as a level or parsed as an operation, even though they contain
                            // Levels and Operations.
                            switch (attrName)
                            {
                                case "StrategyFile":
                                    attrValue = reader.GetAttribute("Value");
                                    strategy.StrategyFile = UtilityService.Instance.SwapTokenPath(attrValue);
                                    break;
                                case "LevelsFiles":
                                    attrValue = reader.GetAttribute("Value");
                                    strategy.LevelScanFile = UtilityService.Instance.SwapTokenPath(attrValue);
                                    break;
                                case "OperationsFile":
                                    attrValue = reader.GetAttribute("Value");
                                    strategy.OperationsFile = UtilityService.Instance.SwapTokenPath(attrValue);
                                    break;
                                default:
                                    // Any other name containing Levels, for example Levels3, adds
                                    // its Value as a level; the null checks cover end elements and
                                    // keys that have no Name attribute.
                                    if (attrName != null && attrName.Contains("Levels"))
                                    {
                                        attrValue = reader.GetAttribute("Value");
                                        strategy.AddLevel(attrValue);
                                    }
                                    else if (attrName != null && attrName.Contains("Operations"))
                                    {
                                        attrValue = reader.GetAttribute("Value");
                                        // Values that are not integers, including an empty or
                                        // missing Value, are skipped without any error.
                                        if (int.TryParse(attrValue, out operation))
                                        {
                                            strategy.AddOperation(operation);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
                //If there is nothing in the list then could not found the levels, so assume the file is an ATP
                if (strategy.GetLevels().Count == 0)
                {
                    // The file is opened again from the start because the first reader has already
                    // been disposed; FileShare.Read lets other readers keep it open meanwhile.
                    using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The default reader quotas apply, so strings, arrays or nesting beyond
                        // those limits make ReadObject throw, and the catch below absorbs that.
                        using (XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, new XmlDictionaryReaderQuotas()))
                        {
                            DataContractSerializer ser = new DataContractSerializer(typeof(Strategy));
                            // If the object read is not a Strategy, the as cast yields null, and
                            // that null is what the method returns.
                            strategy = ser.ReadObject(reader) as Strategy;
                            if (strategy != null)
                            {
                                // Paths stored by Serialize are passed back through SwapTokenPath,
                                // just as the key scan above does for each value.
                                strategy.StrategyFile = UtilityService.Instance.SwapTokenPath(strategy.StrategyFile);
                                strategy.LevelScanFile = UtilityService.Instance.SwapTokenPath(strategy.LevelScanFile);
                                strategy.OperationsFile = UtilityService.Instance.SwapTokenPath(strategy.OperationsFile);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (!ATFService.Instance.AutomatedTestingEnabled)
                {
                    Mastercam.IO.DialogManager.Exception(UtilityService.Instance.GetMastercamException(exc));
                }
            }
            return strategy;
        }
    }
}
