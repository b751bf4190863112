using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FENROVAN.ResourceStrings;
using Infragistics.Win.UltraWinGrid;
using Mastercam.Database;
using Mastercam.IO;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Level lists (Shared\ATP\Levels\*.xml): a plain XML list of level names,
    /// &lt;LEVELS&gt;&lt;LEVEL&gt;name&lt;/LEVEL&gt;...&lt;/LEVELS&gt;, and the scan that fills them from
    /// drawings.
    /// </summary>
    public class LevelManager : SingletonBehaviour<LevelManager>
    {
        private const string ListElement = "LEVELS";
        private const string LevelElement = "LEVEL";

        /// <summary>
        /// The level names of a level list in file order; null when the file is missing or is not
        /// a level list.
        /// </summary>
        public static IEnumerable<string> Deserialize(string levelFile)
        {
            if (string.IsNullOrEmpty(levelFile) || !File.Exists(levelFile))
            {
                return null;
            }

            try
            {
                var document = new XmlDocument();
                document.Load(levelFile);
                if (document.DocumentElement?.Name != ListElement)
                {
                    return null;
                }
                return document.DocumentElement.SelectNodes(LevelElement).Cast<XmlNode>().Select(n => n.InnerText).ToList();
            }
            catch (Exception exception)
            {
                UtilityService.Instance.LogMessage(exception);
                return null;
            }
        }

        /// <summary>
        /// Writes the grid's Level column, in grid order, to the level list.
        /// </summary>
        public void UpdateLevelScanFile(string levelFile, UltraGrid grid)
        {
            var levels = new List<string>();
            for (var i = 0; i < grid.Rows.Count; ++i)
            {
                var level = grid.Rows[i].Cells[ApplicationStrings.Level].Value?.ToString();
                if (!string.IsNullOrEmpty(level))
                {
                    levels.Add(level);
                }
            }
            Write(levelFile, levels);
        }

        /// <summary>
        /// Opens each drawing of the scan in the host and returns the distinct level names in the
        /// order found; level "0" is left out when FilterLevel is on. The drawing open before the
        /// scan is opened again afterwards.
        /// </summary>
        public IEnumerable<string> LevelScan(StrategyLevels data)
        {
            var settings = data.Definition.MySettings;
            var files = data.Files ?? Directory.GetFiles(data.FilePath, "*" + settings.SearchMask);
            var filterLevelZero = settings.FilterLevel == "1";
            var previousFile = FileManager.CurrentFileName;
            var levels = new List<string>();
            try
            {
                foreach (var file in files)
                {
                    var path = string.IsNullOrEmpty(data.FilePath) ? file : Path.Combine(data.FilePath, file);
                    if (!FileManager.Open(path))
                    {
                        UtilityService.Instance.LogMessage(new IOException(ApplicationStrings.ErroReadingFileMessage + " " + path));
                        continue;
                    }

                    var numbers = LevelsManager.GetLevelNumbersWithNames() ?? new int[0];
                    foreach (var number in numbers)
                    {
                        var name = LevelsManager.GetLevelName(number);
                        if (string.IsNullOrEmpty(name) || (filterLevelZero && name == "0"))
                        {
                            continue;
                        }
                        if (!levels.Contains(name, StringComparer.OrdinalIgnoreCase))
                        {
                            levels.Add(name);
                        }
                    }
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(previousFile) && File.Exists(previousFile))
                {
                    FileManager.Open(previousFile);
                }
                else
                {
                    FileManager.New(false);
                }
            }
            return levels;
        }

        /// <summary>
        /// Scans as above and writes the names to data.LevelsFile, after the names already in it
        /// when appending. Returns the level list path, or empty when the scan found no level or
        /// failed.
        /// </summary>
        public string LevelScan(bool append, StrategyLevels data)
        {
            try
            {
                var levels = append ? (Deserialize(data.LevelsFile) ?? new List<string>()).ToList() : new List<string>();
                foreach (var level in LevelScan(data))
                {
                    if (!levels.Contains(level, StringComparer.OrdinalIgnoreCase))
                    {
                        levels.Add(level);
                    }
                }
                if (levels.Count == 0)
                {
                    return string.Empty;
                }

                Write(data.LevelsFile, levels);
                return data.LevelsFile;
            }
            catch (Exception exception)
            {
                UtilityService.Instance.LogMessage(exception);
                return string.Empty;
            }
        }

        private static void Write(string levelFile, IEnumerable<string> levels)
        {
            var folder = Path.GetDirectoryName(levelFile);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            using (var writer = XmlWriter.Create(levelFile, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(ListElement);
                foreach (var level in levels)
                {
                    writer.WriteElementString(LevelElement, level);
                }
                writer.WriteEndElement();
            }
        }
    }
}
