/*
 * Collects the application's shared constants in one static class: file extensions, dialog filter
 * strings, default file and folder names, zero-based column indices, integer Tp codes, grid header
 * texts, grain and product display strings, and registry key paths. The registry paths are the
 * only computed members. They are built once, at type initialization, from the product string that
 * MastercamSettings reads from the assembly attributes. The class also declares the
 * StockDimensions value type, which Part.Panel uses, and the enums, of which CabinetProduct is
 * stored by Definition.Product.
 */
using FENROVAN.Annotations;

namespace FENROVAN.Code {
    public static class Globals {
        /// <summary>
        /// Extensions are stored without a leading dot, so code that joins one to a file name by
        /// concatenation must add the dot itself; Path.ChangeExtension adds it automatically.
        /// </summary>
        public const string ExtMcx = "mcam";
        public const string ExtEducational = "emcam";
        public const string ExtMillMd = "mcam-mmd";
        public const string ExtOperations = "mcam-operations";
        public const string ExtRouterMd = "mcam-rmd";

        /// <summary>
        /// Dialog filters use the Windows file-dialog format of a description and a pattern
        /// separated by a vertical bar. A pattern covering several extensions separates its globs
        /// with semicolons, as FileFilterMcx does for six extensions in a single entry.
        /// </summary>
        public const string FileFilterRouterMachineDefintion = "(*.mcam-rmd) | *.mcam-rmd";
        public const string FileFilterMillMachineDefintion = "(*.mcam-mmd) | *.mcam-mmd";
        public const string FileFilterMcx = "(*.emcam;*.mcam;*.mcx-9;*.mcx-8;*.mcx-7;*.mcx-6)|*.emcam;*.mcam;*.mcx-9;*.mcx-8;*.mcx-7;*.mcx-6";
        public const string FileFilterDfxDwg = "(*.dxf;*.dwg)|*.dxf;*.dwg";
        public const string FileFilterOperations = "(*.mcam-operations)|*.mcam-operations";
        public const string FileFilterCutlistText = "(*.txt)|*.txt|";
        public const string FileFilterCutlistExcel = "(*.csv)|*.csv";
        public const string FileFilterXml = "(*.xml)|*.xml";
        public const string ActiveReportsViewer = "ActiveReports_Viewer.exe";
        public const string Notepad = "notepad.exe";
        public const string MastercamExecutableName = "mastercam.exe";
        public const int MastercamColourWhite = 15;
        public const int MastercamColourBlack = 0;
        /// <summary>
        /// These are relative names with no drive or root, so callers combine them with a working
        /// folder before use.
        /// </summary>
        public const string OperationsFolder = "Ops";
        public const string AdditionalMachiningFilePath = "MachiningRequired.txt";
        public const string MissingOutFileName = "missing.out";
        public const string MissingPartsFileName = "MissingPartsFile.xml";
        public const string NestListErrorFileName = "nestlist.err";
        public const string NestingListIniFileName = "Nestlist.ini";
        /// <summary>
        /// Each default machine file name ends with the matching ExtRouterMd or ExtMillMd
        /// extension. Within each pair, the two names differ only by the MM suffix.
        /// </summary>
        public const string RouterDefaultMachine = "ROUTER DEFAULT.mcam-rmd";
        public const string RouterDefaultMachineMetric = "ROUTER DEFAULT MM.mcam-rmd";
        public const string MillDefaultMachine = "MILL DEFAULT.mcam-mmd";
        public const string MillDefaultMachineMetric = "MILL DEFAULT MM.mcam-mmd";

        /// <summary>
        /// Zero-based indices: ColumnN holds N - 1, so Column1 is 0 and Column10 is 9, which is the
        /// last valid index of a ten-element array such as the one Part's constructor assigns to
        /// CustomColumn.
        /// </summary>
        public const int Column1 = 0;
        public const int Column2 = 1;
        public const int Column3 = 2;
        public const int Column4 = 3;
        public const int Column5 = 4;
        public const int Column6 = 5;
        public const int Column7 = 6;
        public const int Column8 = 7;
        public const int Column9 = 8;
        public const int Column10 = 9;

        /// <summary>
        /// Static field initializers run in textual order, so this field must stay above the three
        /// keys that interpolate it. If it were moved below them, it would still be null when they
        /// are built, and each key would lack its version segment. The segment is also empty when
        /// the assembly carries no product attribute.
        /// </summary>
        public static string MastercamVersionString = MastercamSettings.MastercamVersion;
        /// <summary>
        /// This is a relative subkey path with no hive; MastercamSettings opens it under
        /// CurrentUser or LocalMachine depending on the value it reads. With a product string of P,
        /// this key is Software\CNC Software\P, the ATP key is Software\CNC Software\P\ATP and the
        /// reports key is Software\CNC Software\P\Reports.
        /// </summary>
        public static string RegistryKeyMastercam = $"Software\\CNC Software\\{MastercamVersionString}";
        public static string RegistryKeyMastercamAtp = $"{RegistryKeyMastercam}\\ATP";
        public static string AtpRegistryKeyReports = $"{RegistryKeyMastercam}\\Reports";

