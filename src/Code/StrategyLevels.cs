/*
 * Bundles a folder to scan, the files to nest, an optional level scan file and the Definition for
 * one level-scanning job.
 */
using System.Runtime.Serialization;

namespace FENROVAN.Code
{
    [DataContract]
    public class StrategyLevels
    {
        public StrategyLevels(string pathToScan, string[] files, Definition definition)
        {
            FilePath = pathToScan;
            Files = files;
            // Without an xml file, the level file is set to empty rather than null.
            LevelsFile = string.Empty;
            Definition = definition;
        }

        public StrategyLevels(string pathToScan, string[] files, string xmlFile, Definition definition)
        {
            FilePath = pathToScan;
            Files = files;
            LevelsFile = xmlFile;
            Definition = definition;
        }

        /// <summary>
        /// This constructor sets only Definition, so the path, file list and level file stay null.
        /// </summary>
        public StrategyLevels(Definition definition)
        {
            Definition = definition;
        }

        /// <summary>
        /// The setters are private, but DataContractSerializer can still fill them when reading.
        /// </summary>
        [DataMember]
        public string FilePath { get; private set; }
        /// <summary>
        /// List of fully qualified file names to nest
        /// </summary>
        [DataMember]
        public string[] Files { get; private set; }
        /// <summary>
        /// Level scan file
        /// </summary>
        [DataMember]
        public string LevelsFile { get; private set; }
        [DataMember]
        public Definition Definition { get; private set; }
    }
}
