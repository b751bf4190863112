/*
 * Holds a set of string settings for a cut list, readable and writable by both XmlSerializer and
 * DataContractSerializer. The constructor gives each named column a distinct numeric string, "0"
 * through "23", and sets the three prefix values. Every property is plain get/set with no checks,
 * so callers may replace any value, including with null or with a string that is not a number.
 */
namespace FENROVAN.Code {
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// DataContractSerializer does not run the constructor when it reads, so a member missing from
    /// the data stays null there. XmlSerializer does call the parameterless constructor first, so a
    /// missing element keeps its default.
    /// </summary>
    [DataContract]
    public class Cutlist
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. The strings are assigned in
        /// the order written, not in property declaration order: Length gets "2" and Width "3".
        /// </summary>
        public Cutlist() {
            File = "0";
            Name = "1";
            Length = "2";
            Width = "3";
            Thickness = "4";
            Masterial = "5";
            Unit = "6";
            Quantity = "7";
            Grain = "8";
            Mirror = "9";
            Face = "10";
            FullPath = "11";
            Priority = "12";
            Include = "13";
            CustomColumn1 = "14";
            CustomColumn2 = "15";
            CustomColumn3 = "16";
            CustomColumn4 = "17";
            CustomColumn5 = "18";
            CustomColumn6 = "19";
            CustomColumn7 = "20";
            CustomColumn8 = "21";
            CustomColumn9 = "22";
            CustomColumn10 = "23";
            // The three prefix settings are stored as strings too; PreffixRows holds the text "4",
            // not an int, so any reader must parse it.
            Preffix = "^";
            PreffixRows = "4";
            PreffixDelimeter = ":";
        }

        /// <summary>
        /// The XML element name is fixed here, but the DataMember name is the property name.
        /// Renaming a property keeps XML files readable and breaks data written by
        /// DataContractSerializer.
        /// </summary>
        [XmlElement(ElementName = "FILE")]
        [DataMember]
        public string File { get; set; }

        [XmlElement(ElementName = "NAME")]
        [DataMember]
        public string Name { get; set; }

        [XmlElement(ElementName = "WIDTH")]
        [DataMember]
        public string Width { get; set; }

        [XmlElement(ElementName = "LENGTH")]
        [DataMember]
        public string Length { get; set; }

        [XmlElement(ElementName = "THICKNESS")]
        [DataMember]
        public string Thickness { get; set; }

        /// <summary>
        /// Stored as "MATERIAL" in XML and as "Masterial" in data-contract output.
        /// </summary>
        [XmlElement(ElementName = "MATERIAL")]
        [DataMember]
        public string Masterial { get; set; }

        [XmlElement(ElementName = "UNIT")]
        [DataMember]
        public string Unit { get; set; }

        [XmlElement(ElementName = "QUANTITY")]
        [DataMember]
        public string Quantity { get; set; }

        [XmlElement(ElementName = "GRAIN")]
        [DataMember]
        public string Grain { get; set; }

        [XmlElement(ElementName = "MIRROR")]
        [DataMember]
        public string Mirror { get; set; }

        [XmlElement(ElementName = "FACE")]
        [DataMember]
        public string Face { get; set; }

        /// <summary>
        /// The constructor never sets this one, so it is null on a new instance, and XmlSerializer
        /// writes no element for a null string.
        /// </summary>
        [XmlElement(ElementName = "FACEDEPENDENCY")]
        [DataMember]
        public string FaceDependent { get; set; }

        [XmlElement(ElementName = "FULL-PATH-TO-FILE")]
        [DataMember]
        public string FullPath { get; set; }

        [XmlElement(ElementName = "PRIORITY")]
        [DataMember]
        public string Priority { get; set; }

        [XmlElement(ElementName = "INCLUDE")]
        [DataMember]
        public string Include { get; set; }

        [XmlElement(ElementName = "CUSTOM-1")]
        [DataMember]
        public string CustomColumn1 { get; set; }

        [XmlElement(ElementName = "CUSTOM-2")]
        [DataMember]
        public string CustomColumn2 { get; set; }

        [XmlElement(ElementName = "CUSTOM-3")]
        [DataMember]
        public string CustomColumn3 { get; set; }

        [XmlElement(ElementName = "CUSTOM-4")]
        [DataMember]
        public string CustomColumn4 { get; set; }

        [XmlElement(ElementName = "CUSTOM-5")]
        [DataMember]
        public string CustomColumn5 { get; set; }

        [XmlElement(ElementName = "CUSTOM-6")]
        [DataMember]
        public string CustomColumn6 { get; set; }

        [XmlElement(ElementName = "CUSTOM-7")]
        [DataMember]
        public string CustomColumn7 { get; set; }

        [XmlElement(ElementName = "CUSTOM-8")]
        [DataMember]
        public string CustomColumn8 { get; set; }

        [XmlElement(ElementName = "CUSTOM-9")]
        [DataMember]
        public string CustomColumn9 { get; set; }

        [XmlElement(ElementName = "CUSTOM-10")]
        [DataMember]
        public string CustomColumn10 { get; set; }

        [XmlElement(ElementName = "CUTLIST-PREFIX")]
        [DataMember]
        public string Preffix { get; set; }

        [XmlElement(ElementName = "CUTLIST-PREFIX-ROWS")]
        [DataMember]
        public string PreffixRows { get; set; }

        [XmlElement(ElementName = "CUTLIST-PREFIX-DELIMETER")]
        [DataMember]
        public string PreffixDelimeter { get; set; }
    }
}