        /// <summary>
        /// A mutable value type. Reading it through a property such as Part.Panel yields a copy, so
        /// a field has to be changed on a local copy that is then assigned back. Assigning a field
        /// directly through the property does not compile.
        /// </summary>
        public struct StockDimensions {
            public double X;
            public double Y;
            public double Z;
            public bool FlipX;
            public bool FlipY;
            public double Area;
            public double OriginX;
            public double OriginY;
            public double OriginZ;
        }

        /// <summary>
        /// Members take implicit values from 0 upward, so None is 0 and is also the value of an
        /// uninitialized field. Inserting a member shifts every later value, which matters wherever
        /// the number rather than the name is stored.
        /// </summary>
        public enum NestingSortingMethod {
            /// <summary>
            /// No sorting method.
            /// </summary>
            None,
            NextClosest,
            MaxVac,
            DatabaseOrder,
            ToolNumberAsc,
            ToolNumberDsc
        }

        /// <summary>
        /// Level is 0 and the rest follow in order; adding members only at the end keeps the
        /// existing numeric values unchanged.
        /// </summary>
        public enum FileType {
            Level,
            Strategy,
            RouterOps,
            MillOps,
            LatheOps,
            WireOps
        }

        /// <summary>
        /// Definition.Product holds one of these and is serialized by member name, so a saved name
        /// that no longer matches a member cannot be read back, while reordering changes only the
        /// numeric values. Kcdw is 0, the default, and the Definition constructor also assigns it
        /// explicitly.
        /// </summary>
        public enum CabinetProduct {
            Kcdw,
            CabinetVision, // Just CabinetVision
            CabinetVisionSolidUltimate, // CV8 Solid Ultimate.
            CabnetWare,
            CabMaker32,
            CabinetPlanner,
            CabinetSense,
            CabinetSolutions,
            CutMasterPro,
            EasyCAB,
            PathFinder3D,
            PolyBoard,
            Mastercam,
            Custom,
            KABnx,
            BoxBuilder,
            CabMaker32orCutMasterPro,
            RouterCAD,
            XPCNC,
            DFM2020,
            WoodDesigner
        }

        /// <summary>
        /// More extensions, again without the dot; ExtMcxOnly has the same text as ExtMcx.
        /// </summary>
        public const string ExtDwg = "dwg";

        public const string ExtDxf = "dxf";
        public const string ExtNc = "nc";
        public const string ExtErr = "err";
        public const string ExtNci = "nci";
        public const string ExtMcxOnly = "mcam";
        public const string ExtStrategy = "strategy";
        public const string ExtTxt = "txt";
        public const string ExtXml = "xml";
        public const string ExtBmp = "bmp";

        #region properties

        /// <summary>
        /// These are grain words as displayed text. The single-letter GrainDirection codes further
        /// down pair with them by name: Horizontal with X, Vertical with Y and Ignore with N.
        /// Nothing here converts between the two forms.
        /// </summary>
        public const string GrainHoriz = "Horizontal";
        public const string GrainIgnore = "Ignore";
        public const string GrainVertical = "Vertical";

        /// <summary>
        /// These display names pair by name with CabinetProduct members, but several differ from
        /// the member text. SoftwareXpcnc and SoftwareDfm2020 add a hyphen, and SoftwareCustom
        /// reads Custom Cutlist. Calling ToString on an enum member therefore cannot produce them.
        /// </summary>
        public const string SoftwareBoxbuilder = @"BoxBuilder";
        public const string SoftwareKBnx = @"KABnx";
        public const string SoftwareKcdw = @"KCDw";
        public const string SoftwareMastercam = @"Mastercam";
        public const string SoftwareRoutercad = @"RouterCAD";
        public const string SoftwareXpcnc = @"XP-CNC";
        public const string SoftwareCabinetPlanner = @"CabinetPlanner";
        public const string SoftwarePathFinder3S = @"PathFinder3D";
        public const string SoftwareCabinetSolutions = @"CabinetSolutions";
        public const string SoftwareEasycab = @"Easycab";
        public const string SoftwarePolyboard = @"Polyboard";
        public const string SoftwareCabinetVisionSolidUltimate = @"CabinetVision 8 Solid Ultimate";
        public const string SoftwareCabinetVision = @"CabinetVision";
        public const string SoftwareWoodDesigner = @"WoodDesigner";
        public const string SoftwareDfm2020 = @"DFM-2020";
        public const string SoftwareCustom = @"Custom Cutlist";
        public const string SoftwareCutMasterPro = @"CutMasterPro";
        public const string SoftwareCabMaker32 = @"CabMaker32";

