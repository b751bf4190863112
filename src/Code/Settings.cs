/*
 * Holds the user's options as one serializable object, mapped to XML elements by XmlElement and to
 * data contracts by DataMember. Most switches are strings holding "1" or "0", and sheet sizes are
 * text, so readers must parse them. Only the two chaining values are typed enums. The constructor
 * supplies the values a new object starts with.
 */
using Mastercam.Database;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FENROVAN.Code
{
    [DataContract]
    public class Settings
    {
        /// <summary>
        /// XmlSerializer calls this constructor before reading, so any element missing from a file
        /// keeps the value set here. DataContractSerializer does not run constructors, so with it,
        /// missing members stay null or zero.
        /// </summary>
        public Settings()
        {
            // Taken from the resource strings, so the default material name follows the UI culture
            // at the moment the object is built.
            DefaultMaterialName = ResourceStrings.ApplicationStrings.DefaultMaterial;
            SaveFile = "1";
            HideNestingDialog = "1";
            // Length and width are kept as text with no unit stored; whoever uses them must parse
            // them.
            SheetLength = "48";
            SheetWidth = "96";
            UseGeometryDepths = "1";
            SetZedTopOfPart = "1";
            TranslateZedToTopOfPart = "0";
            SearchMask = "dxf";
            SheetBarcode = "SHEET-NC-FILE";
            PartBarcode = "PART-NAME";
            UseJobInformation = "1";
            RotateDxf = "0";
            IgnoreEmptyLevels = "0";
            IgnoreBlanked = "0";
            OnionSkin = "0";
            CombineViews = "1";
            CommonEdge = "0";
            OutputNc = "0";
            Nest = "1";
            SingleFileDepth = "0";
            SingleFileConventional = "1";
            DefaultMachineType = "Router";
            // Report headings, job fields and remembered folders start empty rather than null, so
            // string operations on a fresh object do not meet null.
            ReportHeading1 = string.Empty;
            ReportHeading2 = string.Empty;
            ReportHeading3 = string.Empty;
            ReportHeading4 = string.Empty;
            ReportHeading5 = string.Empty;
            OrderDate = string.Empty;
            Invoice = string.Empty;
            DueDate = string.Empty;
            Cutlist = string.Empty;
            LastSelectedActiveDirectory = string.Empty;
            LastSelectedOutputDirectory = string.Empty;
            StrategyPath = string.Empty;
            LastStrategy = string.Empty;
            SaveToFile = "0";
            UseWcs = "1";
            FilterLevel = "0";
            NestParts = "1";
            PostAllFiles = "0";
            MachineDefinition = string.Empty;
            OutputFolder = string.Empty;
            ChainingSortType = ChainManager.SortType.Cartesian;
            ChainingSortOrder = ChainManager.SortOrder.Ascending;
            KeepDrawingOpenAtEndOfProcess = "0";
            DoNotPostNestedDrawing = "0";
            CreateLabelDataForEachPart = "0";
            DoNotSortChains = "0";
            CreatePartStock = "0";
            AllowRotationMastercamOnly = "0";
        }

        /// <summary>
        /// Element names are fixed by XmlElement, so renaming a property keeps XML files readable.
        /// DataMember has no Name, though, so the data contract name follows the property name and
        /// a rename changes it.
        /// </summary>
        [XmlElement(ElementName = "STRATEGY")]
        [DataMember]
        public string StrategyPath { get; set; }

        [XmlElement(ElementName = "OUTPUT-FOLDER")]
        [DataMember]
        public string OutputFolder { get; set; }

        [XmlElement(ElementName = "MACHINE-DEFINITION")]
        [DataMember]
        public string MachineDefinition { get; set; }

        /// <summary>
        /// The element names of the remembered-selection fields start with LAST-, while their
        /// property names do not; search saved files by element name.
        /// </summary>
        [XmlElement(ElementName = "LAST-STRATEGY")]
        [DataMember]
        public string LastStrategy { get; set; }

        [XmlElement(ElementName = "LAST-CUTLIST")]
        [DataMember]
        public string Cutlist { get; set; }

        [XmlElement(ElementName = "LAST-SEL-ACTIVE-DIR")]
        [DataMember]
        public string LastSelectedActiveDirectory { get; set; }

        [XmlElement(ElementName = "LAST-SEL-OUTPUT-FOLDER")]
        [DataMember]
        public string LastSelectedOutputDirectory { get; set; }

        [XmlElement(ElementName = "NESTPARTS")]
        [DataMember]
        public string NestParts { get; set; }

        [XmlElement(ElementName = "SAVE-TO-FILE")]
        [DataMember]
        public string SaveToFile { get; set; }

        [XmlElement(ElementName = "HIDE-NESTING-DIALOG")]
        [DataMember]
        public string HideNestingDialog { get; set; }

        [XmlElement(ElementName = "SHEET-LENGTH")]
        [DataMember]
        public string SheetLength { get; set; }

        [XmlElement(ElementName = "SHEET-WIDTH")]
        [DataMember]
        public string SheetWidth { get; set; }

        [XmlElement(ElementName = "USE-GEOMETRY-DEPTH")]
        [DataMember]
        public string UseGeometryDepths { get; set; }

        /// <summary>
        /// Z-TOP-OF-PART (on by default) and TRANSLATE-Z-TOP-OF-PART (off by default) are separate
        /// switches with similar element names; keep them apart when editing files.
        /// </summary>
        [XmlElement(ElementName = "Z-TOP-OF-PART")]
        [DataMember]
        public string SetZedTopOfPart { get; set; }

        [XmlElement(ElementName = "DEFAULT-MATERIAL-NAME")]
        [DataMember]
        public string DefaultMaterialName { get; set; }

        [XmlElement(ElementName = "SEARCH-MASK")]
        [DataMember]
        public string SearchMask { get; set; }

        [XmlElement(ElementName = "SHEET-BARCODE")]
        [DataMember]
        public string SheetBarcode { get; set; }

        [XmlElement(ElementName = "PART-BARCODE")]
        [DataMember]
        public string PartBarcode { get; set; }

        /// <summary>
        /// Each of the five report headings has its own element, HEADING-1 to HEADING-5, and all
        /// start empty.
        /// </summary>
        [XmlElement(ElementName = "HEADING-1")]
        [DataMember]
        public string ReportHeading1 { get; set; }

        [XmlElement(ElementName = "HEADING-2")]
        [DataMember]
        public string ReportHeading2 { get; set; }

        [XmlElement(ElementName = "HEADING-3")]
        [DataMember]
        public string ReportHeading3 { get; set; }

        [XmlElement(ElementName = "HEADING-4")]
        [DataMember]
        public string ReportHeading4 { get; set; }

        [XmlElement(ElementName = "HEADING-5")]
        [DataMember]
        public string ReportHeading5 { get; set; }

        [XmlElement(ElementName = "ORDER-DATE")]
        [DataMember]
        public string OrderDate { get; set; }

        [XmlElement(ElementName = "DUE-DATE")]
        [DataMember]
        public string DueDate { get; set; }

        [XmlElement(ElementName = "USE-JOB-INFORMATION")]
        [DataMember]
        public string UseJobInformation { get; set; }

        [XmlElement(ElementName = "ROTATE-DXF")]
        [DataMember]
        public string RotateDxf { get; set; }

        [XmlElement(ElementName = "IGNORE-EMPTY-LEVELS")]
        [DataMember]
        public string IgnoreEmptyLevels { get; set; }

        [XmlElement(ElementName = "ONION-SKIN")]
        [DataMember]
        public string OnionSkin { get; set; }

        [XmlElement(ElementName = "COMMON-EDGE")]
        [DataMember]
        public string CommonEdge { get; set; }

        [XmlElement(ElementName = "OUTPUT-NC")]
        [DataMember]
        public string OutputNc { get; set; }

        [XmlElement(ElementName = "SAVE-FILE")]
        [DataMember]
        public string SaveFile { get; set; }

        /// <summary>
        /// NEST and NESTPARTS are separate elements, and both default to "1".
        /// </summary>
        [XmlElement(ElementName = "NEST")]
        [DataMember]
        public string Nest { get; set; }

        [XmlElement(ElementName = "SINGLE-FILE-DEPTH")]
        [DataMember]
        public string SingleFileDepth { get; set; }

        [XmlElement(ElementName = "SINGLE-FILE-CONVENTIONAL")]
        [DataMember]
        public string SingleFileConventional { get; set; }

        [XmlElement(ElementName = "DEFAULT-MACHINE-TYPE")]
        [DataMember]
        public string DefaultMachineType { get; set; }

        [XmlElement(ElementName = "FILTER-LEVEL")]
        [DataMember]
        public string FilterLevel { get; set; }

        /// <summary>
        /// COMBINEVIEWS and USEWCS have no hyphen, unlike most element names here, so hand-written
        /// files must use exactly these spellings.
        /// </summary>
        [XmlElement(ElementName = "COMBINEVIEWS")]
        [DataMember]
        public string CombineViews { get; set; }

        [XmlElement(ElementName = "USEWCS")]
        [DataMember]
        public string UseWcs { get; set; }

        [XmlElement(ElementName = "IGNORE-BLANKED")]
        [DataMember]
        public string IgnoreBlanked { get; set; }

        /// <summary>
        /// Element POSTALL maps to PostAllFiles, which defaults to "0".
        /// </summary>
        [XmlElement(ElementName = "POSTALL")]
        [DataMember]
        public string PostAllFiles { get; set; }

        [XmlElement(ElementName = "INVOICE")]
        [DataMember]
        public string Invoice { get; set; }

        [XmlElement(ElementName = "TRANSLATE-Z-TOP-OF-PART")]
        [DataMember]
        public string TranslateZedToTopOfPart { get; set; }

        /// <summary>
        /// XmlSerializer writes enum values by member name, so renaming a SortType or SortOrder
        /// member stops saved files from reading back. The defaults are Cartesian and Ascending.
        /// </summary>
        [XmlElement(ElementName = "CHAINING-SORTTYPE")]
        [DataMember]
        public ChainManager.SortType ChainingSortType { get; set; }

        [XmlElement(ElementName = "CHAINING-SORTORDER")]
        [DataMember]
        public ChainManager.SortOrder ChainingSortOrder { get; set; }

        [XmlElement(ElementName = "KEEP-OPEN-AT-END-PROCESS")]
        [DataMember]
        public string KeepDrawingOpenAtEndOfProcess { get; set; }

        [XmlElement(ElementName = "DO-NOT-POST-NESTED-DRAWING")]
        [DataMember]
        public string DoNotPostNestedDrawing { get; set; }

        [XmlElement(ElementName = "CREATE-LABEL-DATA-FOR-EACH-PART")]
        [DataMember]
        public string CreateLabelDataForEachPart { get; set; }

        [XmlElement(ElementName = "DO-NOT-SORT-CHAINS")]
        [DataMember]
        public string DoNotSortChains { get; set; }

        [XmlElement(ElementName = "CREATE-PART-STOCK")]
        [DataMember]
        public string CreatePartStock { get; set; }

        /// <summary>
        /// The element name drops the "Only" of the property name; the default is "0".
        /// </summary>
        [XmlElement(ElementName = "ALLOW-ROTATION-MASTERCAM")]
        [DataMember]
        public string AllowRotationMastercamOnly { get; set; }
    }

}
