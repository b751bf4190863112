/*
 * Turns a cut list held in a grid's DataSet into machined Mastercam drawings, and supplies the
 * dialogs that pick the files and folders this work needs. CreateBatch reads each material row and
 * its included part rows into a Batch and works out every output path under a per-material folder.
 * Process then, for each part, opens its DXF, may mirror, rotate or translate it, and saves it as
 * a drawing. Next it imports one operation from the strategy's operations file for each strategy
 * level whose name matches a named level in the drawing, and lets MachineLevel bind geometry and
 * depths to it. SortFaces must run before the part loop for the face-aware products, because the
 * loop reads the flags it sets. Nesting and the report of parts that need further machining come
 * last, once every part file exists.
 */
#region Usings

using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;
using Globals = FENROVAN.Code.Globals;
using Infragistics.Win.UltraWinGrid;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.BasicGeometry;
using Mastercam.Curves;
using Mastercam.Database;
using Mastercam.Support;
using Mastercam.App.Types;
using Mastercam.Database.Types;
using Mastercam.App.Exceptions;
using Mastercam.Math;
using Mastercam.Operations;
using Mastercam.Operations.Types;
using Mastercam.GeometryUtility;
using FENROVAN.Code.Services;
using System.Diagnostics;



#endregion

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Exposes a single shared instance through SingletonBehaviour, so callers reach it as
    /// SingletonBehaviour&lt;ATPManager&gt;.Instance. It keeps no fields of its own, so every
    /// method works only on its arguments, on the open drawing and on the other managers.
    /// </summary>
    public class ATPManager : SingletonBehaviour<ATPManager>
    {
        /// <summary>
        /// Builds a Batch from the grid's data and the definition's settings. Only a DataSet source
        /// is read; for any other object the Batch still carries the strategy, machine and output
        /// folder but holds no materials. Report headings come from a different source for each
        /// product: the cut list header lines for Kcdw, the CutlistManager header for the
        /// CabinetVision variants, and the definition's settings for Mastercam.
        /// </summary>
        public Batch CreateBatch(object data, IDefinition definition)
        {
            var batch = new Batch
            {
                Strategy            = definition.MySettings.StrategyPath,
                MachineDefinition   = definition.MySettings.MachineDefinition,
                SaveFolder          = definition.MySettings.OutputFolder
            };

            // Any product not listed here leaves both report detail properties unset.
            switch (definition.Product)
            {
                case Globals.CabinetProduct.Kcdw:
                    batch.KcdwOrMastercamReportDetails = CreateReportDetails();
                    break;
                case Globals.CabinetProduct.CabinetVision:
                case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                  batch.ReportDetails = SingletonBehaviour<CutlistManager>.Instance.ReportHeader;
                  break;
                case Globals.CabinetProduct.Mastercam:
                     batch.KcdwOrMastercamReportDetails = CreateMastercamReportDetails(definition);
                    break;
                default:
                    break;
            }

            // Materials collect here and the list is handed to the batch. A row whose material
            // object is null does not stop the loop; it only passes the list gathered so far and
            // is then skipped.
            var materials = new System.Collections.ArrayList();
            var dataSet = data as DataSet;
            if (dataSet != null)
            {
                foreach (DataTable materialdataTable in dataSet.Tables)
                {
                    // Only the table named "MaterialTable" is read, so any other tables in the
                    // DataSet are ignored.
                    if (materialdataTable.TableName != "MaterialTable") continue;
                    // pKey numbers the usable material rows from 1 in table order. Rows with no
                    // material object are skipped before the increment, so they leave no gap: rows
                    // valid, null, valid get keys 1 and 2.
                    var pKey = 0;
                    foreach (DataRow materialDataRow in materialdataTable.Rows)
                    {
                        var material = materialDataRow["TheMaterialObject"] as Material;
                        if (material == null)
                        {
                            if (materials.Count > 0)
                            {
                                batch.AddMaterials(materials);
                            }
                            continue;
                        }
                        pKey++;

                        #region Material

                        material.PrimaryKey     = pKey;
                        material.Width          = materialDataRow["Width"].ToString();
                        material.Length         = materialDataRow["Length"].ToString();
                        material.Quantity       = materialDataRow["Quantity"].ToString();
                        material.Grain          = materialDataRow["Grain"].ToString();
                        // These casts need the columns to hold a bool and a double. A DBNull or a
                        // value of another type throws InvalidCastException, and Process turns
                        // that into an ErrorExit through its catch.
                        material.Conventional   = (bool)materialDataRow["Conventional Cutting Direction"];
                        material.SpeedOverride  = (double)materialDataRow["Speed"];
                        material.FeedOverride   = (double)materialDataRow["Feed"];
                        // SafeName is the material name with invalid path characters removed. It
                        // names both the material's subfolder and the files inside it, so two
                        // materials whose names clean to the same text share one folder.
                        material.SafeName       = SingletonBehaviour<UtilityService>.Instance.RemoveInvalidCharactersFromPath(material.Name);
                        material.SafeOutputFolder = Path.Combine(definition.MySettings.OutputFolder, material.SafeName);
                        material.NestListFilePath = Path.Combine(material.SafeOutputFolder, @"Nestlist.ini");
                        material.MissingPartsFilePath = Path.Combine(material.SafeOutputFolder, @"MissingPartsFile.xml");
                        material.AdditionalOperationsFilePath = Path.Combine(material.SafeOutputFolder, "MachiningRequired.txt");
                        material.NestingErrorFilePath = Path.Combine(material.SafeOutputFolder, @"nestlist.err");
                        // The missing-parts output goes to the shared nesting folder and not to
                        // the material's own folder, so every material points at the same file.
                        material.MissingOutFilePath = Path.Combine(MastercamSettings.SharedNestingFolder, @"missing.out");
                        material.ReportFilePath = Path.Combine(material.SafeOutputFolder, material.SafeName + @".xml");
                        // In the educational mode both drawing paths end in .emcam; otherwise they
                        // end in .mcam. The nested drawing path and the main drawing path are
                        // always the same file.
                        if (ValidationManager.IsEducationalSim())
                        {
                          material.MastercamDrawing           = Path.Combine(material.SafeOutputFolder, material.SafeName + @".emcam"); 
                          material.NestedMastercamDrawingFilePath = Path.Combine(material.SafeOutputFolder, material.SafeName + @".emcam");
                        }
                        else
                        {
                          material.MastercamDrawing           = Path.Combine(material.SafeOutputFolder, material.SafeName + @".mcam");                        
                          material.NestedMastercamDrawingFilePath = Path.Combine(material.SafeOutputFolder, material.SafeName + @".mcam");
                        }
                        material.NestedNcFilePath               = Path.Combine(material.SafeOutputFolder, material.SafeName + @".nc");
                        material.Cutlist = definition.MySettings.Cutlist;
                        // Existing parts are cleared before the order rows are added again, so
                        // building the batch twice from the same Material objects does not double
                        // their part lists.
                        if (material.Parts() != null && (material.Parts().Count > 0))
                        {
                            material.Parts().Clear();
                        }

                        #endregion
                        // Part rows come from the "MaterialOrder" relation of the DataSet, so they
                        // must be child rows of this material row.
                        var orderRows = materialDataRow.GetChildRows("MaterialOrder");
                        var cKey = 0;
                        var backOps = 0;
                        var frontOps = 0;
                        foreach (var orderRow in orderRows)
                        {
                            var include = (bool)(orderRow)["Include"];
                            if (include == false) continue;
                            // This test compares text, so it skips only a quantity that prints as
                            // exactly "0". A value such as "0.0" passes and the part is kept.
                            if (orderRow["Qty"].ToString() == "0") continue;
                            var part = orderRow["PartObject"] as Part;
                            if (part == null) continue;
                            // cKey numbers the included parts from 1 and starts again for each
                            // material. ForeignKey links each part to its material's pKey, so the
                            // pair (pKey, cKey) identifies a part within the batch.
                            cKey++;

                            #region Part

                            part.PrimaryKey = cKey;
                            part.ForeignKey = pKey;
                            // The back and front counts come from SortFaceType. SortFaces later
                            // compares them to decide which side of the sheet faces up. Parts of
                            // any other face type are not counted.
                            switch (part.SortFaceType)
                            {
                                case FaceType.Back:
                                    backOps++;
                                    break;
                                case FaceType.Front:
                                    frontOps++;
                                    break;
                            }

                            part.Quantity = orderRow["Qty"].ToString();
                            part.AllowRotate = (bool)orderRow["Rotate"];
                            part.Mirror = (bool)orderRow["Mirror"];
                            part.Priority = orderRow["Priority"].ToString();
                            // Each included part overwrites the material's thickness, so it ends
                            // up equal to the thickness of the last included part.
                            material.Thickness = part.Thickness;
                            // All per-part drawing, face and bitmap paths sit in the material's
                            // subfolder, so parts of different materials may share file names
                            // without clashing.
                            part.PrimaryMastercamDrawingFilePath = Path.Combine(material.SafeOutputFolder, part.PrimaryMastercamDrawingName);
                            part.FrontFaceMastercamFilePath = Path.Combine(material.SafeOutputFolder, part.FrontFaceMastercamFileName);
                            part.BackFaceMastercamFilePath = Path.Combine(material.SafeOutputFolder, part.BackFaceMastercamFileName);
                            part.BitmapFilePath = Path.Combine(material.SafeOutputFolder, part.BitmapFileName);
                            // BlockDrilled starts false here and is set to true only by
                            // MachineLevel, when a block drill operation actually gets drill
                            // points for this part.
                            part.BlockDrilled = false;
                            material.AddPart(part);

                            #endregion
                        }

                        #region End of Loop Processing

                        // The face counts are stored only after all order rows are read, because
                        // SortFaces needs the totals for the whole material.
                        material.NumberOfBackFaceParts = backOps;
                        material.NumberOfFrontFaceParts = frontOps;
                        materials.Add(material);

                        #endregion
                        if (materials.Count > 0)
                        {
                            batch.AddMaterials(materials);
                        }
                    }
                }
            }
                return batch;
        }

        /// <summary>
        /// Runs the whole batch for the grid's data. It builds the batch, sorts faces, then
        /// produces a machined drawing file for each part. After that it nests if asked and reports
        /// materials with extra operations. Any failure logs, shows a message and returns ErrorExit
        /// at once, so later parts and nesting are skipped. The finally block runs on every exit,
        /// the early returns included.
        /// </summary>
        public MCamReturn Process(UltraGrid grd, Definition definition)
        {
            try
            {
                // Each setting is stored as text, and a feature is on only when its value is
                // exactly "1". Any other value, including an empty one, counts as off.
                var nestParts = definition.MySettings.NestParts == @"1";
                var rotateDxf = definition.MySettings.RotateDxf == @"1";
                var combineViews = definition.MySettings.CombineViews == @"1";
                var postParts = definition.MySettings.PostAllFiles == @"1";
                var cabinetProduct = definition.Product;
                var ignoreBlanked = definition.MySettings.IgnoreBlanked == @"1";
                var translateZedToTopOfPart = definition.MySettings.TranslateZedToTopOfPart == @"1";
                var createPartstock = definition.MySettings.CreatePartStock == @"1";
                var batch = CreateBatch(grd.DataSource, definition);
                var strategy = StrategyManager.Deserialize(batch.Strategy);

                //Only do this for Mastercam Cabinet
                switch (cabinetProduct)
                {
                    // Face sorting runs only for the CabinetVision variants and Kcdw, because only
                    // those products fill the face types and DXF file paths it reads. Mastercam
                    // batches keep the default part flags.
                    case Globals.CabinetProduct.CabinetVision:
                    case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                    case Globals.CabinetProduct.Kcdw:
                        if (SortFaces(ref batch) == MCamReturn.ErrorExit)
                        {
                            return MCamReturn.ErrorExit;
                        }
                        break;
                    //NO CASE FOR NORMAL MASTERCAM
                }

                var materials = batch.Materials();
                // Materials and their parts run one at a time in batch order, and each part reuses
                // the single open drawing, which is replaced when the part's DXF is opened.
                foreach (Material material in materials)
                {
                    //We do not set material.Conventional because
                    //we don't want the Machiner to remember the state.
                    //Every time they open the file we want it to be 
                    //set back to default

                    material.SafePath = CreateMaterialFolder(batch.SaveFolder, material.SafeName);
                    // SafePath is created, or reused if it already exists, before any part of this
                    // material is saved. NCI output and the part drawings written below go into
                    // this folder.
                    var parts = material.Parts();
                    foreach (Part part in parts)
                    {
                        var dxfFilePath = part.PrimaryDxf;
                        // For the face-aware products the DXF is chosen by face. It is the back
                        // face file when the part is a back face file or is to be nested back side
                        // up, and the front face file otherwise. Mastercam parts keep their
                        // PrimaryDxf.
                        switch (cabinetProduct)
                        {
                            case Globals.CabinetProduct.Kcdw:
                            case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                            case Globals.CabinetProduct.CabinetVision:
                                if (part.IsBackFaceFile || part.FaceToNest == FaceType.Back )
                                {
                                    dxfFilePath = part.BackFaceDxfFilePath;
                                }
                                else
                                {
                                    dxfFilePath = part.FrontFaceDxfFilePath;
                                }
                                break;
                            default:
                                break;
                        }

                        // A missing DXF aborts the whole run rather than skipping the part, so a
                        // single absent file stops every later part and the nesting step.
                        var fileInfo = new FileInfo(dxfFilePath);
                        if (fileInfo.Exists == false)
                        {
                            var message = ApplicationStrings.ErrorFileNotFoundMessage + @" : " + dxfFilePath;
                            return UtilityService.Instance.LogAndDisplayMessage(message, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }

                        var dxfOpenStatus = FileManager.Open(dxfFilePath);
                        if (!dxfOpenStatus)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.ErroReadingFileMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }

                        // A machine group is created for each part file after it opens, so
                        // operations imported later in this pass have a group to join.
                        UtilityService.Instance.CreateMachineGroup(batch.MachineDefinition);
                        if (translateZedToTopOfPart)
                        {
                            UtilityService.Instance.TranslatePanelBottomZeroToTopZero(definition);
                        }
                        switch (cabinetProduct)
                        {
                            case Globals.CabinetProduct.CabinetVision:
                            case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                                // A part with secondary operations takes one of three paths. A
                                // Both part that is not a back face file goes on to be machined. A
                                // part of any other face type goes on only if it must be mirrored;
                                // otherwise it is marked not to be nested. Every other case
                                // reaches the continue and is neither saved nor machined in this
                                // pass.
                                if (part.HasSecondaryOps)
                                {
                                    if (part.HasToBeMirrored)
                                    {
                                        Mirror();
                                    }
                                    switch (part.FaceType)
                                    {
                                      case FaceType.Both:
                                        {
                                            if (!part.IsBackFaceFile)
                                            {
                                                goto rotateSaveAndMachine;
                                            }
                                        }
                                        break;

                                      default:
                                            {
                                                if (part.HasToBeMirrored)
                                                {
                                                    goto rotateSaveAndMachine;
                                                }
                                                part.IsToBeNested = false;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                                break;
                            default:
                                // Kcdw and Mastercam parts land in this default branch and are
                                // mirrored only when the grid's Mirror column was ticked.
                                if (part.Mirror)
                                {
                                    Mirror();
                                }
                                break;
                        }
                        // Mirroring happens above, before this label, so a mirrored part is
                        // flipped across the Y axis first and then rotated 90 degrees about the
                        // origin.
                        rotateSaveAndMachine:
                        if (rotateDxf)
                        {
                            Rotate();
                        }
                        if (combineViews)
                        {
                            GeometryInteractionManager.CombineArcsByViews();
                        }
                        GraphicsManager.FitScreen();
                        // The bitmap is written after the fit-to-screen step, so the image shows
                        // the part in its final orientation.
                        UtilityService.Instance.MakePrintReady(material, part.BitmapFilePath);

                        var savePath = part.PrimaryMastercamDrawingFilePath;
                        // For the face-aware products the drawing is saved as the back or front
                        // face file, matching the face to be nested. Mastercam parts use the
                        // primary drawing path.
                        switch (cabinetProduct)
                        {
                            case Globals.CabinetProduct.CabinetVision:
                            case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                            case Globals.CabinetProduct.Kcdw:
                                savePath = part.FaceToNest == FaceType.Back ? part.BackFaceMastercamFilePath : part.FrontFaceMastercamFilePath;
                                break;
                            default:
                                break;
                        }

                        var fileSaveStatus = FileManager.SaveAs(savePath);
                        if (!fileSaveStatus)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.ErrorSavingFileMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }
                        // CurrentFileName is set to the new path so that the later Save writes to
                        // this part's file.
                        FileManager.CurrentFileName = savePath;

                        var fileExists = System.IO.File.Exists(strategy.OperationsFile);
                        if (fileExists == false)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.OperationFileMissingMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }
                        // The drawing must have at least one named level, because strategy levels
                        // are matched to drawing levels by name alone.
                        var namedLevels = LevelsManager.GetLevelNumbersWithNames();
                        if (namedLevels == null || namedLevels.Any() == false)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.NoLevelNamesFoundMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }
                        var materialThickness = UtilityService.Instance.GetPanelThicknessFromGeometry(definition);
                        // When the DXF was rotated, width and length swap axes. With Width "24"
                        // and Length "30", rotation gives x = 24 and y = 30; without it, x = 30
                        // and y = 24. A value that does not parse gives 0.
                        var parsedPartWidthValue = double.TryParse(rotateDxf ? part.Width : part.Length, out double width);
                        var xTranslation = (parsedPartWidthValue) ? width : 0;
                        var parsedPartHeightValue = double.TryParse(rotateDxf ? part.Length : part.Width, out double height);
                        var yTranslation = (parsedPartHeightValue) ? height : 0;

                        // If the geometry gives no thickness, meaning its absolute value is under
                        // 0.0001, the part's Thickness text is used instead. If that does not
                        // parse either, the thickness becomes 0.0.
                        if (Math.Abs(materialThickness) < 0.0001)
                        {
                            var parsedSuccessfully = double.TryParse(part.Thickness, out double thickness);
                            materialThickness = (parsedSuccessfully) ? thickness : 0.0;
                        }

                        //Create Job Setup Stock and Material-Top
                        if (createPartstock)
                        {
                            // The stock is sized from the part's translated extents and the
                            // thickness chosen above, and the flag tells the helper whether Z has
                            // been moved to the top of the part.
                            UtilityService.Instance.CreateOrIgnoreJobSetupStock(xTranslation, yTranslation, materialThickness, translateZedToTopOfPart);
                        }


                        // Strategy levels run in the strategy's own order, and currentLevel is the
                        // 0-based position used to look up the matching operation. The first level
                        // uses index 0 because currentLevel starts at -1 and is raised before use.
                        var levels = strategy.GetLevels();
                        var currentLevel = -1;

                        foreach (string thisLevel in levels)
                        {
                            ++currentLevel;
                            var operationId = strategy.GetOperationIndex(currentLevel);
                            // Every named drawing level is compared with the strategy level, so a
                            // strategy level whose name matches two drawing levels is machined
                            // twice. Hidden levels are skipped only when ignoreBlanked is set.
                            foreach (int level in namedLevels)
                            {
                                if (LevelsManager.IsLevelVisible(level) == false && ignoreBlanked)
                                {
                                    continue;
                                }

                                var levelName = LevelsManager.GetLevelName(level);
                                if (!levelName.Equals(thisLevel)) continue;


                                var machiningStatus = MachineLevel(thisLevel, strategy.OperationsFile, operationId, materialThickness, definition, material.Conventional, part);
                                if (machiningStatus != MCamReturn.NoErrors)
                                {
                                    return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.MachiningFailedMessage + @" " + thisLevel, MessageSeverityType.Error, MCamReturn.ErrorExit);
                                }
                            }
                        }
                        // If the part ends up with no toolpaths, the user is asked a Yes or No
                        // question. Answering Yes stops the whole run, and No carries on with this
                        // part.
                        if (ValidationManager.PartHasToolpaths(nestParts) == false)
                        {
                            if (MessageBox.Show(ApplicationStrings.InvalidFileMessage, ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                return MCamReturn.ErrorExit;
                            }
                        }
                        // NCI output is written into the material folder before the save, and only
                        // when posting of all files is enabled.
                        if (postParts)
                        {
                            NCIManager.Instance.CreateNci(part, material.SafePath);
                        }

                        // Save writes to CurrentFileName, which is the path set above, so the
                        // toolpaths land in this part's drawing file.
                        var saveStatus = FileManager.Save();
                        if (saveStatus == false)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.SaveFileFailed, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }
                    }
                }
                // Nesting runs only after every part file has been written, because it reads the
                // saved drawings. It takes the batch by reference, so it can change the batch that
                // this method keeps using.
                if (nestParts)
                {
                    if (NestListManager.Instance.DoNest(ref batch, definition) == MCamReturn.ErrorExit)
                    {
                        return MCamReturn.ErrorExit;
                    }
                    if (batch.NestWarnings)
                    {
                        DialogManager.OK(ApplicationStrings.NestWarningMissingParts, ApplicationStrings.ApplicationTitle);
                      
                    }
                }
                // The report of extra operations is left out during automated testing, since it
                // shows message boxes and opens a separate process.
                if (ATFService.Instance.AutomatedTestingEnabled == false)
                {
                    foreach (Material material in materials)
                    {
                        // A material gets a message only when its list of parts needing additional
                        // operations has at least one entry.
                        if (material.AdditionalOperationPartsList().Count <= 0) continue;

                        var message = ApplicationStrings.MaterialHasBackfaceOperationsMessage + Environment.NewLine + material.AdditionalOperationsFilePath;
                        MessageBox.Show(message, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The path is cleaned and then checked to exist, and a missing file aborts
                        // the run with an error.
                        var path = UtilityService.Instance.SanitizeFilePath(material.AdditionalOperationsFilePath);
                        var fileInfo = new FileInfo(path);
                        if (System.IO.File.Exists(fileInfo.FullName) == false)
                        {
                            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.FileDoesNotExistMessage, MessageSeverityType.Error, MCamReturn.ErrorExit);
                        }

                        // The file name is wrapped in quotes so that a path with spaces reaches
                        // Notepad as a single argument.
                        var arguments =  "\"" + fileInfo.FullName + "\"";
                        var startInfo = new ProcessStartInfo
                        {
                          FileName = @"notepad.exe",
                          Arguments = arguments,
                          UseShellExecute = true,
                        };
                        
                        // Notepad is started only when the signature check on its executable
                        // passes. If it fails, the loop moves on quietly with no message.
                        if (DigitalSignatureVerifier.HasValidSignature(startInfo.FileName)) {
                          System.Diagnostics.Process.Start(startInfo);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception of any kind is turned into the same logged ErrorExit, with the
                // exception's message as the only detail.
                return UtilityService.Instance.LogAndDisplayMessage(exception.Message, MessageSeverityType.Error, MCamReturn.ErrorExit);
            }
            finally
            {
                // When the setting is "0" a new empty drawing replaces the current one, on success
                // and on failure alike, so the last part file is not left open.
                if (definition.MySettings.KeepDrawingOpenAtEndOfProcess == "0")
                {
                    FileManager.New();
                }
            }

            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Machines the drawing that is already open, with no part behind it. It builds a machine
        /// group, checks that the operations file and at least one named level exist, then runs the
        /// same strategy level matching as Process. It passes no part, so nothing part-specific is
        /// touched. Missing inputs are reported with the Question severity and end in ErrorExit.
        /// </summary>
        public MCamReturn ProcessSingleFile(Definition definition)
        {

          // The machine group is created first, before the operations file is checked, so the
          // group is added even when the run stops at the next step.
          UtilityService.Instance.CreateMachineGroup(definition.MySettings.MachineDefinition);
          
          var strategy = StrategyManager.Deserialize(definition.MySettings.StrategyPath);
          var fileExists = System.IO.File.Exists(strategy.OperationsFile);
          if (fileExists == false)
          {
            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.OperationFileMissingMessage, MessageSeverityType.Question, MCamReturn.ErrorExit);
          }

          var namedLevels = LevelsManager.GetLevelNumbersWithNames();
          if (namedLevels == null || namedLevels.Any() == false)
          {
            return UtilityService.Instance.LogAndDisplayMessage(ApplicationStrings.NoNamedLevelsFoundMessage, MessageSeverityType.Question, MCamReturn.ErrorExit);
          }
          
          // The cutting direction comes from the single-file setting here and not from a material,
          // so every level in the file is cut the same way.
          var singleFileConventional = definition.MySettings.SingleFileConventional == @"1";
          var ignoreBlanked = definition.MySettings.IgnoreBlanked == @"1";
          var translateZedToTopOfPart = definition.MySettings.TranslateZedToTopOfPart == @"1";
          var createPartstock = definition.MySettings.CreatePartStock == @"1";

          // Z is translated before the thickness is read from the geometry, so the thickness is
          // measured in the translated position.
          if (translateZedToTopOfPart)
          {
              UtilityService.Instance.TranslatePanelBottomZeroToTopZero(definition);
          }
          
          var materialThickness = UtilityService.Instance.GetPanelThicknessFromGeometry(definition);

            //Create Job Setup Stock and Material-Top
            if (createPartstock)
          {
            // Stock here starts at the origin and takes its thickness from the SingleFileDepth
            // setting. If that setting does not parse, TryParse leaves the depth at 0.
            double.TryParse(definition.MySettings.SingleFileDepth, out double singleDepth);
            UtilityService.Instance.CreateOrIgnoreJobSetupStock(0.0, 0.0, singleDepth, translateZedToTopOfPart);
          }

            // As in Process, the position of each strategy level picks its operation, and every
            // visible drawing level with the same name is machined.
            var levels = strategy.GetLevels();
          var currentLevel = -1;

          foreach (string thisLevel in levels)
          {
            ++currentLevel;
            var operationId = strategy.GetOperationIndex(currentLevel);
            foreach (int level in namedLevels)
            {
              if (LevelsManager.IsLevelVisible(level) == false && ignoreBlanked)
              {
                continue;
              }

              var levelName = LevelsManager.GetLevelName(level);
              if (levelName.Equals(thisLevel) == false)
              {
                continue;
              }
              
              var machiningStatus = MachineLevel(thisLevel, strategy.OperationsFile, operationId, materialThickness, definition, singleFileConventional);
              if (machiningStatus != MCamReturn.NoErrors)
              {
                var message = ApplicationStrings.MachiningFailedMessage + @" " + thisLevel;
                return UtilityService.Instance.LogAndDisplayMessage(message, MessageSeverityType.Error, MCamReturn.ErrorExit);
              }
            }
          }
          return MCamReturn.NoErrors;
        }

        /// <summary>
        /// Imports one operation from the operations file, finds geometry on the named level, and
        /// fills the operation with chains or drill points plus the feed, speed, depth and
        /// top-of-stock overrides. It returns NoErrors when the level is skipped or machined, and
        /// ErrorExit on any failure. Dialogs are shown only when automated testing is off. The part
        /// argument is optional: with a part, outline-only routing and the block drill flag are
        /// honoured.
        /// </summary>
        public MCamReturn MachineLevel(string thisLevel, string operations, int id, double materialThickness, Definition definition, bool conventional, Part part = null)
        {
            try
            {
                // All geometry is unselected first, so selection left over from an earlier level
                // cannot change what the chaining calls below pick up.
                SelectionManager.UnselectAllGeometry();
                var geometryDepthFromLevel = 0.0;

                bool ignoreEmptyLevels = definition.MySettings.IgnoreEmptyLevels == @"1" ;
            
            
            
                // With this setting on, a named level that has no geometry counts as success and
                // imports nothing.
                if (ignoreEmptyLevels)
                {
                  if (ValidationManager.NamedLevelHasNoGeometry(thisLevel))
                  {
                    return MCamReturn.NoErrors;
                  }
                }

                var useGeometryDepths = definition.MySettings.UseGeometryDepths == @"1";
                // With geometry depths on, the depth comes from the geometry on the level. A depth
                // of exactly 0.0 is treated as no geometry found below zero and aborts this level.
                if (useGeometryDepths)
                {
                    geometryDepthFromLevel = SingletonBehaviour<UtilityService>.Instance.GetGeometryDepthFromLevel(thisLevel, definition);
                    if (geometryDepthFromLevel.Equals(0.0))
                    {
                    if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.NoGeoAtNegZMessage)));
                        return MCamReturn.ErrorExit;
                    }
                  
                }
                // SetOpViewsToCurrentSystemViews makes the imported operation use the drawing's
                // current views, which also govern the chaining done below.
                var importOptions = new OperationsManager.ImportOptions
                {
                    FilePath = operations,
                    OperationID = id,
                    SetOpViewsToCurrentSystemViews = true
                };
                // Turning off the NC prompt and replicating the current file name keeps the import
                // from asking the user for an NC file name during a batch run.
                OperationsManager.NCPrompt = false;
                OperationsManager.NCCurrentFileNameMode = NCFileNameMode.Replicate;
                var operation = OperationsManager.ImportOperation(importOptions);
                if (operation == null)
                {
                    if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.OperationImportFailed)));
                    return MCamReturn.ErrorExit;
                }
                // For a part marked to route its outline only, every non-Surface operation is
                // imported but left unchained, so only the outline contour gets toolpaths.
                if (part != null && (part.RouteOutlineOnly && operation.Type != OperationType.Surface))
                {
                    return MCamReturn.NoErrors;
                }
                var levelNumbers = LevelsManager.GetLevelNumbersByName(thisLevel);
                // Only the first level with this name is used for geometry, even when the caller
                // matched a later level that has the same name.
                var levelNumber = levelNumbers[0];
                // setTopOfPartToZeroZ is true when the setting is "0" and is passed to
                // GetOperationOverrides as its setTopOfStock argument.
                var setTopOfPartToZeroZ = (definition.MySettings.SetZedTopOfPart == @"0") ;//Act like it is set to top
                ATPManager.OperationOverrides opOverride = GetOperationOverrides(operation,
                                                                                 useGeometryDepths, 
                                                                                 setTopOfPartToZeroZ, 
                                                                                 materialThickness, 
                                                                                 geometryDepthFromLevel);

                switch (operation.Type)
                {
                    case OperationType.Deprecated://2
                    case OperationType.DeprecatedMillDrill://18
                    case OperationType.Drill:
                    case OperationType.ConventionalDrill:
                    case OperationType.BlockDrill:
                        // Block drilling is allowed only when the current machine group is a
                        // router. On any other group the level aborts with an error.
                        if (operation.Type == OperationType.BlockDrill && !MachineDefManager.IsCurrentMachineGroupRouter())
                        {
                            if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.BlockDrillMappedToLevelMessage)));
                            return MCamReturn.ErrorExit;
                        }
                        var drillpoints = GetDrillPoints(levelNumber);
                        // When no drill points are found, the imported operation is neither
                        // committed nor regenerated, and the method still returns NoErrors.
                        // GetDrillPoints has already shown the warning.
                        if (drillpoints.Count > 0)
                        {
                            var drillOperation = (DrillBasedOperation) operation;
                            drillOperation.DrillPoints              = drillpoints;
                            drillOperation.FeedRate                 = opOverride.FeedRate;
                            drillOperation.SpindleSpeed             = opOverride.SpindleSpeed;
                            drillOperation.Linking.Depth            = opOverride.DepthOfCut;
                            drillOperation.Linking.TopStock         = opOverride.TopOfStockHeight;
                            drillOperation.Commit();
                            drillOperation.Regenerate();
                            // BlockDrilled is set only after a block drill gets points and is
                            // regenerated, so it reflects drilling that actually happened.
                            if (part != null && operation.Type == OperationType.BlockDrill)
                            {
                                part.BlockDrilled = true;
                            }
                        }
                        break;

                    case OperationType.SlotMill: //105
                        // The chains are built from all geometry on the level in the current
                        // construction plane, and all start forward.
                        var slotChains = ChainManager.ChainAll(false, true, ViewManager.CPlane, ChainDirectionType.Forward, thisLevel);
                        if (slotChains == null || slotChains.Length == 0)
                        {
                            if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.ChainingFailedOnLevelMessage)));
                            return MCamReturn.ErrorExit;
                        }
                        var slotMillOperation = (SlotMillOperation) operation;
                        var slotCutterComp = slotMillOperation.CutterComp.Direction;
                        // The chains are flipped when the wanted direction and the compensation
                        // disagree. Conventional with Computer compensation, or climb with Control
                        // compensation, reverses every chain and swaps the compensation. For
                        // example, conventional with Computer becomes reversed chains with
                        // Control. The other two pairs are left unchanged.
                        var shouldSetConventional = conventional && slotCutterComp == CutterCompDir.Computer ||
                                                    conventional == false && slotCutterComp == CutterCompDir.Control;
                        if (shouldSetConventional)
                        {
                            foreach (Chain chain in slotChains)
                            {
                                chain.Direction = (chain.Direction == ChainDirectionType.Forward) ? ChainDirectionType.Backward : ChainDirectionType.Forward;
                            }
                            slotMillOperation.CutterComp.Direction = (slotCutterComp == CutterCompDir.Computer) ? CutterCompDir.Control : CutterCompDir.Computer;
                        }
                        // Each chain starts at its longest entity before sorting, and sorting is
                        // skipped only when the setting is exactly "0" is not met, that is,
                        // sorting runs when DoNotSortChains is "0".
                        ChainManager.StartChainAtLongest(slotChains);
                        if (definition.MySettings.DoNotSortChains == @"0")
                        {
                            ChainManager.SortChains(slotChains, definition.MySettings.ChainingSortType, definition.MySettings.ChainingSortOrder);
                        }
                        slotMillOperation.SetChainArray(slotChains);
                        slotMillOperation.FeedRate              = opOverride.FeedRate;
                        slotMillOperation.SpindleSpeed          = opOverride.SpindleSpeed;
                        slotMillOperation.Linking.Depth         = opOverride.DepthOfCut;
                        slotMillOperation.Linking.TopStock      = opOverride.TopOfStockHeight;

                        // Commit stores the changed parameters, and Regenerate then builds the
                        // toolpath from them. Regenerating first would leave the toolpath built
                        // from the imported values.
                        slotMillOperation.Commit();
                        slotMillOperation.Regenerate();
                        break;

                    // The Surface type is handled as a contour operation and uses the same
                    // direction flip, longest-start and optional sorting as the slot mill case.
                    case OperationType.Surface: //1
                        var contourChains = ChainManager.ChainAll(false, true, ViewManager.CPlane, ChainDirectionType.Forward, thisLevel);
                        if (contourChains == null || contourChains.Length == 0)
                        {
                            if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.ChainingFailedOnLevelMessage)));
                            return MCamReturn.ErrorExit;
                        }
                        var contourOperation = (ContourOperation) operation;
                        var contourComp = contourOperation.CutterComp.Direction;
                        var shouldSetContourConventional = conventional && contourComp == CutterCompDir.Computer ||
                                                     conventional == false && contourComp == CutterCompDir.Control;
                        if (shouldSetContourConventional)
                        {
                            foreach (Chain chain in contourChains)
                            {
                                chain.Direction = (chain.Direction == ChainDirectionType.Forward) ? ChainDirectionType.Backward : ChainDirectionType.Forward;
                            }
                            contourOperation.CutterComp.Direction = (contourComp == CutterCompDir.Computer) ? CutterCompDir.Control : CutterCompDir.Computer;
                        }
                        ChainManager.StartChainAtLongest(contourChains);
                        if (definition.MySettings.DoNotSortChains == @"0")
                        {
                            ChainManager.SortChains(contourChains, definition.MySettings.ChainingSortType, definition.MySettings.ChainingSortOrder);
                        }
                        contourOperation.SetChainArray(contourChains);
                        contourOperation.FeedRate = opOverride.FeedRate;
                        contourOperation.SpindleSpeed = opOverride.SpindleSpeed;
                        contourOperation.Linking.Depth = opOverride.DepthOfCut;
                        contourOperation.Linking.TopStock = opOverride.TopOfStockHeight;

                        contourOperation.Commit();
                        contourOperation.Regenerate();

                        // Routing the outline of an outline-only part marks it as nested but still
                        // needing its other operations.
                        if (part != null && part.RouteOutlineOnly)
                        {
                          part.NestedButNeedsSecondaryOps = true;
                        }
                        break;

                    case OperationType.Engrave: //416
                        var engraveChains = ChainManager.ChainAll(false, true, ViewManager.CPlane, ChainDirectionType.Forward, thisLevel);
                        // In this case only a null chain result aborts the level. An empty array
                        // is passed on to the operation.
                        if (engraveChains == null)
                        {
                            if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.ChainingFailedOnLevelMessage)));
                            return MCamReturn.ErrorExit;
                        }
                        var engraveOperation = (EngraveOperation) operation;
                        engraveOperation.SetChainArray(engraveChains);
                        engraveOperation.FeedRate = opOverride.FeedRate;
                        engraveOperation.SpindleSpeed = opOverride.SpindleSpeed;
                        engraveOperation.Linking.Depth = opOverride.DepthOfCut;
                        engraveOperation.Linking.TopStock = opOverride.TopOfStockHeight;

                        engraveOperation.Commit();
                        engraveOperation.Regenerate();
                        break;

                    case OperationType.Pocket://3
                        var pocketChains = ChainManager.ChainAll(false, true, ViewManager.CPlane, ChainDirectionType.Forward, thisLevel);
                        // As with engraving, only a null result stops the level here, and
                        // pocketing applies no direction handling or chain sorting.
                        if (pocketChains == null)
                        {
                            if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new MastercamException(ApplicationStrings.ChainingFailedOnLevelMessage)));
                            return MCamReturn.ErrorExit;
                        }
                        var pocketOperation = (PocketOperation) operation;
                        pocketOperation.SetChainArray(pocketChains);
                        pocketOperation.FeedRate = opOverride.FeedRate;
                        pocketOperation.SpindleSpeed = opOverride.SpindleSpeed;
                        pocketOperation.Linking.Depth = opOverride.DepthOfCut;
                        pocketOperation.Linking.TopStock = opOverride.TopOfStockHeight;

                        pocketOperation.Commit();
                        pocketOperation.Regenerate();
                        break;

                    // An operation type that is not handled is reported (outside automated
                    // testing) and deleted, and the method still returns NoErrors, so the caller
                    // carries on with the next level.
                    default:
                      if (ATFService.Instance.AutomatedTestingEnabled == false)
                      {
                        MessageBox.Show(ApplicationStrings.NoMachineDefinitionHasBeenSpecifiedMessage, ApplicationStrings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                      }
                      operation.Delete();
                      break;
                }
            }
            catch (Exception exception)
            {
                // Any exception from the import, chaining or regeneration becomes ErrorExit, after
                // a dialog when testing is off.
                if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(exception));
                return MCamReturn.ErrorExit;
            }
            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Opens the single-file dialog for the current drawing. It returns NoFileLoaded, not
        /// ErrorExit, when no drawing is open or the open one has not been saved, and the dialog is
        /// not shown in either case.
        /// </summary>
        public MCamReturn RunSingleFile(Definition definition)
        {
            try
            {
                if (ValidationManager.IsDrawingOpen() == MCamReturn.ErrorExit)
                {
                    return MCamReturn.NoFileLoaded;
                }
                if (ValidationManager.IsDrawingSaved() == MCamReturn.ErrorExit)
                {
                    return MCamReturn.NoFileLoaded;
                }
                // The dialog is modal and owned by the Mastercam window, and it is disposed when
                // closed.
                using (var v = new SingleFileView(definition))
                {
                    v.ShowDialog(WindowService.Instance.MastercamHandle);
                }
            }
            catch (Exception e)
            {
                if (ATFService.Instance.AutomatedTestingEnabled == false)
                {
                  DialogManager.Exception(UtilityService.Instance.GetMastercamException(e));
                }
                return MCamReturn.ErrorExit;
            }
            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Chooses the main dialog by product: the Mastercam product gets MastercamView, and every
        /// other product gets MainView with the master definition's name. Exceptions become
        /// ErrorExit, with a dialog only outside automated testing.
        /// </summary>
        public MCamReturn Run(Definition definition)
        {
            try
            {
                var cabinetProduct = definition.Product;
                if (cabinetProduct == Globals.CabinetProduct.Mastercam)
                {
                    using (var mastercamView = new MastercamView(definition))
                    {
                        mastercamView.ShowDialog(WindowService.Instance.MastercamHandle);
                    }
                }
                else
                {
                    using (var mainForm = new MainView(MasterDefinitionManager.Instance.Name, definition))
                    {
                        mainForm.ShowDialog(WindowService.Instance.MastercamHandle);
                    }
                }
            }
            catch (Exception e)
            {
                if (ATFService.Instance.AutomatedTestingEnabled == false) { 
                  DialogManager.Exception(UtilityService.Instance.GetMastercamException(e));
                }
                return MCamReturn.ErrorExit;
            }
            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Shows a folder picker that starts at the last chosen output folder when that folder
        /// still exists. It returns the chosen path, or an empty string on cancel or when the
        /// chosen folder no longer exists.
        /// </summary>
        public string SelectOutputFolder(Control parent, Definition definition)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = ApplicationStrings.SelectAnOutputFolder;
                var folder = definition.MySettings.LastSelectedOutputDirectory;
                if (Directory.Exists(folder))
                {
                    dialog.SelectedPath = folder;
                }
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog(parent) != DialogResult.OK)
                {
                    return string.Empty;
                }
                if (Directory.Exists(dialog.SelectedPath))
                {
                    return dialog.SelectedPath;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Lets the user pick a strategy file from the shared strategies folder. The folder must be
        /// an absolute drive-letter path with no characters invalid in Windows names, or a rooted
        /// path where '/' is the directory separator; otherwise an exception is thrown. A valid but
        /// absent folder is created before the dialog opens.
        /// </summary>
        public string SelectStrategy(Control parent)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z]:\\(?:[^\\/:*?""<>|\r\n]+\\)*[^\\/:*?""<>|\r\n]*$");

            var folder = MastercamSettings.SharedStrategiesFolder;
            var matchStrategyFolder = regex.IsMatch(folder) || Path.DirectorySeparatorChar == '/' && Path.IsPathRooted(folder);
            if (matchStrategyFolder == false)
            {
                throw new Exception(ApplicationStrings.InvalidStrategyPathsMessage);
            }
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }

            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension      = true;
                dialog.CheckFileExists   = true;
                dialog.CheckPathExists   = true;
                dialog.DefaultExt        = @"strategy";
                dialog.Filter            = ApplicationStrings.StrategyFileFilterHeader + @" (*.xml)|*.xml";
                dialog.InitialDirectory  = folder;
                dialog.Title             = ApplicationStrings.OpenStrategiesFile;
                dialog.ValidateNames     = true;

                var selection = dialog.ShowDialog(parent);
                // A cancelled dialog returns an empty string, which callers use to mean nothing
                // was chosen.
                return selection != DialogResult.OK ? string.Empty : dialog.FileName;
            }
        }
        /// <summary>
        /// Lets the user pick a text or CSV cut list. It starts in the folder of the definition's
        /// current cut list when that file exists, and in the main settings directory otherwise. It
        /// returns an empty string on cancel.
        /// </summary>
        public string SelectCutlist(Control parent, Definition definition)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = "txt";
                dialog.Filter = ApplicationStrings.Cutlist + @" (*.txt)|*.txt|" + ApplicationStrings.ExcelFleFilterHeader + " (*.csv)|*.csv";
                dialog.Title = ApplicationStrings.OpenCutlist;
                dialog.ValidateNames = true;
                var defaultPath = definition.MySettings.Cutlist;
                if (File.Exists(defaultPath))
                {
                    var cutlistDirectory = Path.GetDirectoryName(defaultPath);
                    dialog.InitialDirectory = cutlistDirectory;
                }
                else
                {
                    dialog.InitialDirectory = SettingsManager.MainDirectory;
                }
                var selection = dialog.ShowDialog(parent);
                if (selection != DialogResult.OK)
                {
                    return string.Empty;
                }

                return dialog.FileName;
            }
        }      
        /// <summary>
        /// Same picker as the overload above, but with no starting folder set, so the dialog
        /// decides where to open.
        /// </summary>
        public string SelectCutlist(Control parent)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = "txt";
                dialog.Filter = ApplicationStrings.Cutlist + @" (*.txt)|*.txt|" + ApplicationStrings.ExcelFleFilterHeader + " (*.csv)|*.csv";
                dialog.Title = ApplicationStrings.OpenCutlist;
                dialog.ValidateNames = true;
                var selection = dialog.ShowDialog(parent);
                if (selection != DialogResult.OK)
                {
                    return string.Empty;
                }
                return dialog.FileName;
            }

        }
        /// <summary>
        /// Opens the strategy explorer on the given strategy. After it closes, it returns the
        /// strategy path of the definition the explorer exposes. The caller's own definition
        /// variable is not reassigned.
        /// </summary>
        public string EditStrategy(Control parent, string strategy, Definition definition)
        {
            using (var explorer = new StrategyExplorerView(strategy, definition))
            {
                explorer.ShowDialog(parent);
                definition = explorer.Definition;
            }
            return definition.MySettings.StrategyPath;
        }
        /// <summary>
        /// Checks that a strategy file and the level scan and operations files it names all exist,
        /// after token paths are swapped for real ones. It returns true only when all three exist.
        /// Otherwise it returns false with the error text set to the missing strategy message, or
        /// to the invalid paths message, two line breaks and the first missing path.
        /// </summary>
        public bool ValidateStrategyPaths(string strategy, out string error)
        {
            error = ApplicationStrings.InvalidStrategyPathsMessage;
            if (File.Exists(strategy))
            {
                var strat = StrategyManager.Deserialize(strategy);
                error += Environment.NewLine;
                error += Environment.NewLine;
                var levelScan   = UtilityService.Instance.SwapTokenPath(strat.LevelScanFile);
                var operations  = UtilityService.Instance.SwapTokenPath(strat.OperationsFile);
                if (File.Exists(levelScan) == false)
                {
                    error += levelScan;
                    return false;
                }
                if (File.Exists(operations) == false)
                {
                    error += operations;
                    return false;
                }
            }
            else
            {
                error = ApplicationStrings.StrategyDoesNotExist;
                return false;
            }

            return true;
        }        
        /// <summary>
        /// Opens the strategy explorer with no strategy loaded, so a new strategy can be made. It
        /// returns the strategy path of the definition the explorer holds when it closes.
        /// </summary>
        public string AddStrategy(Control parent, Definition definition)
        {
            using (var explorer = new StrategyExplorerView(definition))
            {
                explorer.ShowDialog(parent);
                definition = explorer.Definition;
            }
            return definition.MySettings.StrategyPath;
        }
        /// <summary>
        /// Picks a router or mill machine definition. Filter 1 lists router files and filter 2
        /// lists mill files. A given machine whose extension is mcam-mmd, in any letter case,
        /// selects the mill filter. With no machine given, the mill filter is used when the current
        /// machine group is a mill. Router is used in all other cases.
        /// </summary>
        public string SelectMachineDefinition(Control parent, string machine)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                var filterIndex = 1;
                var defaultExt = "mcam-rmd";
                var filter = ApplicationStrings.RouterMachineDefinition + " (*.mcam-rmd) | *.mcam-rmd" + "|" + ApplicationStrings.MillMachineDefinition + " (*.mcam-mmd) | *.mcam-mmd";
                if (string.IsNullOrEmpty(machine) == false)
                {
                    var currentExtension = Path.GetExtension(machine).Replace(@".", string.Empty);
                    if (currentExtension.ToLower() == "mcam-mmd")
                    {
                        filterIndex = 2;
                        defaultExt = "mcam-mmd";
                    }
                }
                else if (MachineDefManager.IsCurrentMachineGroupMill())
                {
                        filterIndex = 2;
                        defaultExt = "mcam-mmd";
                }
                dialog.Filter = filter;
                dialog.DefaultExt = defaultExt;
                dialog.FilterIndex = filterIndex;
                dialog.InitialDirectory = MastercamSettings.SharedCncMachinesFolder;
                dialog.Title = ApplicationStrings.SelectMachineDefinitionFile;
                dialog.ValidateNames = true;

                var selection = dialog.ShowDialog(parent);
                return selection != DialogResult.OK ? string.Empty : dialog.FileName;
            }
        }     
        /// <summary>
        /// Picks an operations library, starting in the Ops subfolder of the shared folder for the
        /// running product. Any product other than Mill, Router, Lathe or Wire starts in the router
        /// Ops folder.
        /// </summary>
        public string SelectOperationsFile(Control parent)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = "mcam-operations";
                dialog.Filter = ApplicationStrings.OperationLibrary + " (*.mcam-operations)|*.mcam-operations";
                switch (Configuration.GetCurrentProduct())
                {
                    case ProductType.Mill:
                      dialog.InitialDirectory = System.IO.Path.Combine(MastercamSettings.SharedMillFolder, "Ops");
                      break;
                  case ProductType.Router:
                      dialog.InitialDirectory = System.IO.Path.Combine(MastercamSettings.SharedRouterFolder, "Ops");
                      break;
                  case ProductType.Lathe:
                      dialog.InitialDirectory = System.IO.Path.Combine(MastercamSettings.SharedLatheFolder, "Ops");
                      break;
                  case ProductType.Wire:
                      dialog.InitialDirectory = System.IO.Path.Combine(MastercamSettings.SharedWireFolder, "Ops");
                      break;
                  default:
                      dialog.InitialDirectory = System.IO.Path.Combine(MastercamSettings.SharedRouterFolder, "Ops");
                      break;
              }
                dialog.Title = ApplicationStrings.OpenOperationsFile;
                dialog.ValidateNames = true;
                var selection = dialog.ShowDialog(parent);
                return selection != DialogResult.OK ? string.Empty : dialog.FileName;
            }
        }
        /// <summary>
        /// Picks a level list XML file from the shared levels folder, and returns an empty string
        /// on cancel.
        /// </summary>
        public string SelectLevelList(Control parent)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = @"xml";
                dialog.Filter = ApplicationStrings.LevelListFileFilterHeader + @" (*.xml)|*.xml";
                dialog.InitialDirectory = MastercamSettings.SharedLevelsFolder;
                dialog.Title = ApplicationStrings.OpenLevelScanFile;
                dialog.ValidateNames = true;
                var selection = dialog.ShowDialog(parent);
                return selection != DialogResult.OK ? string.Empty : dialog.FileName;
            }
        }
        /// <summary>
        /// Returns the material's output folder under the given folder, creating it first if
        /// needed. Calling it again for the same names returns the same path and changes nothing.
        /// </summary>
        public string CreateMaterialFolder(string outputFolder, string materialSafeName)
        {
            var path = System.IO.Path.Combine(outputFolder, materialSafeName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        /// <summary>
        /// Rotates every entity in the drawing by 90 degrees about the origin in the current
        /// construction plane. An empty drawing is left alone.
        /// </summary>
        public void Rotate()
        {
            var geometry = SearchManager.GetGeometry();
            if (geometry == null || geometry.Any() == false)
            {
                return;
            }
            foreach (Geometry geo in geometry)
            {
                geo.Rotate(new Point3D(0, 0, 0), 90, ViewManager.CPlane);
            }
        }
        // MAIN private methods
        private MCamReturn SortFaces(ref Batch batch)
        {
            // Sets each part's nesting and secondary-operation flags for one face-up orientation
            // per material. When back face parts outnumber front ones, the back faces up; on a tie
            // or a front majority, the front faces up. Parts on the face that is down are
            // mirrored, and face-dependent ones route only their outline and need a second pass.
            // The batch's HasSecondaryOps flag is set, never cleared. The method returns ErrorExit
            // only when a Both part has no back face DXF.
            var materials = batch.Materials();
            foreach (Material material in materials)
            {
                if (material.NumberOfBackFaceParts > material.NumberOfFrontFaceParts)
                {
                    var parts = material.Parts();
                    foreach (Part part in parts)
                    {
                        switch (part.FaceType)
                        {
                            case FaceType.Both:
                                // The back face file of a Both part is needed before its flags
                                // change, because Process later opens it when the back faces up.
                                if (File.Exists(part.BackFaceDxfFilePath) == false)
                                {
                                    DialogManager.Exception(UtilityService.Instance.GetMastercamException(new FileNotFoundException(part.BackFaceDxfFilePath)));
                                    return MCamReturn.ErrorExit;
                                }
                                batch.HasSecondaryOps = true;
                                part.HasSecondaryOps = true;
                                // A Both part is nested according to its original IsBackFaceFile
                                // value, and the flag is then inverted, so Process treats the part
                                // through the opposite face file.
                                part.IsToBeNested = part.IsBackFaceFile;
                                part.RouteOutlineOnly = false;
                                part.HasToBeMirrored = false;
                                part.IsBackFaceFile = !part.IsBackFaceFile;
                                part.FaceToNest = FaceType.Back;
                                break;
                            case FaceType.Front:
                              // A face-dependent front part with the back facing up is nested
                              // mirrored with its outline only, and its other operations wait for
                              // a second pass. A part that is not face-dependent is simply
                              // mirrored and nested in full.
                              if (part.IsFaceDependent)
                              {
                                part.HasSecondaryOps            = true;
                                part.HasToBeMirrored            = true;
                                part.RouteOutlineOnly           = true;
                                part.NestedButNeedsSecondaryOps = true;
                                part.IsToBeNested               = true;
                                part.FaceToNest                 = FaceType.Front;
                                batch.HasSecondaryOps           = true;
                              }
                              else
                              {
                                part.HasSecondaryOps            = false;
                                part.HasToBeMirrored            = true;
                                part.RouteOutlineOnly           = false;
                                part.NestedButNeedsSecondaryOps = false;
                                part.IsToBeNested               = true;
                                part.FaceToNest                 = FaceType.Front;
                              }
                              
                              break;
                            case FaceType.Back:
                                part.RouteOutlineOnly = false;
                                part.HasToBeMirrored = false;
                                part.HasSecondaryOps = false;
                                part.NestedButNeedsSecondaryOps = false;
                                part.IsToBeNested = true;
                                part.FaceToNest = FaceType.Back;
                                break;
                        }
                        // Parts with secondary operations that are not nested in this pass are
                        // added to the material's back face list.
                        if (part.HasSecondaryOps && part.IsToBeNested == false)
                        {
                            material.AddBackFacePart(part);
                        }
                    }
                }
                else
                {
                    var parts = material.Parts();
                    foreach (Part part in parts)
                    {
                        switch (part.FaceType)
                        {
                            // With the front facing up, a Both part is nested only when it is not
                            // its back face file, and it is nested front side up without
                            // mirroring.
                            case FaceType.Both:
                                part.HasSecondaryOps = true;
                                part.RouteOutlineOnly = false;
                                part.HasToBeMirrored = false;
                                part.IsToBeNested = (part.IsBackFaceFile == false);
                                part.FaceToNest = FaceType.Front;
                                break;
                            case FaceType.Back:
                              // This mirrors the front case above: with the front up, back parts
                              // are mirrored, and face-dependent ones route their outline only.
                              if (part.IsFaceDependent)
                              {
                                part.HasSecondaryOps             = true;
                                part.HasToBeMirrored             = true;
                                part.RouteOutlineOnly            = true;
                                part.NestedButNeedsSecondaryOps  = true;
                                part.FaceToNest                  = FaceType.Back;
                                part.IsToBeNested                = true;
                                batch.HasSecondaryOps            = true;
                              }
                              else
                              {
                                part.HasSecondaryOps            = false;
                                part.HasToBeMirrored            = true;
                                part.RouteOutlineOnly           = false;
                                part.NestedButNeedsSecondaryOps = false;
                                part.FaceToNest                 = FaceType.Back;
                                part.IsToBeNested               = true;
                              }

                              
                              break;
                            case FaceType.Front:
                                part.RouteOutlineOnly = false;
                                part.HasToBeMirrored = false;
                                part.HasSecondaryOps = false;
                                part.NestedButNeedsSecondaryOps = false;
                                part.FaceToNest = FaceType.Front;
                                part.IsToBeNested = true;
                                break;
                        }
                        if (part.HasSecondaryOps && part.IsToBeNested == false)
                        {
                            material.AddBackFacePart(part);
                        }
                    }
                }
            }
            return MCamReturn.NoErrors;
        }
        /// <summary>
        /// Mirrors every entity in the drawing across the line through the origin along Y in the
        /// current construction plane, which turns x into -x. An empty drawing is left alone.
        /// </summary>
        private void Mirror()
        {
            var geometry = SearchManager.GetGeometry();
            if (geometry == null || geometry.Any() == false) return;

            foreach (Geometry geo in geometry)
            {
                geo.Mirror(new Line3D(new Point3D(0, 0, 0), new Point3D(0, 1, 0)), ViewManager.CPlane);
            }
        }
        /// <summary>
        /// Collects drill points from one level. Arcs come first: each arc whose centre lies within
        /// chain tolerance of Z zero gives a point at its centre, converted to world coordinates.
        /// Only when the level has no arcs are point entities near Z zero used. When there are
        /// neither, a warning is shown outside testing and an empty list is returned.
        /// </summary>
        private System.Collections.ArrayList GetDrillPoints(int level)
        {
            var operationPoints = new System.Collections.ArrayList();

            //Filter for Arcs
            var mask = new GeometryMask(false)
            {
                Arcs = true,
                Points = false,
                Lines = false
            };
            // An empty selection mask with a level number restricts the search to that level and
            // its geometry type, without regard to what is selected.
            var selectionMask = new SelectionMask(false);
            var arcs = SearchManager.GetGeometry(mask, selectionMask, level);
            if (arcs != null && arcs.Any())
            {
                foreach (Geometry geo in arcs)
                {
                    var arc = (ArcGeometry) geo;
                    // Arcs are filtered by the Z of their centre in their own view. A level with
                    // arcs that are all off Z zero yields no points, and the point entities are
                    // not searched as a fallback.
                    if (Math.Abs(arc.Data.CenterPoint.z) < ChainManager.ChainTolerance)
                    {
                        var center = ViewManager.ConvertToWorldCoordinates(arc.Data.CenterPoint, arc.View);
                        operationPoints.Add(new DrillPoint(center, arc));
                    }
                }
            }
            else
            {
                mask.Arcs = false;
                mask.Points = true;
                mask.Lines = false;

                var points = SearchManager.GetGeometry(mask, selectionMask, level);
                if (points != null && points.Any())
                {
                  // Point entities keep their own coordinates and are not converted to world
                  // coordinates, unlike arc centres.
                  foreach (var pGeo in points.Cast<PointGeometry>().Where(pGeo => Math.Abs(pGeo.Data.z) < ChainManager.ChainTolerance))
                  {
                    operationPoints.Add(new DrillPoint(new Point3D(pGeo.Data.x, pGeo.Data.y, pGeo.Data.z)));
                  }
                }
                else
                {
                    if (ATFService.Instance.AutomatedTestingEnabled == false) DialogManager.Exception(UtilityService.Instance.GetMastercamException(new System.Exception(ApplicationStrings.NoArcsOnLevelMessage)));
                }
            }

            return operationPoints;
        }
        /// <summary>
        /// Works out the feed, speed, depth and top of stock to apply. Feed and speed always stay
        /// as imported. With both geometry depths and top-of-stock on, the depth is the thickness
        /// minus the geometry depth and the top sits at the thickness. For example, a thickness of
        /// 0.75 and a geometry Z of -0.25 give a depth of 0.5 and a top of 0.75. Otherwise each
        /// flag acts alone: geometry depths replace the depth with the geometry Z, and top-of-stock
        /// sets the top to 0.0.
        /// </summary>
        private OperationOverrides GetOperationOverrides(Operation operation, bool useGeometryDepths, bool setTopOfStock, double materialThickness, double geometryZ)
        {
            var opOverRide = new OperationOverrides
            {
                TopOfStockHeight = operation.Linking.TopStock,
                DepthOfCut = operation.Linking.Depth,
                FeedRate = operation.FeedRate,
                SpindleSpeed = operation.SpindleSpeed
            };
            if (useGeometryDepths && setTopOfStock)
            {
                // Absolute values are used so that signed inputs still give a depth measured down
                // from the top, whether the thickness or Z is stored as negative or positive.
                opOverRide.DepthOfCut = Math.Abs(materialThickness) - Math.Abs(geometryZ);
                opOverRide.TopOfStockHeight = Math.Abs(materialThickness);
            }
            else
            {
                opOverRide.DepthOfCut = (useGeometryDepths) ? geometryZ : operation.Linking.Depth;
                opOverRide.TopOfStockHeight = (setTopOfStock) ? 0.0 : operation.Linking.TopStock;
            }
            return opOverRide;
        }
        /// <summary>
        /// Values applied to an imported operation by MachineLevel, one set per level, computed by
        /// GetOperationOverrides.
        /// </summary>
        public struct OperationOverrides
        {
            /// <summary>
            /// Linking top-of-stock height written to the operation.
            /// </summary>
            public double TopOfStockHeight;
            /// <summary>
            /// Linking depth written to the operation.
            /// </summary>
            public double DepthOfCut;
            public double FeedRate;
            public int SpindleSpeed;
        }
        // PRIVATE METHODS
        private ReportDetails CreateReportDetails()
        {
          var details = new ReportDetails();
          var headerLines = SingletonBehaviour<CutlistManager>.Instance.ReportHeader;
          if (headerLines != null && headerLines.Any())
          {
            details = new ReportDetails
            {
              HeadingLine1 = headerLines[0],
              HeadingLine2 = headerLines[1],
              HeadingLine3 = headerLines[2],
              HeadingLine4 = headerLines[3],
              HeadingLine5 = headerLines[4],
              JobOrderDate = headerLines[5],
              JobDueDate   = headerLines[6],
              InvoiceNumber = headerLines[7],
            };
          }
          return details;
        }
      /// <summary>
      /// Builds report headings for the Mastercam product straight from the definition's report
      /// settings, with no check on their values.
      /// </summary>
      private ReportDetails CreateMastercamReportDetails(IDefinition definition)
      {
        var details = new ReportDetails
        {
            HeadingLine1   = definition.MySettings.ReportHeading1,
            HeadingLine2   = definition.MySettings.ReportHeading2,
            HeadingLine3   = definition.MySettings.ReportHeading3,
            HeadingLine4   = definition.MySettings.ReportHeading4,
            HeadingLine5   = definition.MySettings.ReportHeading5,
            JobOrderDate   = definition.MySettings.OrderDate,
            JobDueDate     = definition.MySettings.DueDate,
            InvoiceNumber  = definition.MySettings.Invoice,
        };
        return details;
      }
    }
}
