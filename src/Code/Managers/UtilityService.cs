/*
 * Utility helpers for a Mastercam add-in that work on the open drawing, the program settings and
 * the file system. They sanitise and tokenise file paths, size job-setup stock from the drawing's
 * geometry, find panel depths and thickness from line, arc and point z values, export a
 * print-friendly bitmap, and show the options and nesting dialogs. Every dialog and error message
 * checks ATFService's automated-testing flag and is suppressed while testing runs, but logging
 * through EventManager still happens. Some methods come in pairs: SetTokenPath writes a %mcamdir%
 * token that SwapTokenPath later expands, and PanelStockDimensions feeds
 * CreateOrIgnoreJobSetupStock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Mastercam.App;
using Mastercam.App.Exceptions;
using Mastercam.App.Types;
using Mastercam.BasicGeometry;
using Mastercam.Curves;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.GeometryUtility;
using Mastercam.GeometryUtility.Types;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.Math;
using Mastercam.Operations;
using Mastercam.Support;
using Mastercam.Support.Types;
using FENROVAN.ResourceStrings;
using FENROVAN.UI;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Declares no fields. All state it reads or changes lives in the Mastercam database,
    /// SettingsManager, the registry or other services.
    /// </summary>
    public class UtilityService : SingletonBehaviour<UtilityService>
    {
        /// <summary>
        /// Removes invalid characters rather than replacing them. The file-name part loses invalid
        /// file-name characters and the directory part loses invalid path characters. For example,
        /// C:\out\pa?rt.nc becomes C:\out\part.nc.
        /// </summary>
        public string SanitizeFilePath(string filePath)
        {
            // Splitting on the invalid characters and concatenating the pieces drops every
            // occurrence of them.
            string fileName = string.Concat(Path.GetFileName(filePath).Split(Path.GetInvalidFileNameChars()));
            string directoryPath = string.Concat(Path.GetDirectoryName(filePath).Split(Path.GetInvalidPathChars()));
            string sanitizedFilePath = Path.Combine(directoryPath, fileName);
            return sanitizedFilePath;
        }
        /// <summary>
        /// Get the maximum X, Y, and Z values for all geometry
        /// </summary>
        /// <returns></returns>
        public Globals.StockDimensions PanelStockDimensions(double partLength, double partWidth, double partThickness, bool translatePanel)
        {
            // The all-zero result is returned unchanged when there is no line or arc geometry or
            // no bounding box.
            var result = new Globals.StockDimensions() {X = 0, Y = 0, Z = 0, OriginX = 0, OriginY = 0, OriginZ = 0 };
            try
            {
                // Only lines and arcs count toward the box; points and other entity types are
                // ignored.
                var geometryMask = new GeometryMask(true) { Lines = true, Arcs = true };
                var geometries = SearchManager.GetGeometry(geometryMask);

                if (geometries == null || geometries.Length == 0) return result;

                // CreateLinesArcs makes the bounding box as real entities, and their endpoints
                // supply the extents read below.
                var parameters = new BoundingBoxCommonParams() { CreateCenterPoint = false, CreateLinesArcs = true };
                var geometryBoundingBoxes = GeometryCreationManager.RectangularBoundingBox(parameters, new BoundingBoxRectangularParams(), geometries);

                if (geometryBoundingBoxes == null || geometryBoundingBoxes.Length == 0) return result;

                var xVals = new List<double>();
                var yVals = new List<double>();
                var zVals = new List<double>();

                // Entities that are not lines become null through the as-cast and are skipped. If
                // no line is found, the lists stay empty, Last throws, and the catch returns a
                // default StockDimensions.
                foreach (LineGeometry line in geometryBoundingBoxes.Select(line => line as LineGeometry))
                {
                    if (line == null) continue;

                    xVals.Add(line.EndPoint1.x);
                    xVals.Add(line.EndPoint2.x);
                    yVals.Add(line.EndPoint1.y);
                    yVals.Add(line.EndPoint2.y);
                    zVals.Add(line.EndPoint1.z);
                    zVals.Add(line.EndPoint2.z);

                    // Each bounding-box line is deleted once it has been read, so the temporary
                    // box does not stay in the drawing.
                    line.Delete();
                }

                // Sorting in descending order and taking Last gives the minimum, and taking First
                // gives the maximum.
                var xValMin = xVals.OrderByDescending(x => x).Last();
                var xValMax = xVals.OrderByDescending(x => x).First();
                var yValMin = yVals.OrderByDescending(y => y).Last();
                var yValMax = yVals.OrderByDescending(y => y).First();
                var zValMin = zVals.OrderByDescending(z => z).Last();
                var zValMax = zVals.OrderByDescending(z => z).First();

                // When the z range is within 0.0001 the geometry is flat, so the thickness cannot
                // come from it and partThickness is used instead.
                var sameElevation = Math.Abs(zValMin - zValMax) < 0.0001;

                result.X = Math.Abs((Math.Abs(xValMin) + Math.Abs(xValMax))) < 0.0001 ? Math.Abs(partLength) : xValMax - xValMin;
                result.Y = Math.Abs((Math.Abs(yValMin) + Math.Abs(yValMax))) < 0.0001 ? Math.Abs(partWidth) : yValMax - yValMin;
                result.Z = sameElevation ? Math.Abs(partThickness) : zValMax - zValMin;

                result.OriginX = xValMin + result.X / 2;
                result.OriginY = yValMin + result.Y / 2;
                // A translated panel has its top at zero. Otherwise flat geometry puts the origin
                // at partThickness, and 3D geometry puts it at its highest z.
                result.OriginZ = translatePanel ? 0 : sameElevation ? partThickness : zValMax;
            }
            catch (Exception ex)
            {
                // The error is logged and shown. The return value is discarded because this method
                // returns the stock dimensions instead.
                LogAndDisplayMessage($"{ex.Message}", MessageSeverityType.Error,
                    MCamReturn.Failed);
                // The reset gives Z = 0, which CreateOrIgnoreJobSetupStock treats as having
                // nothing to report.
                result = new Globals.StockDimensions();
            }

            return result;
        }

        /// <summary>
        /// Optionally starts a new file. Then it makes sure the current machine group matches the
        /// machine definition's type before making that definition the active machine.
        /// </summary>
        public void CreateMachineGroup(string lastMachineDefinition, bool fileNew = false)
        {
            if (fileNew)
            {
                FileManager.New();

                if (ATFService.Instance.AutomatedTestingEnabled)
                {
                    // Under automated testing, a new file also goes back to the default
                    // configuration, so test runs start from the same state.
                    Configuration.ChangeConfiguration(false, ConfigurationChangeType.Default, false);
                }
            }

            // DO NOT CREATE A MACHINE UNLESS WE NEED TO...,
            if (string.IsNullOrEmpty(lastMachineDefinition))
            {
                // Returning here still leaves the new file in place when fileNew was set.
                return;
            }

            var extension = Path.GetExtension(lastMachineDefinition);
            // The match ignores case. A definition with the .mcam-mmd extension gets a mill group.
            // Any other extension, including none (an empty string), gets a router group.
            switch (extension.ToLower())
            {
                case ".mcam-mmd":
                    {
                        // The group is created only when the current one is of a different type,
                        // so repeated calls do not add duplicate groups.
                        if (!MachineDefManager.IsCurrentMachineGroupMill())
                        {
                            MachineDefManager.CreateMillMachineGroup();
                        }
                    }
                    break;
                default:
                    {
                        if (!MachineDefManager.IsCurrentMachineGroupRouter())
                        {
                            MachineDefManager.CreateRouterMachineGroup();
                        }
                    }
                    break;
            }

            OperationsManager.ActiveMachine = lastMachineDefinition;
        }

        /// <summary>
        /// Moves all geometry down by the panel thickness, so a drawing with its bottom at z = 0
        /// ends up with its top at z = 0.
        /// </summary>
        public void TranslatePanelBottomZeroToTopZero(Definition definition)
        {
            SelectionManager.SelectAllGeometry();

            // The translation runs from the construction-plane origin to the same x and y at z =
            // -thickness. Example: with the origin at z = 0 and the highest line point at z = 18,
            // everything moves by -18.
            var fromPoint = new Point3D(ViewManager.CPlane.ViewOrigin.x, ViewManager.CPlane.ViewOrigin.y,
                ViewManager.CPlane.ViewOrigin.z);

            // UseWcs holds the string "1" when line points are to be measured in view coordinates.
            var wcs = definition.MySettings.UseWcs == "1";

            // The thickness is the first positive line z found, negated so the move goes downward.
            // If no line lies above zero, the result is 0 and nothing moves in z.
            var panelThickness = -Math.Abs(GetPanelThicknessForTranslate(wcs));

            var toPoint = new Point3D(ViewManager.CPlane.ViewOrigin.x, ViewManager.CPlane.ViewOrigin.y,
                panelThickness);

            GeometryManipulationManager.TranslateGeometry(fromPoint, toPoint, ViewManager.CPlane, ViewManager.CPlane,
                false);

            // Clears the selection and group colours left by SelectAllGeometry and the
            // translation.
            GraphicsManager.ClearColors(new GroupSelectionMask(Drawing: false, All: true));
        }

        /// <summary>
        /// Returns the first negative z found on the first level with the given name, or 0 when
        /// there is none. Geometry types are tried in a fixed order: arcs, then lines, then points.
        /// </summary>
        public double GetGeometryDepthFromLevel(string levelname, Definition definition)
        {
            var result = 0D;
            var wcs = definition.MySettings.UseWcs == "1";

            SelectionManager.UnselectAllGeometry();

            // When several levels share the name, only the first number returned is searched.
            var levelNumbers = LevelsManager.GetLevelNumbersByName(levelname);

            if (levelNumbers != null && levelNumbers.Any())
            {
                var levelNumber = levelNumbers[0];

                var geometryMask = new GeometryMask(false);
                // The selection mask matches every entity that is not selected, which is why the
                // selection is cleared before each search.
                var selectionMask = new SelectionMask(true) { All = true, Selected = false };

                geometryMask.Arcs = true;
                geometryMask.Lines = false;
                geometryMask.Points = false;
                var arcs = SearchManager.GetGeometry(geometryMask, selectionMask, levelNumber);

                if (arcs != null && arcs.Any())
                {
                    // If the level has any arcs, only the arc centres are checked. When none of
                    // them is below zero, the result stays 0 and the lines and points on the level
                    // are not searched.
                    foreach (var arc in arcs.Cast<ArcGeometry>().Where(a => a.Data.CenterPoint.z < 0))
                    {
                        result = arc.Data.CenterPoint.z;
                        break;
                    }
                }
                else
                {
                    SelectionManager.UnselectAllGeometry();

                    geometryMask.Arcs = false;
                    geometryMask.Lines = true;
                    geometryMask.Points = false;
                    var lines = SearchManager.GetGeometry(geometryMask, selectionMask, levelNumber);

                    if (lines != null && lines.Any())
                    {
                        foreach (var line in lines)
                        {
                            var l = (LineGeometry)line;

                            // Only line endpoints are converted to view coordinates when UseWcs is
                            // set. Arc centres and point positions are always read in raw world
                            // coordinates.
                            if (wcs)
                            {
                                var wcsPoint1 = ViewManager.ConvertToViewCoordinates(l.Data.Point1);
                                var wcsPoint2 = ViewManager.ConvertToViewCoordinates(l.Data.Point2);

                                // Point1 is checked before Point2, and the loop stops at the first
                                // negative z in entity order. That value is not necessarily the
                                // deepest one.
                                if (wcsPoint1.z < 0)
                                {
                                    result = wcsPoint1.z;
                                    break;
                                }

                                if (wcsPoint2.z < 0)
                                {
                                    result = wcsPoint2.z;
                                    break;
                                }
                            }
                            else
                            {
                                if (l.Data.Point1.z < 0)
                                {
                                    result = l.Data.Point1.z;
                                    break;
                                }

                                if (l.Data.Point2.z < 0)
                                {
                                    result = l.Data.Point2.z;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        SelectionManager.UnselectAllGeometry();
                        geometryMask.Arcs = false;
                        geometryMask.Lines = false;
                        geometryMask.Points = true;
                        var points = SearchManager.GetGeometry(geometryMask, selectionMask, levelNumber);

                        if (points != null && points.Any())
                        {
                            foreach (var point in points.Cast<PointGeometry>().Where(p => p.Data.z < 0))
                            {
                                result = point.Data.z;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Displays a message to the user and logs the error
        /// </summary>
        /// <param name="message"></param>
        public void DisplayMessage(string message)
        {
            // Only shows the error dialog, and only when automated testing is off. Nothing is
            // written to the event log here.
            if (!ATFService.Instance.AutomatedTestingEnabled)
            {
                DialogManager.Error(message, ApplicationStrings.ApplicationTitle);
            }
        }
        /// <summary>
        /// Returns the result it was given, so callers can write return LogAndDisplayMessage(...)
        /// with the code they want to report.
        /// </summary>
        public MCamReturn LogAndDisplayMessage(string message, MessageSeverityType messageSeverityType, MCamReturn result = MCamReturn.ErrorExit)
        {
            // The message is wrapped in an exception that is never thrown, so
            // DialogManager.Exception can display it.
            var exception = new MastercamException(message);

            if (!ATFService.Instance.AutomatedTestingEnabled)
            {
                DialogManager.Exception(exception);

            }
            // EventManager gets an empty source when the exception's Source is null.
            var source = exception.Source ?? string.Empty;
            EventManager.LogEvent(messageSeverityType, source, exception.Message);

            return result;
        }

        /// <summary>
        /// Delete everything in the output folder to prepare for the transaction
        /// </summary>
        /// <param name="destination"></param>
        public void PurgeOutputFolder(string destination)
        {
            // Only subdirectories are examined. Files lying directly in destination are never
            // counted or deleted.
            var dirs = Directory.GetDirectories(destination);

            // The prompt appears only when at least one subdirectory has files directly inside it.
            // Subdirectories holding only nested folders do not trigger it and are left alone.
            if (dirs.Any() && dirs.Select(Directory.GetFiles).Any(files => files.Length > 0))
            {
                var confirm = MessageBox.Show(ApplicationStrings.OutputFolderHasFilesWarningMessage,
                    ApplicationStrings.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                // Answering No leaves everything untouched.
                if (confirm == DialogResult.Yes)
                {
                    // The files directly inside each subdirectory are deleted. Each subdirectory
                    // is then removed with whatever it still holds.
                    foreach (var file in dirs.Select(d => Directory.GetFiles(d))
                                 .Where(files => files.Length > 0).SelectMany(files => files))
                    {
                        File.Delete(file);
                    }
                    foreach (var dir in dirs)
                    {
                        Directory.Delete(dir, true);
                    }
                }

            }
        }

        /// <summary>
        /// Keeps only the file name and puts it under the %mcamdir% folder that matches the file
        /// type. Example: C:\x\a.lvl as Level becomes %mcamdir%\ATP\Levels\a.lvl. File types
        /// without a case return the input unchanged.
        /// </summary>
        public string SetTokenPath(string tokenizedPath, Globals.FileType fileType)
        {
            var result = tokenizedPath;
            try
            {
                var fileName = Path.GetFileName(tokenizedPath);

                switch (fileType)
                {
                    case Globals.FileType.Level:
                        {
                            result = @"%mcamdir%\ATP\Levels\" + fileName;
                            break;
                        }
                    case Globals.FileType.Strategy:
                        {
                            result = @"%mcamdir%\ATP\Strategies\" + fileName;
                            break;
                        }
                    case Globals.FileType.RouterOps:
                        {
                            result = @"%mcamdir%\router\ops\" + fileName;
                            break;
                        }
                    case Globals.FileType.MillOps:
                        {
                            result = @"%mcamdir%\mill\ops\" + fileName;
                            break;
                        }
                    case Globals.FileType.LatheOps:
                        {
                            result = @"%mcamdir%\lathe\ops\" + fileName;
                            break;
                        }
                    case Globals.FileType.WireOps:
                        {
                            result = @"%mcamdir%\wire\ops\" + fileName;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // When an exception occurs, result still holds the untouched input path, and that
                // is what is returned.
                LogAndDisplayMessage($"{ex.Message}", MessageSeverityType.Error,
                    MCamReturn.Failed);
            }

            return result;
        }
        /// <summary>
        /// Expands the %mcamdir% token written by SetTokenPath into the shared Mastercam directory.
        /// </summary>
        public string SwapTokenPath(string tokenizedPath)
        {
            var result = tokenizedPath;

            try
            {
                var mcamdir = SettingsManager.SharedDirectory;

                // The trailing backslash is trimmed because every token path supplies its own
                // separator. Example: C:\Shared\ plus %mcamdir%\mill\ops\a gives
                // C:\Shared\mill\ops\a, not a doubled backslash.
                if (mcamdir.EndsWith("\\"))
                {
                    mcamdir = mcamdir.Remove(mcamdir.Length - 1, 1);
                }

                // String.Replace is case-sensitive, so a token with different casing stays
                // unexpanded.
                result = tokenizedPath.Replace("%mcamdir%", mcamdir);
            }
            catch (Exception ex)
            {
                LogAndDisplayMessage($"{ex.Message}", MessageSeverityType.Error,
                    MCamReturn.Failed);
            }

            return result;
        }
        public void ResetAtpRegistryKey()
        {
            // Remove the subkey
            Registry.CurrentUser.DeleteSubKey(Globals.RegistryKeyMastercamAtp, false);
        }
        /// <summary>
        /// Returns the most negative depth across all levels that have geometry, or 0 when no level
        /// has any.
        /// </summary>
        public double GetPanelThicknessFromGeometry(Definition definition)
        {
            var depths = new ArrayList();
            var levelNumbersWithGeometry = LevelsManager.GetLevelNumbersWithGeometry();

            if (levelNumbersWithGeometry == null || levelNumbersWithGeometry.Length == 0)
            {
                return 0;
            }

            foreach (var levelNumber in levelNumbersWithGeometry)
            {
                // Each level is looked up again by name, so levels that share a name all report
                // the depth of the first such level.
                depths.Add(GetGeometryDepthFromLevel(LevelsManager.GetLevelName(levelNumber), definition));
            }

            // An ascending sort puts the deepest value first. Example: depths 0, -18 and -6 give
            // -18. A level with nothing below zero contributes 0.
            depths.Sort();

            return (double)depths[0];
        }

        public void LogMessage(Exception ex)
        {
            // The inner exception's message is preferred because it usually carries the specific
            // cause. The event is always logged as a warning.
            var exceptionMessage = ex.InnerException?.Message ?? ex.Message;
            var source = ex.Source ?? string.Empty;

            EventManager.LogEvent(MessageSeverityType.Warning, source, exceptionMessage);
        }

        /// <summary>
        /// Temporarily switches to a white background with black, four-times-wider geometry, saves
        /// the bitmap, and then restores the background settings. The bitmap save's failure is
        /// stored on the material.
        /// </summary>
        public void MakePrintReady(Material thisMaterial, string bitmap)
        {
            try
            {
                // The gradient branch has to turn the gradient off as well, because a gradient
                // background would otherwise replace the white fill. It also saves and restores
                // both gradient colours.
                if (SettingsManager.GradientBackground == GradientOption.None)
                {
                    var color = SettingsManager.BackgroundColor;
                    SettingsManager.BackgroundColor = Globals.MastercamColourWhite;
                    MakeGeometryColorPrintFriendly();
                    // A failed SaveToBitmap is stored on the material as its image error flag.
                    thisMaterial.HasPartImageErrors = !FileManager.SaveToBitmap(bitmap, false);
                    SettingsManager.BackgroundColor = color;
                    // Geometry is restored to SettingsManager.MainColor, not to each entity's
                    // earlier colour.
                    SetGeometryBackgroundColor();
                }
                else
                {
                    var startColor = SettingsManager.GradientBackgroundStartColor;
                    var endColor = SettingsManager.GradientBackgroundEndColor;
                    var gradient = SettingsManager.GradientBackground;
                    var color = SettingsManager.BackgroundColor;

                    SettingsManager.GradientBackground = GradientOption.None;
                    SettingsManager.BackgroundColor = Globals.MastercamColourWhite;
                    MakeGeometryColorPrintFriendly();
                    thisMaterial.HasPartImageErrors = !FileManager.SaveToBitmap(bitmap, false);
                    SettingsManager.GradientBackgroundStartColor = startColor;
                    SettingsManager.GradientBackgroundEndColor = endColor;
                    SettingsManager.GradientBackground = gradient;
                    SettingsManager.BackgroundColor = color;
                    SetGeometryBackgroundColor();
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = ex.InnerException?.Message ?? ex.Message;

                // The bitmap path is used as the event source, so the log shows which image
                // failed.
                EventManager.LogEvent(MessageSeverityType.Warning, bitmap, exceptionMessage);
            }
        }
        /// <summary>
        /// Logs the exception as a warning and returns a MastercamException with the innermost
        /// available message, without throwing it.
        /// </summary>
        public MastercamException GetMastercamException(Exception ex)
        {
            var exceptionMessage = ex.InnerException?.Message ?? ex.Message;
            var source = ex.Source ?? ApplicationStrings.ApplicationTitle;

            EventManager.LogEvent(MessageSeverityType.Warning, source, exceptionMessage);

            return new MastercamException(exceptionMessage);
        }

        /// <summary>
        /// Matches exact, case-sensitive cutlist names. Any unknown name, like "Custom Cutlist",
        /// gives Custom. CabMaker32 and CutMasterPro share one combined value here, whereas
        /// SetProduct maps them separately.
        /// </summary>
        public Globals.CabinetProduct GetCabinetProductType(string activeCutlist)
        {
            return activeCutlist switch
            {
                "KCDw" => Globals.CabinetProduct.Kcdw,
                "CabinetPlanner" => Globals.CabinetProduct.CabinetPlanner,
                "CabinetSolutions" => Globals.CabinetProduct.CabinetSolutions,
                "BoxBuilder" => Globals.CabinetProduct.BoxBuilder,
                "Easycab" => Globals.CabinetProduct.EasyCAB,
                "KABnx" => Globals.CabinetProduct.KABnx,
                "Mastercam" => Globals.CabinetProduct.Mastercam,
                "PathFinder3D" => Globals.CabinetProduct.PathFinder3D,
                "Polyboard" => Globals.CabinetProduct.PolyBoard,
                "RouterCAD" => Globals.CabinetProduct.RouterCAD,
                "XP-CNC" => Globals.CabinetProduct.XPCNC,
                "CabMaker32" or "CutMasterPro" => Globals.CabinetProduct.CabMaker32orCutMasterPro,
                "CabinetVision" => Globals.CabinetProduct.CabinetVision,
                "CabinetVision 8 Solid Ultimate" => Globals.CabinetProduct.CabinetVisionSolidUltimate,
                "DFM-2020" => Globals.CabinetProduct.DFM2020,
                "Custom Cutlist" => Globals.CabinetProduct.Custom,
                _ => Globals.CabinetProduct.Custom
            };
        }

        /// <summary>
        /// Replaces each invalid file-name character with an underscore instead of removing it.
        /// Path separators count as invalid too, so Door:Left/Top becomes Door_Left_Top.
        /// </summary>
        public string RemoveInvalidCharactersFromPath(string word)
        {
            var invalids = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder(word);

            foreach (var t in invalids)
            {
                sb.Replace(t, '_');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Logs under a fixed source name and always returns Failed, so callers can return the
        /// result directly.
        /// </summary>
        public MCamReturn LogAutomatedTestError(string message, MessageSeverityType messageSeverityType)
        {
            EventManager.LogEvent(messageSeverityType, "ATP-ATF Process", message);

            return MCamReturn.Failed;
        }

        /// <summary>
        /// Maps configuration names to products with exact, case-sensitive matches; unknown names
        /// become Custom. Unlike GetCabinetProductType, it has separate CabMaker32 and CutMasterPro
        /// values and knows WoodDesigner.
        /// </summary>
        public Globals.CabinetProduct SetProduct(string activeConfiguration)
        {
            return activeConfiguration switch
            {
                "BoxBuilder" => Globals.CabinetProduct.BoxBuilder,
                "CabMaker32" => Globals.CabinetProduct.CabMaker32,
                "CabinetPlanner" => Globals.CabinetProduct.CabinetPlanner,
                "CabinetSolutions" => Globals.CabinetProduct.CabinetSolutions,
                "CabinetVision" => Globals.CabinetProduct.CabinetVision,
                "CabinetVision 8 Solid Ultimate" => Globals.CabinetProduct.CabinetVisionSolidUltimate,
                "CutMasterPro" => Globals.CabinetProduct.CutMasterPro,
                "DFM-2020" => Globals.CabinetProduct.DFM2020,
                "Easycab" => Globals.CabinetProduct.EasyCAB,
                "KABnx" => Globals.CabinetProduct.KABnx,
                "KCDw" => Globals.CabinetProduct.Kcdw,
                "Mastercam" => Globals.CabinetProduct.Mastercam,
                "PathFinder3D" => Globals.CabinetProduct.PathFinder3D,
                "Polyboard" => Globals.CabinetProduct.PolyBoard,
                "RouterCAD" => Globals.CabinetProduct.RouterCAD,
                "WoodDesigner" => Globals.CabinetProduct.WoodDesigner,
                "XP-CNC" => Globals.CabinetProduct.XPCNC,
                _ => Globals.CabinetProduct.Custom,
            };
        }
        public Definition UpdateNestingOptions(Control parent, Definition definition)
        {
            // The dialog is modal, and its Definition is returned whatever button closes it.
            using (var panel = new NestingOptionsView(definition))
            {
                panel.ShowDialog(parent);
                return panel.Definition;
            }
        }
        public void SaveNestingOptions(IWin32Window parent, Definition definition)
        {
            using (var panel = new NestingOptionsView(definition))
            {
                panel.ShowDialog(parent);
                // The edited definition is committed to the master definition file whatever the
                // dialog result is.
                DefinitionManager.Commit(MasterDefinitionManager.Instance.FullPath, panel.Definition);
            }
        }
        public Definition UpdateOptions(Control parent, Definition definition)
        {
            using var panel = new OptionsView(definition);
            panel.ShowDialog(parent);
            return panel.Definition;
        }
        /// <summary>
        /// Unlike SaveNestingOptions, this method shows the dialog and returns without calling
        /// DefinitionManager.Commit or returning the edited definition.
        /// </summary>
        public void SaveOptions(IWin32Window parent, Definition definition)
        {
            using var panel = new OptionsView(definition);
            panel.ShowDialog(parent);
        }

        public void CreateOrIgnoreJobSetupStock(double partLength, double partWidth,
            double partThickness, bool translatePanel)
        {
            // Don't create job setup information if there are values already present in the Job Setup Manager
            var jobsetupStockDimensions = OperationsManager.JobSetupStockSize;

            // The & operator evaluates both tests. Stock is created only when both job-setup x and
            // y are within 0.0001 of zero; an existing size is never overwritten.
            if (!(Math.Abs(jobsetupStockDimensions.x) < 0.0001 &
                  Math.Abs(jobsetupStockDimensions.y) < 0.0001))
            {
                return;
            }

            var geometryStockDimensions = PanelStockDimensions(partLength, partWidth, partThickness, translatePanel);

            // Don't create job setup information if there is nothing to report
            if (geometryStockDimensions.Z < 0.0001)
            {
                return;
            }

            OperationsManager.JobSetupStockSize = new Point3D(geometryStockDimensions.X, geometryStockDimensions.Y, geometryStockDimensions.Z);
            OperationsManager.JobSetupStockOrigin = new Point3D(geometryStockDimensions.OriginX, geometryStockDimensions.OriginY, geometryStockDimensions.OriginZ);
        }

        /// <summary>
        /// Scans every line in the drawing, on any level. Point1 is checked before Point2, and the
        /// method returns the first z above zero, converted to view coordinates when wcs is set, or
        /// 0 if none.
        /// </summary>
        private static double GetPanelThicknessForTranslate(bool wcs)
        {

            var geometryMask = new GeometryMask(false);
            double result = 0;

            geometryMask.Arcs = false;
            geometryMask.Lines = true;
            geometryMask.Points = false;
            var lines = SearchManager.GetGeometry(geometryMask);

            if (lines != null && lines.Any())
            {
                foreach (var line in lines)
                {
                    var l = (LineGeometry)line;

                    if (wcs)
                    {
                        var wcsPoint1 = ViewManager.ConvertToViewCoordinates(l.Data.Point1);
                        var wcsPoint2 = ViewManager.ConvertToViewCoordinates(l.Data.Point2);

                        if (wcsPoint1.z > 0)
                        {
                            result = wcsPoint1.z;
                            break;
                        }

                        if (wcsPoint2.z > 0)
                        {
                            result = wcsPoint2.z;
                            break;
                        }
                    }
                    else
                    {
                        if (l.Data.Point1.z > 0)
                        {
                            result = l.Data.Point1.z;
                            break;
                        }

                        if (l.Data.Point2.z > 0)
                        {
                            result = l.Data.Point2.z;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Prepares geometry for the white-background bitmap in MakePrintReady.
        /// SetGeometryBackgroundColor must run afterwards to reverse the width change.
        /// </summary>
        private static void MakeGeometryColorPrintFriendly()
        {
            var geometries = SearchManager.GetGeometry();

            if (geometries != null && geometries.Any())
            {
                foreach (var geometry in geometries)
                {
                    geometry.Color = Globals.MastercamColourBlack;
                    // Widths are multiplied here and divided by the same factor afterwards, so a
                    // paired call returns each entity to its earlier width.
                    geometry.LineWidth *= 4;
                    geometry.Commit();
                }

                // Clears the group and result colours so the saved image shows the black geometry.
                GraphicsManager.ClearColors(new GroupSelectionMask(Drawing: false, All: true));
            }
        }
        /// <summary>
        /// Inverse of MakeGeometryColorPrintFriendly: every entity gets the main colour and a
        /// quarter of its current width.
        /// </summary>
        private static void SetGeometryBackgroundColor()
        {
            var geometries = SearchManager.GetGeometry();

            if (geometries != null && geometries.Any())
            {
                foreach (var geometry in geometries)
                {
                    geometry.Color = SettingsManager.MainColor;
                    geometry.LineWidth /= 4;
                    geometry.Commit();
                }

                GraphicsManager.ClearColors(new GroupSelectionMask(Drawing: false, All: true));
            }

        }
    }
}
