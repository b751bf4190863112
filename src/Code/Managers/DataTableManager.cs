/*
 * Builds and reads the ADO.NET DataSet that holds a cutlist: a material table and a parts table
 * linked by MaterialId through the MaterialOrder relation. DataSource and CustomDataSource create
 * the material table first, then the parts table, whose rows copy MaterialId from material rows
 * with matching names, and only then add the relation. Each material row and part row also holds
 * its Material or Part object in an object column. GetListOfMaterialsFromTable later writes grid
 * values back into those objects and attaches the included parts to their material. Other helpers
 * add file-based parts or a new material to an existing set, build a three-row grain lookup table,
 * and list a Mastercam file's supported operations in an operations table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.IO;
using Mastercam.Support;
using FENROVAN.ResourceStrings;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    ///   <para>Contains methods to interact with DataTables</para>
    /// </summary>
    public class DataTableManager : SingletonBehaviour<DataTableManager>
    {
        #region Public Core Methods

        /// <summary>
        /// Name of the relation from material MaterialId to part MaterialId; DataSource and
        /// CustomDataSource create it under this name, and GetListOfMaterialsFromTable looks up
        /// child part rows by it.
        /// </summary>
        public const string DataRelationshipByMaterialName = "MaterialOrder";
        /// <summary>
        /// Name given to the DataSet built by DataSource and CustomDataSource.
        /// </summary>
        public const string DatasetCutlist = "Cutlist";
        /// <summary>
        /// Table names are used both when tables are created and when they are looked up by name,
        /// so the two uses must agree or the lookup returns null.
        /// </summary>
        public const string DatasetPartsListTable = "PartsList";
        public const string DatasetStrategyTable = "Strategy";
        public const string DatasetMaterialTable = "MaterialTable";

        /// <summary>
        /// <para>Contains Grain Direction options: Ignored, Horizontal, Vertical</para>
        /// </summary>
        public const string DatasetMaterialGrainTable = "MaterialGrainTable";
        /// <summary>
        /// Name of the table built by MakeOperationsTable.
        /// </summary>
        public const string DatasetOperationsTable = "OperationsTable";
        #endregion

        #region Library Service Interface methods

        /// <summary>
        /// <para>Function GetListOfMaterialsFromTable(<c>dataSet</c> As DataSet) As ArrayList</para>
        /// <para>Arguments: <c>dataSet:</c> the dataset whose material table is used to build the list.</para>
        /// <para>Returns: a list of Materials</para>
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public ArrayList GetListOfMaterialsFromTable(DataSet dataSet)
        {
            // Builds the list by walking material rows and their related part rows, adding one
            // Material for each material row that holds an object.
            ArrayList materials = new ArrayList();

            // Only the table named DatasetMaterialTable is read; a set without one yields an empty
            // list.
            foreach (DataTable dataTable in dataSet.Tables)
            {
                if (dataTable.TableName != DatasetMaterialTable)
                {
                    continue;
                }

                foreach (DataRow materialRow in dataTable.Rows)
                {
                    // GetChildRows needs the MaterialOrder relation on the set, as added by
                    // DataSource or CustomDataSource; it returns the parts rows whose MaterialId
                    // equals this row's.
                    DataRow[] dataRows = materialRow.GetChildRows(DataRelationshipByMaterialName);

                    // Rows without a Material in TheMaterialObject are left out of the result; the
                    // object found is updated in place, so the returned list holds the same
                    // objects the table holds.
                    if (!(materialRow["TheMaterialObject"] is Material material))
                    {
                        continue;
                    }

                    // Grid values, including user edits, are copied back onto the object as
                    // strings.
                    material.Name = materialRow["Material"].ToString();

                    material.Width = materialRow["Width"].ToString();
                    material.Length = materialRow["Length"].ToString();
                    material.Quantity = materialRow["Quantity"].ToString();
                    material.Grain = materialRow["Grain"].ToString();

                    // Cutlist is cleared before this material's parts are attached.
                    material.Cutlist = string.Empty;

                    foreach (DataRow dataRow in dataRows)
                    {
                        // Parts unchecked in Include or with a quantity of 0 are not attached; Qty
                        // is an int column, so zero prints as "0".
                        if (!(bool)dataRow["Include"] ||
                            dataRow["Qty"].ToString() == "0")
                        {
                            continue;
                        }

                        // Rows without a Part object are skipped even when included.
                        if (!(dataRow["PartObject"] is Part part))
                        {
                            continue;
                        }

                        part.Thickness = material.Width;
                        part.Material = materialRow["Material"].ToString();
                        part.Quantity = dataRow["Qty"].ToString();
                        part.AllowRotate = (bool)dataRow["Rotate"];

                        // Name and file name follow PrimaryDxf: parts\door.dxf gives
                        // PrimaryDxfFileName door.dxf and Name door.
                        part.PrimaryDxfFileName = Path.GetFileName(part.PrimaryDxf);
                        part.Name = Path.GetFileNameWithoutExtension(part.PrimaryDxf);

                        material.AddPart(part);
                    }

                    materials.Add(material);
                }
            }

            return materials;
        }
        #endregion

        /// <summary>
        /// Builds a one-column lookup with three localized rows in the order ignore, horizontal,
        /// vertical; the ignore text is the same string the material row fillers put in each Grain
        /// cell.
        /// </summary>
        public DataTable MakeMaterialGrainSelectionTable()
        {
            var dataTable = new DataTable(DatasetMaterialGrainTable);
            var dataColumn = new DataColumn("Grain", typeof(string))
            {
                Caption = ApplicationStrings.Grain
            };
            dataTable.Columns.Add(dataColumn);

            DataRow dataRow = dataTable.NewRow();
            dataRow["Grain"] = ApplicationStrings.IgnoreNesting;
            dataTable.Rows.Add(dataRow);

            dataRow = dataTable.NewRow();
            dataRow["Grain"] = ApplicationStrings.HorizontalNesting;
            dataTable.Rows.Add(dataRow);

            dataRow = dataTable.NewRow();
            dataRow["Grain"] = ApplicationStrings.VerticalNesting;
            dataTable.Rows.Add(dataRow);

            return dataTable;
        }

        public DataTable CreateMaterialTable(Definition definition, IEnumerable<string> materials)
        {
            // Builds the material table schema, fills missing sheet sizes in the settings, then
            // adds one row per name through AddMaterialsToDataTable.
            var materialsTable = new DataTable(DatasetMaterialTable);

            var dataColumn = new DataColumn("MaterialId", typeof(int));
            materialsTable.Columns.Add(dataColumn);
            // MaterialId is the primary key and the parent column of the MaterialOrder relation,
            // so ids must be unique within the table.
            materialsTable.PrimaryKey = new[] { dataColumn };

            // The material name can be edited only for the Mastercam product; for other products,
            // names come from the cutlist, and parts are matched to them by name.
            bool readOnly = (definition.Product != Globals.CabinetProduct.Mastercam);

            dataColumn = new DataColumn("Material", typeof(string))
            {
                Caption = ApplicationStrings.Material,
                AllowDBNull = false,
                ReadOnly = readOnly
            };
            materialsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Conventional Cutting Direction", typeof(bool))
            {
                Caption = ApplicationStrings.MaterialConventionalCuttingDirectionGridHeader,
                AllowDBNull = false
            };
            materialsTable.Columns.Add(dataColumn);

            // The sheet width default depends on the metric setting and serves both as the column
            // default and as the settings value when none is set.
            var defaultValue = SettingsManager.Metric ? "2438" : "96";
            dataColumn = new DataColumn("Width", typeof(string))
            {
                DefaultValue = defaultValue,
                Caption = ApplicationStrings.Width,
                AllowDBNull = true
            };
            materialsTable.Columns.Add(dataColumn);

            // This must run before AddMaterialsToDataTable, which parses SheetWidth and
            // SheetLength with double.Parse and would throw on a null or empty value.
            if (string.IsNullOrEmpty(definition.MySettings.SheetWidth))
            {
                definition.MySettings.SheetWidth = defaultValue;
            }

            // The length default follows the same metric rule as the width and is written to
            // SheetLength when that setting is empty.
            defaultValue = SettingsManager.Metric ? "1219" : "48";
            dataColumn = new DataColumn("Length", typeof(string))
            {
                DefaultValue = defaultValue,
                Caption = ApplicationStrings.Length,
                AllowDBNull = true
            };
            materialsTable.Columns.Add(dataColumn);

            if (string.IsNullOrEmpty(definition.MySettings.SheetLength))
            {
                definition.MySettings.SheetLength = defaultValue;
            }

            // Quantity is stored as text with a default of 0; the row fillers write 0, and
            // GetListOfMaterialsFromTable passes it on as a string.
            dataColumn = new DataColumn("Quantity", typeof(string))
            {
                Caption = ApplicationStrings.Quantity,
                DefaultValue = 0,
                AllowDBNull = false
            };
            materialsTable.Columns.Add(dataColumn);

            // Grain has no default and rejects null, so every row must set it; the fillers use the
            // ignore-nesting text.
            dataColumn = new DataColumn("Grain", typeof(string))
            {
                Caption = ApplicationStrings.Grain,
                AllowDBNull = false
            };
            materialsTable.Columns.Add(dataColumn);

            // Speed and Feed overrides default to 100.0, the same value the row fillers and the
            // Material objects use.
            dataColumn = new DataColumn("Speed", typeof(double))
            {
                Caption = ApplicationStrings.SpeedOverride,
                DefaultValue = 100.0,
                AllowDBNull = false
            };
            materialsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Feed", typeof(double))
            {
                Caption = ApplicationStrings.FeedOverride,
                DefaultValue = 100.0,
                AllowDBNull = false
            };
            materialsTable.Columns.Add(dataColumn);

            // The Files column exists only for the Mastercam product, so code reading it must
            // check the product or the column first.
            if (definition.Product == Globals.CabinetProduct.Mastercam)
            {
                dataColumn = new DataColumn("Files", typeof(string))
                {
                    Caption = ApplicationStrings.FileMenuItem
                };
                materialsTable.Columns.Add(dataColumn);
            }

            // Holds each row's Material object, which GetListOfMaterialsFromTable reads back and
            // updates.
            dataColumn = new DataColumn("TheMaterialObject", typeof(Material));
            materialsTable.Columns.Add(dataColumn);

            return AddMaterialsToDataTable(materialsTable, definition, materials);
        }

        public void AddPartsToPartsTables(DataSet dataSource, string material, string[] allfiles, string rotate)
        {
            // Appends one parts row per file path under every material row whose name equals
            // material exactly, case-sensitively, unlike AddPartsToDataTable; if no row matches,
            // nothing is added. dataSource must already hold both tables.
            DataTable materialTable = dataSource.Tables[DatasetMaterialTable];

            foreach (DataRow dataRow in materialTable.Rows)
            {
                if (!dataRow["Material"].ToString().Equals(material))
                {
                    continue;
                }

                var partsTable = dataSource.Tables[DatasetPartsListTable];
                // PartId continues from the row count and is incremented before use: with 3 rows
                // present, three new files get ids 4, 5 and 6; uniqueness is checked on the pair
                // PartId and MaterialId.
                var partId = partsTable.Rows.Count;

                foreach (var filePath in allfiles)
                {
                    var partRow = partsTable.NewRow();
                    partId++;
                    partRow["PartId"] = partId;
                    partRow["MaterialId"] = dataRow["MaterialId"];
                    partRow["Material"] = material;
                    partRow["FileName"] = Path.GetFileName(filePath);
                    partRow["Qty"] = 1;
                    // Only the string "1" turns rotation on; any other value, including null,
                    // leaves it off.
                    partRow["Rotate"] = (rotate == "1");
                    partRow["Angle"] = 90;
                    partRow["PathToFile"] = filePath;
                    partRow["Priority"] = 1;
                    partRow["Include"] = true;
                    partRow["Face"] = "F";

                    // The Part gets "0.0" sizes, while the row keeps the column defaults of 0 for
                    // width, length and thickness.
                    var part = new Part
                    {
                        PrimaryDxf = partRow["PathToFile"].ToString(),
                        Width = "0.0",
                        Length = "0.0",
                        Thickness = "0.0",
                        Material = partRow["Material"].ToString(),
                        Unit = "0",
                        Quantity = partRow["Qty"].ToString(),
                        AllowRotate = (bool)partRow["Rotate"],
                        Mirror = false,
                        Face = partRow["Face"].ToString(),
                        IsFaceDependent = false
                    };

                    // Create bitmap attributes
                    part.PrimaryDxfFileName = Path.GetFileName(part.PrimaryDxf);

                    // The drawing name swaps the DXF extension for emcam in the educational mode
                    // and mcam otherwise, so door.dxf becomes door.emcam or door.mcam.
                    if (ValidationManager.IsEducationalSim())
                    {
                        part.PrimaryMastercamDrawingName = Path.GetFileName(Path.ChangeExtension(part.PrimaryDxf, "emcam"));
                    }
                    else
                    {
                        part.PrimaryMastercamDrawingName = Path.GetFileName(Path.ChangeExtension(part.PrimaryDxf, "mcam"));
                    }

                    // Front and back faces share the primary drawing name and DXF path, and the
                    // bitmap path is the DXF path with a bmp extension.
                    part.FrontFaceMastercamFileName = part.PrimaryMastercamDrawingName;
                    part.BackFaceMastercamFileName = part.PrimaryMastercamDrawingName;

                    part.FrontFaceDxfFilePath = part.PrimaryDxf;
                    part.BackFaceDxfFilePath = part.PrimaryDxf;

                    part.Name = Path.GetFileNameWithoutExtension(part.PrimaryDxf);
                    part.BitmapFilePath = Path.ChangeExtension(part.PrimaryDxf, "bmp");
                    part.BitmapFileName = Path.GetFileName(part.BitmapFilePath);

                    // Assign the part object to the datarow
                    partRow["PartObject"] = part;

                    // The row joins the table here, and the composite primary key and any relation
                    // constraint are checked at this point.
                    partsTable.Rows.Add(partRow);
                }
            }
        }

        // PROD-5805
        public void AddNewMaterialToMaterialTable(DataSet dataSource, Definition definition)
        {
            // Appends one default material row to the existing material table and stores with it a
            // Material object built from the row values.
            var materialRow = dataSource.Tables[DatasetMaterialTable].NewRow();
            var materialTable = materialRow.Table;
            var dataRow = materialTable.NewRow();
            // Number and id both derive from the current count: with 2 rows, the new row gets
            // MaterialId 3 and the default material name followed by " 3".
            var materialNumber = materialTable.Rows.Count + 1;

            dataRow["MaterialId"] = dataSource.Tables[DatasetMaterialTable].Rows.Count + 1;
            dataRow["Material"] = definition.MySettings.DefaultMaterialName + " " + materialNumber.ToString();
            // SheetWidth and SheetLength must hold numbers that parse in the current culture;
            // CreateMaterialTable fills them when empty.
            dataRow["Width"] = double.Parse(definition.MySettings.SheetWidth, NumberStyles.Any);
            dataRow["Length"] = double.Parse(definition.MySettings.SheetLength, NumberStyles.Any);
            dataRow["Quantity"] = 0;
            dataRow["Conventional Cutting Direction"] = true;
            dataRow["Grain"] = ApplicationStrings.IgnoreNesting;
            // The defaults match those set by AddMaterialsToDataTable: quantity 0, conventional
            // direction on, grain ignored, speed and feed 100.
            dataRow["Speed"] = 100;
            dataRow["Feed"] = 100;

            // Create the Material Object and set the key fields
            var materialObject = new Material
            {
                Name = dataRow["Material"].ToString(),
                SafeName = UtilityService.Instance.RemoveInvalidCharactersFromPath(dataRow["Material"].ToString()),
                Width = dataRow["Width"].ToString(),
                Length = dataRow["Length"].ToString(),
                Quantity = "0",
                Grain = dataRow["Grain"].ToString(),
                Conventional = true,
                SpeedOverride = 100.0,
                FeedOverride = 100.0
            };

            // Assign the Material Object to the datarow
            dataRow["TheMaterialObject"] = materialObject;

            // Adding the row checks the MaterialId primary key against the rows already present.
            materialTable.Rows.Add(dataRow);
        }

        public DataTable MakeOperationsTable(string opfile)
        {
            // Columns after OP ID are named with localized strings, so readers must index them
            // through the same ApplicationStrings values.
            var dataTable = new DataTable(DatasetOperationsTable);
            var dataColumn = new DataColumn("OP ID", typeof(int));
            dataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn(ApplicationStrings.OperationType, typeof(string));
            dataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn(ApplicationStrings.ToolComment, typeof(string));
            dataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn(ApplicationStrings.ToolNumber, typeof(string));
            dataTable.Columns.Add(dataColumn);
            dataColumn = new DataColumn(ApplicationStrings.OperationComment, typeof(string));
            dataTable.Columns.Add(dataColumn);
            // A new Mastercam file is started before opfile is opened; if opening fails, the table
            // comes back with its columns, no rows and no warning.
            FileManager.New(false);
            bool fileIsOpen = FileManager.Open(opfile);
            var unsupported = false;

            if (fileIsOpen)
            {
                // Each operation in the open file gives at most one row; null and unsupported
                // operations are skipped and only raise the flag.
                var operations = SearchManager.GetOperations();

                foreach (Operation operation in operations)
                {
                    var datarow = dataTable.NewRow();

                    if (operation != null)
                    {
                        bool isSupported = IsOperationTypeSupportedAtThisTime(operation.Type);

                        if (isSupported)
                        {
                            datarow["OP ID"] = operation.GetOperationID();
                            // A missing operation name gives a single-space comment and a type of
                            // None instead of the mapped type name.
                            datarow[ApplicationStrings.OperationComment] = operation.Name ?? " ";
                            datarow[ApplicationStrings.OperationType] = operation.Name == null ? ApplicationStrings.None : GetOperationNameFromType(operation.Type);
                            // The tool number is formatted with the current culture.
                            datarow[ApplicationStrings.ToolNumber] = operation.OperationTool.Number.ToString(CultureInfo.CurrentCulture);
                            datarow[ApplicationStrings.ToolComment] = operation.OperationTool.Name;

                            dataTable.Rows.Add(datarow);
                        }
                        else
                        {
                            unsupported = true;
                        }
                    }
                    else
                    {
                        unsupported = true;
                    }
                }

                // One warning is shown after the loop, however many operations were skipped.
                if (unsupported)
                {
                    // Alert the user of any unsupported or unkown operations.
                    MessageBox.Show(ApplicationStrings.UnsupportedOperationForNETHookAPINotLoadedMessage, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return dataTable;
        }

        public DataTable CreatePartsTable(DataTable materialsTable, IList<Part> parts)
        {
            // Builds the parts table schema; MaterialId is the child column of the MaterialOrder
            // relation, which DataSource and CustomDataSource add afterwards.
            var partsTable = new DataTable(DatasetPartsListTable);

            // This field determines the relationship for parts to materials
            var dataColumn = new DataColumn("PartId", typeof(int))
            {
                Caption = "PartId"
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("MaterialId", typeof(int))
            {
                Caption = "MaterialId"
            };
            partsTable.Columns.Add(dataColumn);

            // Composite key: the same PartId may appear under different MaterialId values, but not
            // twice under one.
            partsTable.PrimaryKey = new[] { partsTable.Columns["PartId"], partsTable.Columns["MaterialId"] };

            // Read-only columns such as this one are set in code on new rows before they are
            // added; the editable ones are the ids, Qty, Rotate, Angle, Mirror, Priority, Include
            // and Custom1 to Custom10.
            dataColumn = new DataColumn("Material", typeof(string))
            {
                Caption = ApplicationStrings.Material,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("FileName", typeof(string))
            {
                Caption = ApplicationStrings.Filename,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Description", typeof(string))
            {
                Caption = ApplicationStrings.Description,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Width", typeof(double))
            {
                DefaultValue = 0,
                Caption = ApplicationStrings.Width,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Length", typeof(double))
            {
                DefaultValue = 0,
                Caption = ApplicationStrings.Length,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Thickness", typeof(double))
            {
                DefaultValue = 0,
                Caption = ApplicationStrings.Thickness,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Unit#", typeof(string))
            {
                DefaultValue = "0",
                Caption = ApplicationStrings.PartUnitNumberGridHeader,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            // Qty is an int here, while GetListOfMaterialsFromTable compares its text to "0" and
            // copies it to the Part as a string.
            dataColumn = new DataColumn("Qty", typeof(int))
            {
                Caption = ApplicationStrings.PartQuantityGridHeader,
                DefaultValue = 1
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Rotate", typeof(bool))
            {
                DefaultValue = false,
                Caption = ApplicationStrings.PartRotateGridHeader
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Angle", typeof(double))
            {
                DefaultValue = 90.0,
                Caption = ApplicationStrings.Angle
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Mirror", typeof(bool))
            {
                DefaultValue = false,
                Caption = ApplicationStrings.Mirror
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Face", typeof(string))
            {
                Caption = ApplicationStrings.PartFaceGridHeader,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            // FaceDependent defaults to true whenever a filler does not set it.
            dataColumn = new DataColumn("FaceDependent", typeof(bool))
            {
                DefaultValue = true,
                Caption = ApplicationStrings.PartFaceDependencyHeader,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("PathToFile", typeof(string))
            {
                Caption = ApplicationStrings.PartPathToFileGridHeader,
                ReadOnly = true
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Priority", typeof(int))
            {
                DefaultValue = 1,
                Caption = ApplicationStrings.Priority
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Include", typeof(bool))
            {
                DefaultValue = true,
                Caption = ApplicationStrings.PartIncludeGridHeader
            };
            partsTable.Columns.Add(dataColumn);

            // PROD-13125
            dataColumn = new DataColumn("Custom1", typeof(string))
            {
                Caption = ApplicationStrings.Custom1
            };
            // Ten free-text custom columns are filled from Part.CustomColumn indices 0 to 9 by
            // AddPartsToDataTable.
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom2", typeof(string))
            {
                Caption = ApplicationStrings.Custom2
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom3", typeof(string))
            {
                Caption = ApplicationStrings.Custom3
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom4", typeof(string))
            {
                Caption = ApplicationStrings.Custom4
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom5", typeof(string))
            {
                Caption = ApplicationStrings.Custom5
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom6", typeof(string))
            {
                Caption = ApplicationStrings.Custom6
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom7", typeof(string))
            {
                Caption = ApplicationStrings.Custom7
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom8", typeof(string))
            {
                Caption = ApplicationStrings.Custom8
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom9", typeof(string))
            {
                Caption = ApplicationStrings.Custom9
            };
            partsTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("Custom10", typeof(string))
            {
                Caption = ApplicationStrings.Custom10
            };
            partsTable.Columns.Add(dataColumn);

            // Holds each row's Part object, which GetListOfMaterialsFromTable reads back and
            // updates.
            dataColumn = new DataColumn("PartObject", typeof(Part));
            partsTable.Columns.Add(dataColumn);

            // A null parts list returns the empty table; otherwise rows are added wherever a
            // part's material name matches a material row.
            return (parts != null) ? AddPartsToDataTable(partsTable, materialsTable, parts) : partsTable;
        }

        #region Connector Methods
        public DataSet CustomDataSource(Definition definition)
        {
            // Create a dataset
            var dataSet = new DataSet(DatasetCutlist);

            // Create table and add to dataset
            dataSet.Tables.Add(CreateMaterialTable(definition, CutlistManager.Instance.MaterialList));
            dataSet.Tables.Add(CreatePartsTable(dataSet.Tables[DatasetMaterialTable], CutlistManager.Instance.PartsList));

            // This source is used for both KCD and NEST. Relationships are set here.
            var myrelation = new DataRelation(DataRelationshipByMaterialName,
                    dataSet.Tables[DatasetMaterialTable].Columns["MaterialId"],
                    dataSet.Tables[DatasetPartsListTable].Columns["MaterialId"]);

            // Adding the relation also sets up constraints, so every part row's MaterialId must
            // exist in the material table; AddPartsToDataTable copies ids only from material rows,
            // which keeps this true.
            dataSet.Relations.Add(myrelation);

            return dataSet;
        }

        /// <summary>
        ///  <para>This method returns a dataset of a material table and a parts table, related by material.</para>
        ///
        ///  Function: DataSource

        ///  <param name="definition">Load settings from file and passes them to the Post Interface object</param>
        ///  <returns>returns a dataset</returns>

        /// </summary>
        public DataSet DataSource(Definition definition)
        {
            // Create a dataset
            DataSet dataSet = new DataSet(DatasetCutlist);

            // For the Mastercam product, the material table starts with one row named after the
            // default material; other products take their names from CutlistManager.
            var materialList = new List<string> { definition.MySettings.DefaultMaterialName };

            // Create table and add to dataset
            if (definition.Product == Globals.CabinetProduct.Mastercam)
            {
                dataSet.Tables.Add(this.CreateMaterialTable(definition, materialList));
            }
            else
            {
                dataSet.Tables.Add(this.CreateMaterialTable(definition, CutlistManager.Instance.MaterialList));
            }

            // Parts whose material matches no material row get no row, so for Mastercam every
            // cutlist part outside the default material is left out.
            dataSet.Tables.Add(this.CreatePartsTable(dataSet.Tables[DatasetMaterialTable], CutlistManager.Instance.PartsList));

            // This source is used for both KCD and NEST. Relationships are set here.
            var myrelation = new DataRelation(DataRelationshipByMaterialName,
                    dataSet.Tables[DatasetMaterialTable].Columns["MaterialId"],
                    dataSet.Tables[DatasetPartsListTable].Columns["MaterialId"]);

            // The relation is added last because both MaterialId columns must already exist in the
            // set.
            dataSet.Relations.Add(myrelation);

            return dataSet;
        }

        #endregion


        #region Private Methods

        private DataTable AddPartsToDataTable(DataTable partsTable, DataTable materialsTable, IList<Part> parts)
        {
            // Ids start at -1 and are incremented before use, so the first part row gets PartId 0
            // and numbering runs across all materials.
            int id = -1;

            // The outer loop is over materials, so rows group by material: with A (id 0), B (id 1)
            // and parts p1 of B, p2 of A, p3 of a, p2 gets 0 and p3 gets 1 under A, then p1 gets 2
            // under B.
            foreach (DataRow datarow in materialsTable.Rows)
            {
                foreach (Part part in parts)
                {
                    var row = partsTable.NewRow();

                    // Names are compared ignoring case under the current culture, and a part
                    // matching several material rows gets a row for each.
                    if (string.Equals(part.Material, datarow["Material"].ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        id++;

                        row["PartId"] = id;
                        row["MaterialId"] = datarow["MaterialId"];
                        row["Material"] = part.Material;
                        row["FileName"] = part.PrimaryDxfFileName;
                        row["Description"] = part.Name;
                        // Sizes, quantity and priority are parsed in the current culture; an empty
                        // or non-numeric string throws and stops the whole build.
                        row["Width"] = double.Parse(part.Width, NumberStyles.Any);
                        row["Length"] = double.Parse(part.Length, NumberStyles.Any);
                        row["Thickness"] = double.Parse(part.Thickness, NumberStyles.Any);
                        // An empty Unit is stored as "0".
                        row["Unit#"] = part.Unit == string.Empty ? "0" : part.Unit;
                        row["Qty"] = int.Parse(part.Quantity);
                        row["Rotate"] = part.AllowRotate;
                        // Angle is always 90, whatever the part holds.
                        row["Angle"] = 90;
                        row["Mirror"] = part.Mirror;
                        row["Face"] = part.Face;
                        row["PathToFile"] = part.PrimaryDxf;
                        row["Priority"] = int.Parse(part.Priority);
                        row["Include"] = part.Include;
                        row["FaceDependent"] = part.IsFaceDependent;
                        // PROD-13125

                        row["Custom1"] = part.CustomColumn[0];
                        // CustomColumn must hold at least ten entries, or indexing throws.
                        row["Custom2"] = part.CustomColumn[1];
                        row["Custom3"] = part.CustomColumn[2];
                        row["Custom4"] = part.CustomColumn[3];
                        row["Custom5"] = part.CustomColumn[4];
                        row["Custom6"] = part.CustomColumn[5];
                        row["Custom7"] = part.CustomColumn[6];
                        row["Custom8"] = part.CustomColumn[7];
                        row["Custom9"] = part.CustomColumn[8];
                        row["Custom10"] = part.CustomColumn[9];

                        row["PartObject"] = part;

                        partsTable.Rows.Add(row);
                    }
                }
            }

            return partsTable;
        }

        /// <summary>
        /// <para>Function AddMaterialsToDataTable(<c>materialTable</c>) As DataTable</para>
        /// <para>Arguments: <c>materialTable:</c> Insert material names found in cutlist files.</para>
        /// </summary>
        /// <param name="materialTable"></param>
        /// <returns>A DataTable</returns>
        private DataTable AddMaterialsToDataTable(DataTable materialTable, Definition definition, IEnumerable<string> materials)
        {
            // Ids start at -1 and are incremented before use, so names get MaterialId 0, 1, 2 in
            // enumeration order; duplicate names get separate rows and ids.
            int id = -1;

            foreach (string materialName in materials)
            {
                var material = new Material();
                id++;

                var dataRow = materialTable.NewRow();

                dataRow["MaterialId"] = id;
                dataRow["Material"] = materialName;
                // Sheet sizes are parsed from the settings as doubles and stored in the string
                // columns, and the Material object reads them back from the row as strings.
                dataRow["Width"] = double.Parse(definition.MySettings.SheetWidth, NumberStyles.Any);
                dataRow["Length"] = double.Parse(definition.MySettings.SheetLength, NumberStyles.Any);
                dataRow["Quantity"] = 0;
                dataRow["Conventional Cutting Direction"] = true;
                dataRow["Grain"] = ApplicationStrings.IgnoreNesting;
                dataRow["Speed"] = 100;
                dataRow["Feed"] = 100;

                // The Material's fields are read from the row just filled, so object and row start
                // with the same values.
                material.Name = dataRow["Material"].ToString();
                material.SafeName = UtilityService.Instance.RemoveInvalidCharactersFromPath(dataRow["Material"].ToString());
                material.Width = dataRow["Width"].ToString();
                material.Length = dataRow["Length"].ToString();
                material.Quantity = "0";
                material.Grain = dataRow["Grain"].ToString();
                material.Conventional = true;
                material.SpeedOverride = 100.0;
                material.FeedOverride = 100.0;
                material.MissingOutFilePath = MastercamSettings.SharedNestingFolder;

                // The object stored here is the one GetListOfMaterialsFromTable later updates and
                // returns.
                dataRow["TheMaterialObject"] = material;

                materialTable.Rows.Add(dataRow);
            }

            return materialTable;
        }

        internal bool IsOperationTypeSupportedAtThisTime(OperationType operationType)
        {
            // Ten operation types are accepted, and every other type falls to default and returns
            // false; GetOperationNameFromType maps exactly these ten, so a supported operation
            // never shows as Undefined.
            switch (operationType)
            {
                default:
                    {
                        return false;
                    }
                case OperationType.Contour:
                case OperationType.Drill:
                case OperationType.Pocket:
                case OperationType.CircleMill:
                case OperationType.ThreadMill:
                case OperationType.Slot:
                case OperationType.HelixBore:
                case OperationType.BlockDrill:
                case OperationType.OnionSkinning:
                case OperationType.Engrave:
                    {
                        return true;
                    }
            }
        }

        private string GetOperationNameFromType(OperationType operationType)
        {
            // Undefined is the fallback for any type outside the ten mapped here;
            // MakeOperationsTable calls this only for types that
            // IsOperationTypeSupportedAtThisTime accepts.
            string operationName = ApplicationStrings.Undefined;

            switch (operationType)
            {
                case OperationType.OnionSkinning:
                    {
                        operationName = ApplicationStrings.OnionSkinning;
                        break;
                    }
                case OperationType.Slot:
                    {
                        operationName = ApplicationStrings.SlotMill;
                        break;
                    }
                case OperationType.CircleMill:
                    {
                        operationName = ApplicationStrings.CircleMill;
                        break;
                    }
                case OperationType.HelixBore:
                    {
                        operationName = ApplicationStrings.HelixBore;
                        break;
                    }
                case OperationType.Engrave:
                    {
                        operationName = ApplicationStrings.Engrave;
                        break;
                    }
                case OperationType.Contour:
                    {
                        operationName = ApplicationStrings.Contour;
                        break;
                    }
                case OperationType.Pocket:
                    {
                        operationName = ApplicationStrings.Pocket;
                        break;
                    }
                case OperationType.Drill:
                    {
                        operationName = ApplicationStrings.Drill;
                        break;
                    }
                case OperationType.ThreadMill:
                    {
                        operationName = ApplicationStrings.ThreadMill;
                        break;
                    }
                case OperationType.BlockDrill:
                    {
                        operationName = ApplicationStrings.BlockDrill;
                        break;
                    }
            }

            return operationName;
        }
        #endregion
    }
}