        #endregion

        #region Parameters

        /// <summary>
        /// Integer codes compared by number, so a value cannot be changed here without also
        /// changing whatever it is matched against.
        /// </summary>
        public const int Tp200 = 200;

        public const int Tp5AxCurve = 29;
        public const int Tp5AxDrill = 28;
        public const int Tp5AxMsurf = 110;
        public const int Tp5AxPort = 112;
        public const int Tp5AxRolldie = 49;
        public const int Tp5AxSlice = 111;
        public const int Tp5AxSwarf = 48;
        public const int TpChook = 16;
        public const int TpCircmill = 18;
        public const int TpCommonPrm = 101;
        public const int TpContour = 1;
        public const int TpCoons = 26;
        public const int TpCxCaxisContour = 53;
        public const int TpCxCaxisDrill = 57;
        public const int TpCxContour = 50;
        public const int TpCxCrossContour = 52;
        public const int TpCxCrossDrill = 56;
        public const int TpCxDrill = 54;
        public const int TpCxFaceContour = 51;
        public const int TpCxFaceDrill = 55;
        /// <summary>
        /// TpCxStart equals TpCxContour, both 50, and the TpCx codes run from 50 to 57. A switch
        /// therefore cannot list TpCxStart and TpCxContour as separate case labels.
        /// </summary>
        public const int TpCxStart = 50;
        public const int TpDrill = 2;
        public const int TpFace = 102;
        public const int TpHelixBore = 106;
        public const int TpLetters = 23;
        public const int TpLoft = 27;
        public const int TpManualEntry = 17;
        public const int TpMergedNci = 47;
        public const int TpPoint = 19;
        public const int TpProjCone = 33;
        public const int TpProjCyl = 31;
        public const int TpProjNci = 35;
        public const int TpProjPlane = 30;
        public const int TpProjSph = 32;
        public const int TpProjX = 34;
        public const int TpRev = 22;
        public const int TpRoutSrfRghPock = 305;
        public const int TpRuled = 21;
        public const int TpSlotmill = 105;
        public const int TpSolidDrill = 104;
        public const int TpSrf4Ax = 46;
        public const int TpSrfFinBlend = 109;
        public const int TpSrfFinConscalop = 43;
        public const int TpSrfFinContour = 15;
        public const int TpSrfFinFlowline = 14;
        public const int TpSrfFinLeftover = 40;
        public const int TpSrfFinParallel = 11;
        public const int TpSrfFinPencil = 39;
        public const int TpSrfFinProject = 13;
        public const int TpSrfFinRadial = 12;
        public const int TpSrfFinShallow = 42;
        public const int TpSrfFinSteep = 41;
        public const int TpSrfFlow5Ax = 45;
        public const int TpSrfHmm = 132;
        public const int TpSrfRghContour = 9;
        public const int TpSrfRghFlowline = 8;
        public const int TpSrfRghParallel = 5;
        public const int TpSrfRghPlunge = 44;
        public const int TpSrfRghPocket = 10;
        public const int TpSrfRghPocketLight = 131;
        public const int TpSrfRghProject = 7;
        public const int TpSrfRghRadial = 6;
        public const int TpSrfRghRestmill = 107;
        public const int TpSwept2D = 24;
        public const int TpSwept3D = 25;
        public const int TpTabCutoff = 130;
        public const int TpTrim = 20;
        public const int TpTrimmed = 103;
        public const int TpXform = 4;

        #endregion

        #region  Cutlist Grid Column Strings

