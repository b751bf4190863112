/*
 * Saves a Definition to an XML file and loads one back, element by element. Commit writes a root
 * ATP-DEFINITION element holding top-level values, a CUTLIST section and a SETTINGS section. Read
 * walks the same tree and switches on element names, so the order of elements in the file does not
 * matter and unknown elements are skipped. Most values pass through as raw strings. The chaining
 * sort settings go through enum names, and the product is normally taken from the shared
 * MasterDefinitionManager and UtilityService singletons rather than from the file, so the two
 * methods only round-trip fully when automated testing is enabled.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Mastercam.Database;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Holds no state of its own; each call works only on the Definition and file path it is given,
    /// plus the singletons Read consults.
    /// </summary>
    public static class DefinitionManager
    {
        /// <summary>
        /// The xml parameter is a file path, not XML text: XmlTextWriter opens that file, creating
        /// it or truncating an existing one, and writes the whole definition in one pass.
        /// </summary>
        internal static void Commit(string xml, Definition definition)
        {
            // Encoding.Unicode writes UTF-16 with a byte order mark, which XmlDocument.Load in
            // Read detects, so the file reads back without naming an encoding. The using block
            // disposes the writer, which closes the root element left open below and flushes the
            // file.
            using (var tw = new XmlTextWriter(xml, System.Text.Encoding.Unicode))
            {
                // Indented output puts each element on its own line. Read is unaffected, because
                // XmlDocument drops that insignificant whitespace by default.
                tw.Formatting = Formatting.Indented;
                tw.WriteStartDocument();

                // Only the top-level elements written inside this root are read back. Read looks
                // for this exact tag name, so renaming it here without renaming it there makes
                // Read return an unfilled Definition.
                tw.WriteStartElement("ATP-DEFINITION");		                 
                    // The version is a fixed literal. Read has no case for VERSION, so it is
                    // written for the file's readers only and never affects a loaded Definition.
                    tw.WriteElementString("VERSION", "2020");
                    // WriteElementString writes nothing inside the element when the value is null
                    // or empty. Either way Read gets back an empty string, so a null property
                    // comes back as "".
                    tw.WriteElementString("COLUMNS", definition.Columns);
                    tw.WriteElementString("CUSTOM-COLUMNS", definition.CustomColumns);
                    tw.WriteElementString("NAME", definition.Name);
                    // The enum is stored as its underlying integer, formatted with the current
                    // culture. Read parses it with int.Parse, which also uses the current culture,
                    // so the two match when saved and loaded on the same machine.
                    tw.WriteElementString("PRODUCT", ((int)(definition.Product)).ToString(CultureInfo.CurrentCulture));

                    // Groups the cutlist column settings under one element. Read matches its
                    // children by name inside a nested switch, so their order here (WIDTH before
                    // LENGTH, for instance) need not follow Read's case order.
                    tw.WriteStartElement("CUTLIST");
                        tw.WriteElementString("FILE", definition.CutlistDefinition.File);
                        tw.WriteElementString("NAME", definition.CutlistDefinition.Name);
                        tw.WriteElementString("WIDTH", definition.CutlistDefinition.Width);
                        tw.WriteElementString("LENGTH", definition.CutlistDefinition.Length);
                        tw.WriteElementString("THICKNESS", definition.CutlistDefinition.Thickness);
                        // The element name is MATERIAL while the property is Masterial; Read maps
                        // the same pair, so both sides must change together.
                        tw.WriteElementString("MATERIAL", definition.CutlistDefinition.Masterial);
                        tw.WriteElementString("UNIT", definition.CutlistDefinition.Unit);
                        tw.WriteElementString("QUANTITY", definition.CutlistDefinition.Quantity);
                        tw.WriteElementString("GRAIN", definition.CutlistDefinition.Grain);
                        tw.WriteElementString("MIRROR", definition.CutlistDefinition.Mirror);
                        tw.WriteElementString("FACE", definition.CutlistDefinition.Face);
                        tw.WriteElementString("FULL-PATH-TO-FILE", definition.CutlistDefinition.FullPath);
                        tw.WriteElementString("PRIORITY", definition.CutlistDefinition.Priority);
                        tw.WriteElementString("INCLUDE", definition.CutlistDefinition.Include);
                        // Ten numbered custom column slots, each paired with its own CustomColumnN
                        // property in Read.
                        tw.WriteElementString("CUSTOM-1", definition.CutlistDefinition.CustomColumn1);
                        tw.WriteElementString("CUSTOM-2", definition.CutlistDefinition.CustomColumn2);
                        tw.WriteElementString("CUSTOM-3", definition.CutlistDefinition.CustomColumn3);
                        tw.WriteElementString("CUSTOM-4", definition.CutlistDefinition.CustomColumn4);
                        tw.WriteElementString("CUSTOM-5", definition.CutlistDefinition.CustomColumn5);
                        tw.WriteElementString("CUSTOM-6", definition.CutlistDefinition.CustomColumn6);
                        tw.WriteElementString("CUSTOM-7", definition.CutlistDefinition.CustomColumn7);
                        tw.WriteElementString("CUSTOM-8", definition.CutlistDefinition.CustomColumn8);
                        tw.WriteElementString("CUSTOM-9", definition.CutlistDefinition.CustomColumn9);
                        tw.WriteElementString("CUSTOM-10", definition.CutlistDefinition.CustomColumn10);
                        // The element names spell PREFIX and DELIMETER while the properties are
                        // Preffix and PreffixDelimeter. The element names are the file format, so
                        // changing them breaks loading of files already written.
                        tw.WriteElementString("CUTLIST-PREFIX", definition.CutlistDefinition.Preffix);
                        tw.WriteElementString("CUTLIST-PREFIX-ROWS", definition.CutlistDefinition.PreffixRows);
                        tw.WriteElementString("CUTLIST-PREFIX-DELIMETER", definition.CutlistDefinition.PreffixDelimeter);
                    // Closes CUTLIST so that SETTINGS is written as a sibling of it under the
                    // root, not nested inside it.
                    tw.WriteEndElement();

                    // Every setting except the two chaining sort values is copied as a string, so
                    // flags and sizes keep whatever text form the properties hold.
                    tw.WriteStartElement("SETTINGS");
                        tw.WriteElementString("STRATEGY", definition.MySettings.StrategyPath);
                        tw.WriteElementString("OUTPUT-FOLDER", definition.MySettings.OutputFolder);
                        tw.WriteElementString("MACHINE-DEFINITION", definition.MySettings.MachineDefinition);
                        tw.WriteElementString("LAST-STRATEGY", definition.MySettings.LastStrategy);
                        tw.WriteElementString("LAST-CUTLIST", definition.MySettings.Cutlist);
                        tw.WriteElementString("LAST-SEL-ACTIVE-DIR", definition.MySettings.LastSelectedActiveDirectory);
                        tw.WriteElementString("LAST-SEL-OUTPUT-FOLDER", definition.MySettings.LastSelectedOutputDirectory);
                        // NESTPARTS and NEST, like SAVE-TO-FILE and SAVE-FILE further down, are
                        // separate elements mapped to separate properties, not two spellings of
                        // one value.
                        tw.WriteElementString("NESTPARTS", definition.MySettings.NestParts);
                        tw.WriteElementString("SAVE-TO-FILE", definition.MySettings.SaveToFile);
                        tw.WriteElementString("HIDE-NESTING-DIALOG", definition.MySettings.HideNestingDialog);
                        tw.WriteElementString("SHEET-LENGTH", definition.MySettings.SheetLength);
                        tw.WriteElementString("SHEET-WIDTH", definition.MySettings.SheetWidth);
                        tw.WriteElementString("USE-GEOMETRY-DEPTH", definition.MySettings.UseGeometryDepths);
                        tw.WriteElementString("Z-TOP-OF-PART", definition.MySettings.SetZedTopOfPart);
                        tw.WriteElementString("TRANSLATE-Z-TOP-OF-PART", definition.MySettings.TranslateZedToTopOfPart);
                        tw.WriteElementString("DEFAULT-MATERIAL-NAME", definition.MySettings.DefaultMaterialName);
                        tw.WriteElementString("SEARCH-MASK", definition.MySettings.SearchMask);
                        tw.WriteElementString("SHEET-BARCODE", definition.MySettings.SheetBarcode);
                        tw.WriteElementString("PART-BARCODE", definition.MySettings.PartBarcode);
                        tw.WriteElementString("HEADING-1", definition.MySettings.ReportHeading1);
                        tw.WriteElementString("HEADING-2", definition.MySettings.ReportHeading2);
                        tw.WriteElementString("HEADING-3", definition.MySettings.ReportHeading3);
                        tw.WriteElementString("HEADING-4", definition.MySettings.ReportHeading4);
                        tw.WriteElementString("HEADING-5", definition.MySettings.ReportHeading5);
                        tw.WriteElementString("DUE-DATE", definition.MySettings.DueDate);
                        tw.WriteElementString("ORDER-DATE", definition.MySettings.OrderDate);
                        tw.WriteElementString("INVOICE", definition.MySettings.Invoice);
                        tw.WriteElementString("USE-JOB-INFORMATION", definition.MySettings.UseJobInformation);
                        tw.WriteElementString("ROTATE-DXF", definition.MySettings.RotateDxf);
                        tw.WriteElementString("IGNORE-EMPTY-LEVELS", definition.MySettings.IgnoreEmptyLevels);
                        tw.WriteElementString("ONION-SKIN", definition.MySettings.OnionSkin);
                        tw.WriteElementString("COMMON-EDGE", definition.MySettings.CommonEdge);
                        tw.WriteElementString("OUTPUT-NC", definition.MySettings.OutputNc);
                        tw.WriteElementString("SAVE-FILE", definition.MySettings.SaveFile);
                        tw.WriteElementString("NEST", definition.MySettings.Nest);
                        tw.WriteElementString("SINGLE-FILE-DEPTH", definition.MySettings.SingleFileDepth);
                        tw.WriteElementString("SINGLE-FILE-CONVENTIONAL", definition.MySettings.SingleFileConventional);
                        tw.WriteElementString("DEFAULT-MACHINE-TYPE", definition.MySettings.DefaultMachineType);
                        tw.WriteElementString("FILTER-LEVEL", definition.MySettings.FilterLevel);
                        tw.WriteElementString("COMBINEVIEWS", definition.MySettings.CombineViews);
                        tw.WriteElementString("USEWCS", definition.MySettings.UseWcs);
                        tw.WriteElementString("IGNORE-BLANKED", definition.MySettings.IgnoreBlanked);
                        tw.WriteElementString("POST-ALL-FILES", definition.MySettings.PostAllFiles);
                        // The enum's ToString gives its member name, or its number when the value
                        // matches no member. Read's Enum.TryParse accepts either form.
                        tw.WriteElementString("CHAINING-SORTTYPE", definition.MySettings.ChainingSortType.ToString());
                        tw.WriteElementString("CHAINING-SORTORDER", definition.MySettings.ChainingSortOrder.ToString());
                        tw.WriteElementString("KEEP-OPEN-AT-END-PROCESS", definition.MySettings.KeepDrawingOpenAtEndOfProcess);
                        tw.WriteElementString("DO-NOT-POST-NESTED-DRAWING", definition.MySettings.DoNotPostNestedDrawing);
                        tw.WriteElementString("CREATE-LABEL-DATA-FOR-EACH-PART", definition.MySettings.CreateLabelDataForEachPart);
                        tw.WriteElementString("DO-NOT-SORT-CHAINS", definition.MySettings.DoNotSortChains);
                        tw.WriteElementString("CREATE-PART-STOCK", definition.MySettings.CreatePartStock);
                        tw.WriteElementString("ALLOW-ROTATION-MASTERCAM", definition.MySettings.AllowRotationMastercamOnly);
                    // Ends SETTINGS only. The root ATP-DEFINITION is closed when the writer is
                    // disposed, not by an explicit call.
                    tw.WriteEndElement();
            }
        }

        /// <summary>
        /// Builds a new Definition from the file at the path in xml. Elements that are missing keep
        /// whatever values the new Definition starts with, and a later duplicate element overwrites
        /// an earlier one.
        /// </summary>
        internal static Definition Read(string xml)
        {
            // Stays true unless a PRODUCT element is met, so the fallback after the loop knows
            // whether the product still needs to be set.
            bool readProduct = true;
            var doc = new XmlDocument();
            var def = new Definition();
            // Load reads and parses the whole file and throws on a missing file or malformed XML;
            // nothing here catches that, so the caller sees the exception.
            doc.Load(xml);
            // GetElementsByTagName searches the whole document, so a nested or repeated
            // ATP-DEFINITION element is also found and its children are applied too, in document
            // order.
            var nodeList = doc.GetElementsByTagName("ATP-DEFINITION");
            // Flattens the child nodes of every matched root into one sequence, so the loop sees,
            // say, COLUMNS, NAME, CUTLIST and SETTINGS directly rather than the roots themselves.
            foreach (var childNode in nodeList.Cast<XmlNode>().Select(node => node.ChildNodes).SelectMany(childNodes => childNodes.Cast<XmlNode>(), (childNodes, n) => n))
            {
                // Matching is by exact, case-sensitive element name. Non-element nodes such as
                // comments have names like #comment, fall through every case and are ignored, and
                // so is VERSION.
                switch (childNode.Name)
                {
                    case "COLUMNS":
                        def.Columns = childNode.InnerText;
                        break;
                    case "CUSTOM-COLUMNS":
                        def.CustomColumns = childNode.InnerText;
                        break;
                    // Finding PRODUCT always disables the fallback after the loop, even when the
                    // product is then taken from the master definition instead of from this
                    // element.
                    case "PRODUCT":
                        readProduct = false;
                        // Only under automated testing does the stored number decide the product.
                        // Otherwise the file's value is ignored so that the product follows the
                        // loaded master definition.
                        if (SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                        {
                            // int.Parse throws on empty or non-numeric text and on values outside
                            // the int range. The cast does not check that the number names a
                            // defined CabinetProduct; for example, text "7" becomes product 7
                            // whether or not such a member exists.
                            def.Product = (Globals.CabinetProduct)int.Parse(childNode.InnerText);
                        }
                        else
                        {
                            // Unlike the fallback after the loop, this call is made even when the
                            // master definition's Name is null or empty; what SetProduct returns
                            // then depends on that method.
                            def.Product = SingletonBehaviour<UtilityService>.Instance.SetProduct(SingletonBehaviour<MasterDefinitionManager>.Instance.Name);
                        }
                        break;
                    // This top-level NAME is the definition's own name. The cutlist NAME is
                    // handled by the nested switch, because only CUTLIST's children are examined
                    // there.
                    case "NAME":
                        def.Name = childNode.InnerText;
                        break;
                    // Walks only the direct children of CUTLIST and assigns each recognised one to
                    // the matching CutlistDefinition property, so extra or missing elements are
                    // tolerated.
                    case "CUTLIST":
                        var xmlNodeList = childNode.ChildNodes;
                        foreach (XmlNode node in xmlNodeList)
                        {
                            switch (node.Name)
                            {
                                case "FILE":
                                    def.CutlistDefinition.File = node.InnerText;
                                    break;
                                case "NAME":
                                    def.CutlistDefinition.Name = node.InnerText;
                                    break;
                                // LENGTH and WIDTH are matched by name, so the WIDTH-first order
                                // Commit writes them in does not matter.
                                case "LENGTH":
                                    def.CutlistDefinition.Length = node.InnerText;
                                    break;
                                case "WIDTH":
                                    def.CutlistDefinition.Width = node.InnerText;
                                    break;
                                case "THICKNESS":
                                    def.CutlistDefinition.Thickness = node.InnerText;
                                    break;
                                case "MATERIAL":
                                    // The MATERIAL element fills the property spelled Masterial,
                                    // the same pair Commit writes.
                                    def.CutlistDefinition.Masterial = node.InnerText;
                                    break;
                                case "UNIT":
                                    def.CutlistDefinition.Unit = node.InnerText;
                                    break;
                                case "QUANTITY":
                                    def.CutlistDefinition.Quantity = node.InnerText;
                                    break;
                                case "GRAIN":
                                    def.CutlistDefinition.Grain = node.InnerText;
                                    break;
                                case "MIRROR":
                                    def.CutlistDefinition.Mirror = node.InnerText;
                                    break;
                                case "INCLUDE":
                                    def.CutlistDefinition.Include = node.InnerText;
                                    break;
                                case "FACE":
                                    def.CutlistDefinition.Face = node.InnerText;
                                    break;
                                case "PRIORITY":
                                    def.CutlistDefinition.Priority = node.InnerText;
                                    break;
                                case "FULL-PATH-TO-FILE":
                                    def.CutlistDefinition.FullPath = node.InnerText;
                                    break;
                                // Each CUSTOM-N element maps to CustomColumnN; a number with no
                                // case here, such as CUSTOM-11, is ignored.
                                case "CUSTOM-1":
                                    def.CutlistDefinition.CustomColumn1 = node.InnerText;
                                    break;
                                case "CUSTOM-2":
                                    def.CutlistDefinition.CustomColumn2 = node.InnerText;
                                    break;
                                case "CUSTOM-3":
                                    def.CutlistDefinition.CustomColumn3 = node.InnerText;
                                    break;
                                case "CUSTOM-4":
                                    def.CutlistDefinition.CustomColumn4 = node.InnerText;
                                    break;
                                case "CUSTOM-5":
                                    def.CutlistDefinition.CustomColumn5 = node.InnerText;
                                    break;
                                case "CUSTOM-6":
                                    def.CutlistDefinition.CustomColumn6 = node.InnerText;
                                    break;
                                case "CUSTOM-7":
                                    def.CutlistDefinition.CustomColumn7 = node.InnerText;
                                    break;
                                case "CUSTOM-8":
                                    def.CutlistDefinition.CustomColumn8 = node.InnerText;
                                    break;
                                case "CUSTOM-9":
                                    def.CutlistDefinition.CustomColumn9 = node.InnerText;
                                    break;
                                case "CUSTOM-10":
                                    def.CutlistDefinition.CustomColumn10 = node.InnerText;
                                    break;
                                // Reads back the prefix elements written under their PREFIX and
                                // DELIMETER spellings into the Preffix properties; the element
                                // names must keep matching Commit.
                                case "CUTLIST-PREFIX":
                                    def.CutlistDefinition.Preffix = node.InnerText;
                                    break;
                                case "CUTLIST-PREFIX-ROWS":
                                    def.CutlistDefinition.PreffixRows = node.InnerText;
                                    break;
                                case "CUTLIST-PREFIX-DELIMETER":
                                    def.CutlistDefinition.PreffixDelimeter = node.InnerText;
                                    break;
                            }
                        }
                        // Leaves only the CUTLIST case; the outer loop then moves on to the next
                        // top-level node.
                        break;
                    // Same pattern as CUTLIST, applied to the settings held on def.MySettings;
                    // every element Commit writes under SETTINGS has a case here.
                    case "SETTINGS":
                        var nodes = childNode.ChildNodes;
                        foreach (XmlNode node in nodes)
                        {
                            switch (node.Name)
                            {
                                case "STRATEGY":
                                    def.MySettings.StrategyPath = node.InnerText;
                                    break;
                                case "OUTPUT-FOLDER":
                                    def.MySettings.OutputFolder = node.InnerText;
                                    break;
                                case "MACHINE-DEFINITION":
                                    def.MySettings.MachineDefinition = node.InnerText;
                                    break;
                                case "LAST-STRATEGY":
                                    def.MySettings.LastStrategy = node.InnerText;
                                    break;
                                case "LAST-CUTLIST":
                                    def.MySettings.Cutlist = node.InnerText;
                                    break;
                                case "LAST-SEL-ACTIVE-DIR":
                                    def.MySettings.LastSelectedActiveDirectory = node.InnerText;
                                    break;
                                case "LAST-SEL-OUTPUT-FOLDER":
                                    def.MySettings.LastSelectedOutputDirectory = node.InnerText;
                                    break;
                                case "NESTPARTS":
                                    def.MySettings.NestParts = node.InnerText;
                                    break;
                                case "SAVE-TO-FILE":
                                    def.MySettings.SaveToFile = node.InnerText;
                                    break;
                                case "HIDE-NESTING-DIALOG":
                                    def.MySettings.HideNestingDialog = node.InnerText;
                                    break;
                                case "SHEET-LENGTH":
                                    def.MySettings.SheetLength = node.InnerText;
                                    break;
                                case "SHEET-WIDTH":
                                    def.MySettings.SheetWidth = node.InnerText;
                                    break;
                                case "USE-GEOMETRY-DEPTH":
                                    def.MySettings.UseGeometryDepths = node.InnerText;
                                    break;
                                case "Z-TOP-OF-PART":
                                    def.MySettings.SetZedTopOfPart = node.InnerText;
                                    break;
                                case "TRANSLATE-Z-TOP-OF-PART":
                                    def.MySettings.TranslateZedToTopOfPart = node.InnerText;
                                    break;
                                case "DEFAULT-MATERIAL-NAME":
                                    def.MySettings.DefaultMaterialName = node.InnerText;
                                    break;
                                case "SEARCH-MASK":
                                    def.MySettings.SearchMask = node.InnerText;
                                    break;
                                case "SHEET-BARCODE":
                                    def.MySettings.SheetBarcode = node.InnerText;
                                    break;
                                case "PART-BARCODE":
                                    def.MySettings.PartBarcode = node.InnerText;
                                    break;
                                case "HEADING-1":
                                    def.MySettings.ReportHeading1 = node.InnerText;
                                    break;
                                case "HEADING-2":
                                    def.MySettings.ReportHeading2 = node.InnerText;
                                    break;
                                case "HEADING-3":
                                    def.MySettings.ReportHeading3 = node.InnerText;
                                    break;
                                case "HEADING-4":
                                    def.MySettings.ReportHeading4 = node.InnerText;
                                    break;
                                case "HEADING-5":
                                    def.MySettings.ReportHeading5 = node.InnerText;
                                    break;
                                case "ROTATE-DXF":
                                    def.MySettings.RotateDxf = node.InnerText;
                                    break;
                                case "USE-JOB-INFORMATION":
                                    def.MySettings.UseJobInformation = node.InnerText;
                                    break;
                                case "IGNORE-EMPTY-LEVELS":
                                    def.MySettings.IgnoreEmptyLevels = node.InnerText;
                                    break;
                                case "ONION-SKIN":
                                    def.MySettings.OnionSkin = node.InnerText;
                                    break;
                                case "COMMON-EDGE":
                                    def.MySettings.CommonEdge = node.InnerText;
                                    break;
                                // INVOICE, ORDER-DATE and DUE-DATE are kept as raw text; no date
                                // parsing happens here.
                                case "INVOICE":
                                    def.MySettings.Invoice = node.InnerText;
                                    break;
                                case "ORDER-DATE":
                                    def.MySettings.OrderDate = node.InnerText;
                                    break;
                                case "DUE-DATE":
                                    def.MySettings.DueDate = node.InnerText;
                                    break;
                                case "OUTPUT-NC":
                                    def.MySettings.OutputNc = node.InnerText;
                                    break;
                                case "SAVE-FILE":
                                    def.MySettings.SaveFile = node.InnerText;
                                    break;
                                case "NEST":
                                    def.MySettings.Nest = node.InnerText;
                                    break;
                                case "SINGLE-FILE-DEPTH":
                                    def.MySettings.SingleFileDepth = node.InnerText;
                                    break;
                                case "SINGLE-FILE-CONVENTIONAL":
                                    def.MySettings.SingleFileConventional = node.InnerText;
                                    break;
                                case "DEFAULT-MACHINE-TYPE":
                                    def.MySettings.DefaultMachineType = node.InnerText;
                                    break;
                                case "FILTER-LEVEL":
                                    def.MySettings.FilterLevel = node.InnerText;
                                    break;
                                case "COMBINEVIEWS":
                                    def.MySettings.CombineViews = node.InnerText;
                                    break;
                                case "USEWCS":
                                    def.MySettings.UseWcs = node.InnerText;
                                    break;
                                case "IGNORE-BLANKED":
                                    def.MySettings.IgnoreBlanked = node.InnerText;
                                    break;
                                case "POST-ALL-FILES":
                                    def.MySettings.PostAllFiles = node.InnerText;
                                    break;
                                // The only settings not stored as plain strings; they are
                                // converted back to the ChainManager enums.
                                case "CHAINING-SORTTYPE":
                                    string type = node.InnerText;
                                    // Enum.TryParse is case-sensitive here and accepts a member
                                    // name or any numeric text, even a number matching no member.
                                    // Empty or unrecognised text fails and stores the enum value
                                    // whose number is 0. For example, "2" stores (SortType)2,
                                    // while a lower-cased member name stores 0.
                                    def.MySettings.ChainingSortType = Enum.TryParse(type, out ChainManager.SortType sortType) ? sortType : 0;
                                    break;
                                case "CHAINING-SORTORDER":
                                    string order = node.InnerText;
                                    // Same parsing and 0 fallback as the sort type, applied to the
                                    // sort order.
                                    def.MySettings.ChainingSortOrder = Enum.TryParse(order, out ChainManager.SortOrder sortOrder) ? sortOrder : 0;
                                    break;
                                case "KEEP-OPEN-AT-END-PROCESS":
                                    def.MySettings.KeepDrawingOpenAtEndOfProcess = node.InnerText;
                                    break;
                                case "DO-NOT-POST-NESTED-DRAWING":
                                    def.MySettings.DoNotPostNestedDrawing = node.InnerText;
                                    break;
                                case "CREATE-LABEL-DATA-FOR-EACH-PART":
                                    def.MySettings.CreateLabelDataForEachPart = node.InnerText;
                                    break;
                                case "DO-NOT-SORT-CHAINS":
                                    def.MySettings.DoNotSortChains = node.InnerText;
                                    break;
                                case "CREATE-PART-STOCK":
                                    def.MySettings.CreatePartStock = node.InnerText;
                                    break;
                                // The element name lacks the "Only" in the property name; both
                                // sides use this same pairing.
                                case "ALLOW-ROTATION-MASTERCAM":
                                    def.MySettings.AllowRotationMastercamOnly = node.InnerText;
                                    break;
                            }
                        }
                        // Leaves the SETTINGS case. Any other top-level element name, including
                        // VERSION, matches no case and is skipped.
                        break;
                }
            }
            // Runs only when the file had no PRODUCT element and a master definition name is set.
            // If both are missing, Product keeps the value the new Definition started with.
            if (readProduct && !string.IsNullOrEmpty(SingletonBehaviour<MasterDefinitionManager>.Instance.Name))
            {
                // Derives the product from the master definition name, the same way as the
                // non-testing branch of the PRODUCT case.
                def.Product = SingletonBehaviour<UtilityService>.Instance.SetProduct(SingletonBehaviour<MasterDefinitionManager>.Instance.Name);
            }
            // A Definition is returned even if no ATP-DEFINITION element was found; then only the
            // product fallback above can have changed it from its initial state.
            return def;
        }
    }
}
