using System;
using System.IO;
using System.Xml;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// The active configuration: its name (a definition file name without .xml) is kept in the
    /// master file, MastercamSettings.AtpMasterFile, and the definition itself lives in
    /// MastercamSettings.SharedDefinitionsFolder.
    /// </summary>
    public class MasterDefinitionManager : SingletonBehaviour<MasterDefinitionManager>
    {
        private const string RootElement = "ATP-MASTER";
        private const string NameElement = "NAME";
        private bool masterExists;

        /// <summary>
        /// Takes the active configuration from the master file where one exists, so that every
        /// command knows it, also one that does not go through CMainFrontEnd.Initialize.
        /// </summary>
        public MasterDefinitionManager()
        {
            FindMasterDefinition();
            if (masterExists)
            {
                Read();
            }
        }

        public string Name { get; set; }

        public string FullPath { get; set; }

        public void FindMasterDefinition()
        {
            masterExists = File.Exists(MastercamSettings.AtpMasterFile);
        }

        public bool MasterExists()
        {
            return masterExists;
        }

        /// <summary>
        /// Loads Name and FullPath from the master file; false when the master cannot be read,
        /// names no configuration, or names one whose definition file is gone.
        /// </summary>
        public bool Read()
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(MastercamSettings.AtpMasterFile);
                var name = doc.DocumentElement?.Name == RootElement ? doc.DocumentElement[NameElement]?.InnerText : null;
                if (string.IsNullOrEmpty(name))
                {
                    return false;
                }
                var fullPath = DefinitionPath(name);
                if (!File.Exists(fullPath))
                {
                    return false;
                }
                Name = name;
                FullPath = fullPath;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes name the active configuration and writes the master file, so the next command
        /// starts with it.
        /// </summary>
        public void Commit(string name)
        {
            Name = name;
            FullPath = DefinitionPath(name);
            Directory.CreateDirectory(MastercamSettings.SharedAtpFolder);
            using (var writer = XmlWriter.Create(MastercamSettings.AtpMasterFile, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(RootElement);
                writer.WriteElementString(NameElement, name);
                writer.WriteEndElement();
            }
            masterExists = true;
        }

        private static string DefinitionPath(string name)
        {
            return Path.Combine(MastercamSettings.SharedDefinitionsFolder, name + ".xml");
        }
    }
}
