/*
 * Describes a saved definition for XML storage. XmlSerializer writes each property under its
 * upper-case element name in Order sequence. The DataMember markers have no names, so the data
 * contract serializer uses the property names instead.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FENROVAN.Code {
    [DataContract(Name = "ATP-DEFINITION")]
    public class Definition : IDefinition {
        /// <summary>
        /// XmlSerializer runs this constructor before reading, so any element missing from the file
        /// keeps these defaults, such as the string "14" for Columns and Kcdw for Product.
        /// DataContractSerializer does not call constructors, so missing members stay null or zero
        /// there.
        /// </summary>
        public Definition() {
            Columns = "14";
            CustomColumns = "FALSE";
            Version = "2020";
            Product = Globals.CabinetProduct.Kcdw;
            MySettings = new Settings();
            CutlistDefinition = new Cutlist();
        }

        [XmlElement(ElementName = "VERSION", Order = 1), DataMember]
        public string Version { get; set; }

        [XmlElement(ElementName = "COLUMNS", Order = 2), DataMember]
        public string Columns { get; set; }

        [XmlElement(ElementName = "CUSTOM-COLUMNS", Order = 3), DataMember]
        public string CustomColumns { get; set; }

        /// <summary>
        /// FilePath is written under the NAME element, while Name itself is left out by both
        /// serializers.
        /// </summary>
        [XmlElement(ElementName = "NAME", Order = 4), DataMember]
        public string FilePath { get; set; }

        [XmlElement(ElementName = "PRODUCT", Order = 5), DataMember]
        public Globals.CabinetProduct Product { get; set; }

        [XmlElement(ElementName = "CUTLIST", Order = 6), DataMember]
        public Cutlist CutlistDefinition { get; set; }

        [XmlElement(ElementName = "SETTINGS", Order = 7), DataMember]
        public Settings MySettings { get; set; }

        [XmlIgnore]
        public string Name { get; set; }
    }
}