        /// <summary>
        /// Several material and part entries share the same text, Length and Width. A lookup by
        /// header text alone therefore cannot tell a material column from a part column in the same
        /// table.
        /// </summary>
        public const string ColCutlistGridHeaderAddFiles = @"Files";
        public const string ColCutlistGridHeaderCust1 = @"Custom1";
        public const string ColCutlistGridHeaderCust2 = @"Custom2";
        public const string ColCutlistGridHeaderCust3 = @"Custom3";
        public const string ColCutlistGridHeaderCust4 = @"Custom4";
        public const string ColCutlistGridHeaderCust5 = @"Custom5";
        public const string ColCutlistGridHeaderCust6 = @"Custom6";
        public const string ColCutlistGridHeaderCust7 = @"Custom7";
        public const string ColCutlistGridHeaderCust8 = @"Custom8";
        public const string ColCutlistGridHeaderCust9 = @"Custom9";
        public const string ColCutlistGridHeaderCustTen = @"Custom10";
        public const string ColCutlistGridHeaderMaterial = @"Material";
        public const string ColCutlistGridHeaderMaterialid = @"MaterialId";
        public const string ColCutlistGridHeaderMaterialCutDirection = @"Conventional Cutting Direction";
        public const string ColCutlistGridHeaderMaterialFeed = @"Feed";
        public const string ColCutlistGridHeaderTheMaterial = @"TheMaterialObject";
        public const string ColCutlistGridHeaderMaterialGrain = @"Grain";
        public const string ColCutlistGridHeaderMaterialLength = @"Length";
        public const string ColCutlistGridHeaderMaterialQuantity = @"Quantity";
        public const string ColCutlistGridHeaderMaterialSpeed = @"Speed";
        public const string ColCutlistGridHeaderMaterialWidth = @"Width";
        public const string ColCutlistGridHeaderPartid = @"PartId";
        public const string ColCutlistGridHeaderPartAllowMirror = @"Mirror";
        public const string ColCutlistGridHeaderPartAllowRotate = @"Rotate";
        public const string ColCutlistGridHeaderPartDescription = @"Description";
        public const string ColCutlistGridHeaderPartFace = @"Face";
        public const string ColCutlistGridHeaderPartFileName = @"FileName";
        public const string ColCutlistGridHeaderPartInclude = @"Include";
        public const string ColCutlistGridHeaderPartLength = @"Length";
        public const string ColCutlistGridHeaderPartPath = @"PathToFile";
        public const string ColCutlistGridHeaderPartPriority = @"Priority";
        public const string ColCutlistGridHeaderPartQty = @"Qty";
        public const string ColCutlistGridHeaderPartRotateAngle = @"Angle";
        public const string ColCutlistGridHeaderPartThickness = @"Thickness";
        public const string ColCutlistGridHeaderPartUnitNumber = @"Unit#";
        public const string ColCutlistGridHeaderPartWidth = @"Width";

        #endregion

        #region Operations Grid Columns

        public const string ColOperationsOpid = "OP ID";

        #endregion

        public const string ColStrategyGridLevel = @"Level";

        #region Hidden Columns

        /// <summary>
        /// These header keys share one set of names with the visible columns above, so each text
        /// must stay distinct from those.
        /// </summary>
        public const string ColCutlistGridHeaderFaceDependecy = "FaceDependent";
        public const string ColCutlistGridHeaderThePart = "PartObject";

        #endregion

        #region Reports

        /// <summary>
        /// A bare file name; the folder it lives in comes from the caller.
        /// </summary>
        public const string KcdwDetailsReport = "KCDwJobDetails.txt";

        #endregion

        #region Automated Testing File Names

        /// <summary>
        /// AutomatedTestingDumpFile lies inside AutomatedTestOutputFolder, so renaming that folder
        /// constant also requires changing the dump file path.
        /// </summary>
        public const string AutomatedTestingDumpFile = @"ATP_ATDumpFiles\ATPDumpFile.xml";
        public const string AutomatedTestIntermediateFile = @"ATF_ATP.txt";
        public const string AutomatedTestIntermediateMastercamFile = @"ATF_ATP_MCAM.txt";
        public const string AutomatedTestOutputFolder = @"ATP_ATDumpFiles";
        /// <summary>
        /// Unlike most filters above, this one puts a descriptive label before the bar. The dialog
        /// matches only the pattern after the bar.
        /// </summary>
        public const string FileFilterStrategy = @"Mastercam X ATP Strategy (*.xml)|*.xml";
        public const string GrainDirectionHorizontal = "X";
        public const string GrainDirectionIgnore = "N";
        public const string GrainDirectionVertical = "Y";
        public const string MastercamCutlist = @"MastercamCutlist.txt";
        /// <summary>
        /// MastercamDefinitionFile follows the same ATP\Definitions layout that
        /// MastercamSettings.SharedDefinitionsFolder builds under SharedFolder. PathXmlNesting
        /// follows the common\reports layout under the installation folder. Windows paths ignore
        /// case, so Nesting and nesting name the same folder.
        /// </summary>
        public const string MastercamDefinitionFile = @"ATP\Definitions\Mastercam.xml";
        public const string PathNestingDefx = @"Nesting\NESTING.DEFX";
        public const string PathNestingMmDefx = @"Nesting\NESTING_MM.DEFX";
        public const string PathXmlNesting = @"Common\Reports\xml\Nesting.xml";

        #endregion Automated Testing File Names
    }
}
