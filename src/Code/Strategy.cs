/*
 * Describes a nesting strategy: three file names plus lists of level names and operation ids, with
 * Rows and SelectedRow kept out of XML.
 */
using System.Collections;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FENROVAN.Code
{
    [DataContract(Name = "Strategy")]
    public class Strategy
    {
        public Strategy()
        {
            Rows = 0;
            // -1 lies below any row index and marks no selection; the other constructor takes the
            // selection directly.
            SelectedRow = -1;
        }

        public Strategy(int selected)
        {
            Rows = 0;
            SelectedRow = selected;
        }

        [XmlIgnore]
        public int Rows { get; set; }
        [XmlIgnore]
        public int SelectedRow { get; set; }

        [XmlAttribute]
        [DataMember(Name = "StrategyFile")]
        public string StrategyFile { get; set; }
        [XmlAttribute]
        [DataMember(Name = "LevelScanFile")]
        public string LevelScanFile { get; set; }
        [XmlAttribute]
        [DataMember(Name = "OperationsFile")]
        public string OperationsFile { get; set; }
        /// <summary>
        /// DataContractSerializer includes these private fields through DataMember but does not run
        /// field initializers. After reading they can be null, which is why the Add methods
        /// recreate them.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "Levels")]
        private ArrayList levelsList = new ArrayList();
        [XmlAttribute]
        [DataMember(Name = "Operations")]
        private ArrayList operationsList = new ArrayList();

        public ArrayList GetLevels()
        {
            return levelsList;
        }

        public ArrayList GetOperationsList()
        {
            return operationsList;
        }

        public void AddLevel(string level)
        {
            if (levelsList == null)
            {
                levelsList = new ArrayList();
            }
            levelsList.Add(level);
        }

        public void AddOperation(int id)
        {
            if (operationsList == null)
            {
                operationsList = new ArrayList();
            }
            operationsList.Add(id);
        }

        /// <summary>
        /// Treats id as a position in the operations list and returns the int stored there; an id
        /// outside the list throws.
        /// </summary>
        public int GetOperationIndex(int id)
        {
            return (int)operationsList[id];
        }
    }
}
