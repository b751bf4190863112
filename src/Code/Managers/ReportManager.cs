/*
 * Produces and consumes nesting report data for one material at a time. ParseNestingReport reads a
 * Nesting.xml result from the shared directory and fills the material with NestingSheet objects,
 * cloned parts, sorted labels and derived image and error paths. CommitActiveReportsDataSource
 * walks the material's nested sheets, their parts and their labels and writes them to an indented
 * XML data source, deriving each sheet's NC path from its image path.
 * CommitAdditionalOperationsReport writes a plain-text list of parts whose other face still needs
 * machining. The remaining methods start an external viewer executable and maintain report
 * template entries under the current user's registry hive.
 */
using Microsoft.Win32;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.IO.Types;
using FENROVAN.Code.Models;
using FENROVAN.Code.Services;
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using FENROVAN.ResourceStrings;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// The class declares no fields, so no state is kept between calls;
    /// CommitActiveReportsDataSource is the only instance method, so it is reached through the
    /// singleton, while every other member is static.
    /// </summary>
    public class ReportManager : SingletonBehaviour<ReportManager>
    {
        /// <summary>
        /// <BT> 73437.
        /// Method to write to database (xml file) Needed for ActiveReports.
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="thisMaterial"></param>
        /// <param name="definition"></param>
        public void CommitActiveReportsDataSource(Batch batch, Material thisMaterial, Definition definition)
        {
            // The writer is opened on the material's report path with a path-based XmlTextWriter,
            // which creates the file or replaces an existing one, in UTF-16 (Encoding.Unicode).
            string nestingReportFile = thisMaterial.ReportFilePath;
            // Now is read once so that the long date, short date, time and year elements all
            // describe the same instant, even if the write spans midnight.
            DateTime todaysDate = DateTime.Now;
            // The using block disposes the writer on every exit; if an exception escapes partway,
            // the file is left holding only the elements written so far.
            using (XmlTextWriter report = new XmlTextWriter(nestingReportFile, Encoding.Unicode) { Formatting = Formatting.Indented })
            {
                report.WriteStartDocument();
                report.WriteStartElement("NESTING");
                report.WriteElementString("SOURCE", "ATP");
                report.WriteStartElement("SHEETRESULT");
                // ToLongDateString and ToShortDateString follow the machine's current culture, so
                // the same date is written differently under different regional settings.
                report.WriteElementString("PROCESS-DATE-LONG", todaysDate.Date.ToLongDateString());
                report.WriteElementString("PROCESS-DATE-SHORT", todaysDate.Date.ToShortDateString());
                // TimeOfDay is a TimeSpan, so the default ToString gives hours, minutes, seconds
                // and seven fractional digits, for example 14:05:09.1234567.
                report.WriteElementString("PROCESS-TIME", todaysDate.TimeOfDay.ToString());
                report.WriteElementString("PROCESS-YEAR", todaysDate.Year.ToString(CultureInfo.CurrentCulture));
                // Every branch below writes the same eight JOB children in the same order
                // (HEADING-1 to HEADING-5, INVOICE-NUMBER, DUE-DATE, ORDER-DATE), so a consumer
                // sees one fixed layout whichever product is set.
                report.WriteStartElement("JOB");

                // For Cabinet Vision products the indices are not in element order: entry 0
                // becomes HEADING-1, 1 becomes HEADING-2, 3 becomes HEADING-3 and 2 becomes
                // ORDER-DATE, so ReportDetails needs at least four entries.
                if (definition.Product == Globals.CabinetProduct.CabinetVision || definition.Product == Globals.CabinetProduct.CabinetVisionSolidUltimate)
                {
                    // The IsNullOrEmpty test turns a null entry into an empty string, so the
                    // element is still written with no text.
                    report.WriteElementString("HEADING-1", string.IsNullOrEmpty(batch.ReportDetails[0]) ? string.Empty : batch.ReportDetails[0]);
                    report.WriteElementString("HEADING-2", string.IsNullOrEmpty(batch.ReportDetails[1]) ? string.Empty : batch.ReportDetails[1]);
                    report.WriteElementString("HEADING-3", string.IsNullOrEmpty(batch.ReportDetails[3]) ? string.Empty : batch.ReportDetails[3]);
                    // Cabinet Vision supplies no fourth or fifth heading, invoice number or due
                    // date, so these four elements are written empty to keep the JOB layout
                    // complete.
                    report.WriteElementString("HEADING-4", string.Empty);
                    report.WriteElementString("HEADING-5", string.Empty);
                    report.WriteElementString("INVOICE-NUMBER", string.Empty);
                    report.WriteElementString("DUE-DATE", string.Empty);
                    report.WriteElementString("ORDER-DATE", string.IsNullOrEmpty(batch.ReportDetails[2]) ? string.Empty : batch.ReportDetails[2]);
                }
                else if (definition.Product == Globals.CabinetProduct.Kcdw)
                {
                    // The KCDW branch takes all eight values from KcdwOrMastercamReportDetails,
                    // again writing an empty string in place of null.
                    report.WriteElementString("HEADING-1", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.HeadingLine1) ? string.Empty : batch.KcdwOrMastercamReportDetails.HeadingLine1);
                    report.WriteElementString("HEADING-2", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.HeadingLine2) ? string.Empty : batch.KcdwOrMastercamReportDetails.HeadingLine2);
                    report.WriteElementString("HEADING-3", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.HeadingLine3) ? string.Empty : batch.KcdwOrMastercamReportDetails.HeadingLine3);
                    report.WriteElementString("HEADING-4", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.HeadingLine4) ? string.Empty : batch.KcdwOrMastercamReportDetails.HeadingLine4);
                    report.WriteElementString("HEADING-5", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.HeadingLine5) ? string.Empty : batch.KcdwOrMastercamReportDetails.HeadingLine5);
                    report.WriteElementString("INVOICE-NUMBER", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.InvoiceNumber) ? string.Empty : batch.KcdwOrMastercamReportDetails.InvoiceNumber);
                    report.WriteElementString("DUE-DATE", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.JobDueDate) ? string.Empty : batch.KcdwOrMastercamReportDetails.JobDueDate);
                    report.WriteElementString("ORDER-DATE", string.IsNullOrEmpty(batch.KcdwOrMastercamReportDetails.JobOrderDate) ? string.Empty : batch.KcdwOrMastercamReportDetails.JobOrderDate);
                }
                else
                {
                    // assume someone using Mastercam where we DO NOT WANT to transfer any data from whatever database that Mastercam
                    // apparently connected to.
                    report.WriteElementString("HEADING-1", definition.MySettings.ReportHeading1);
                    // In this fallback branch the settings values are written as they stand,
                    // without the null-to-empty conversion used in the other two branches.
                    report.WriteElementString("HEADING-2", definition.MySettings.ReportHeading2);
                    report.WriteElementString("HEADING-3", definition.MySettings.ReportHeading3);
                    report.WriteElementString("HEADING-4", definition.MySettings.ReportHeading4);
                    report.WriteElementString("HEADING-5", definition.MySettings.ReportHeading5);
                    report.WriteElementString("INVOICE-NUMBER", definition.MySettings.Invoice);
                    report.WriteElementString("DUE-DATE", definition.MySettings.DueDate);
                    report.WriteElementString("ORDER-DATE", definition.MySettings.OrderDate);
                }

                // This closes JOB, so SHEETS becomes its sibling inside SHEETRESULT.
                report.WriteEndElement();
                report.WriteStartElement("SHEETS");
                // One SHEET element is written per nested sheet, in the order NestedSheet returns
                // them; with no sheets, SHEETS is written empty.
                var sheets = thisMaterial.NestedSheet();
                foreach (NestingSheet sheet in sheets)
                {
                    report.WriteStartElement("SHEET");
                    report.WriteElementString("ID", sheet.Id);
                    report.WriteElementString("INSTANCE", sheet.Instance);
                    report.WriteElementString("NUMBER", sheet.Number);
                    report.WriteElementString("NAME", sheet.Name);
                    report.WriteElementString("REFERENCE", sheet.Reference);
                    report.WriteElementString("GRAIN", sheet.Grain);
                    report.WriteElementString("SPACING", sheet.Spacing);
                    report.WriteElementString("ORIGIN", sheet.Origin);
                    report.WriteElementString("DIMENSION", sheet.Dimension);
                    report.WriteElementString("AREA", sheet.Area);
                    report.WriteElementString("CUT-AREA", sheet.CutArea);
                    report.WriteElementString("NESTED-DIMENSION", sheet.NestedDimensions);
                    report.WriteElementString("OFFSET", sheet.Offset);
                    report.WriteElementString("UTILIZATION", sheet.Utilization);
                    report.WriteElementString("HORIZ-CUTOFF", sheet.HorizontalCutoff);
                    report.WriteElementString("VERT-CUTOFF", sheet.VerticalCutoff);
                    report.WriteElementString("HCA-AREA", sheet.HcaArea);
                    report.WriteElementString("HCA-DIMENSION", sheet.HcaDimensions);
                    report.WriteElementString("HCA-UTILIZATION", sheet.HcaUtilization);
                    report.WriteElementString("VCA-AREA", sheet.VcaArea);
                    report.WriteElementString("VCA-DIMENSION", sheet.VcaDimensions);
                    report.WriteElementString("VCA-UTILIZATION", sheet.VcaUtilization);
                    report.WriteElementString("HVCA-AREA", sheet.HvcaArea);
                    report.WriteElementString("HVCA-DIMENSION", sheet.HvcaDimensions);
                    report.WriteElementString("HVCA-UTILIZATION", sheet.HvcaUtilization);
                    report.WriteElementString("TOTAL-NESTED", sheet.TotalPartsNested);
                    report.WriteElementString("SHEET-IMAGE", sheet.SheetImage);
                    report.WriteElementString("SHEET-ERR-FILE", sheet.Err);
                    // The NC path is the image path with its extension swapped, for example
                    // C:\Out\Sheet_1.bmp becomes C:\Out\Sheet_1.nc, and it is stored back on the
                    // sheet as well as written. The image path itself is the one
                    // ParseNestingReport assigns when the sheets come from there.
                    sheet.Nc = Path.ChangeExtension(sheet.SheetImage, "nc");
                    report.WriteElementString("SHEET-NC-FILE", sheet.Nc);
                    // Material-level values are repeated inside every SHEET so each sheet record
                    // can be read on its own.
                    report.WriteElementString("SHEET-MATERIAL", thisMaterial.Name);
                    report.WriteElementString("SHEET-MCX-FILE", thisMaterial.NestedMastercamDrawingFilePath);
                    // The backface flag depends only on the material, so every sheet of the
                    // material carries the same True or False value.
                    bool hasbackfaceparts = thisMaterial.AdditionalOperationPartsList().Count > 0;
                    report.WriteElementString("SHEET-HAS-BACKFACE-PARTS", hasbackfaceparts.ToString());
                    // Path.GetFileName keeps only the last segment, for example Sheet_1.nc from
                    // C:\Out\Sheet_1.nc.
                    string ncfile = Path.GetFileName(sheet.Nc);
                    report.WriteElementString("SHEET-NC-FILENAME", ncfile);
                    report.WriteElementString("SHEET-MCX-FILENAME", thisMaterial.MastercamDrawing);
                    // Mastercam Only.
                    report.WriteElementString("MATL-GRAIN", thisMaterial.Grain);
                    report.WriteElementString("MATL-LENGTH", thisMaterial.Length);
                    report.WriteElementString("MATL-WIDTH", thisMaterial.Width);
                    report.WriteElementString("MATL-THICKNESS", thisMaterial.Thickness);
                    // End Mastercam Only.
                    report.WriteElementString("MATL-NESTING-MCX-FILE", thisMaterial.NestedMastercamDrawingFilePath);
                    report.WriteElementString("MATL-NESTING-ERR-FILE", thisMaterial.NestingErrorFilePath);
                    report.WriteElementString("MATL-BACKFACE-FILE", thisMaterial.AdditionalOperationsFilePath);
                    report.WriteElementString("MATL-MISSING-FILE", thisMaterial.MissingPartsFilePath);
                    report.WriteElementString("MATL-NESLIST-FILE", thisMaterial.NestListFilePath);
                    report.WriteElementString("MATL-OUTPUT-FOLDER", thisMaterial.SafeOutputFolder);

                    // PARTS and LABELS are both nested inside the current SHEET, so each sheet
                    // lists only its own parts and labels.
                    report.WriteStartElement("PARTS");
                    var parts = sheet.Parts();
                    foreach (Part part in parts)
                    {
                        report.WriteStartElement("PART");
                        report.WriteElementString("PART-ID", part.NestItemNumber);
                        report.WriteElementString("PART-NESTED", part.QuantityOnSheet);
                        // The DXF file name is used as the part name only when Name is null; an
                        // empty Name is written as it is.
                        report.WriteElementString("PART-NAME", part.Name ?? part.PrimaryDxfFileName);
                        report.WriteElementString("PART-IMAGE", part.BitmapFilePath);
                        report.WriteElementString("PART-QUANTITY", part.Quantity);
                        report.WriteElementString("PART-UNIT-NUMBER", part.Unit);
                        report.WriteElementString("PART-WIDTH", part.Width);
                        report.WriteElementString("PART-LENGTH", part.Length);
                        report.WriteElementString("PART-THICKNESS", part.Thickness);
                        // Boolean values are written with bool.ToString, so the text is True or
                        // False.
                        report.WriteElementString("PART-ROTATE", part.AllowRotate.ToString());
                        report.WriteElementString("PART-BLOCK-DRILLED", part.BlockDrilled.ToString());
                        report.WriteElementString("PART-DXF", part.PrimaryDxfFileName);
                        report.WriteElementString("PART-DXF-PATH", part.PrimaryDxf);
                        report.WriteElementString("PART-FACE", part.Face);
                        report.WriteElementString("PART-MATERIAL", part.Material);
                        // Mastercam Only.
                        report.WriteElementString("PART-MCX-FILE", part.PrimaryMastercamDrawingFilePath);
                        // End Mastercam Only.
                        report.WriteElementString("CUSTOM-1", part.CustomColumn[0]);
                        // Together with CUSTOM-1 above, indices 0 to 9 fill CUSTOM-1 to CUSTOM-10,
                        // so CustomColumn must hold at least ten entries or the indexer throws and
                        // the file stays unfinished.
                        report.WriteElementString("CUSTOM-2", part.CustomColumn[1]);
                        report.WriteElementString("CUSTOM-3", part.CustomColumn[2]);
                        report.WriteElementString("CUSTOM-4", part.CustomColumn[3]);
                        report.WriteElementString("CUSTOM-5", part.CustomColumn[4]);
                        report.WriteElementString("CUSTOM-6", part.CustomColumn[5]);
                        report.WriteElementString("CUSTOM-7", part.CustomColumn[6]);
                        report.WriteElementString("CUSTOM-8", part.CustomColumn[7]);
                        report.WriteElementString("CUSTOM-9", part.CustomColumn[8]);
                        report.WriteElementString("CUSTOM-10", part.CustomColumn[9]);
                        // Panel coordinates use the current culture, so the decimal separator
                        // follows the machine's settings, for example 12.5 or 12,5.
                        report.WriteElementString("PANEL-X", part.Panel.X.ToString(CultureInfo.CurrentCulture));
                        report.WriteElementString("PANEL-Y", part.Panel.Y.ToString(CultureInfo.CurrentCulture));
                        report.WriteElementString("PANEL-Z", part.Panel.Z.ToString(CultureInfo.CurrentCulture));
                        // This closes PART; each loop pass opens and closes exactly one element,
                        // which keeps the nesting balanced.
                        report.WriteEndElement();
                    }

                    // This closes PARTS before LABELS opens, so the two lists are siblings under
                    // SHEET.
                    report.WriteEndElement();
                    report.WriteStartElement("LABELS");
                    // Labels are written in the order the sheet holds them; ParseNestingReport
                    // sorts them by part id before storing them.
                    var labels = sheet.Labels();
                    foreach (Label label in labels)
                    {
                        report.WriteStartElement("LABEL");
                        report.WriteElementString("PART-NAME", label.PartName);
                        report.WriteElementString("PART-LABEL", label.PartLabel);
                        report.WriteElementString("PART-REFERENCE", label.PartReference);
                        report.WriteElementString("PART-ID", label.PartId);
                        report.WriteElementString("PART-PRIORITY", label.PartPriority);
                        report.WriteElementString("PART-LENGTH", label.PartLength);
                        report.WriteElementString("PART-WIDTH", label.PartWidth);
                        report.WriteElementString("PART-CTR-X", label.PartCentreX);
                        report.WriteElementString("PART-CTR-Y", label.PartCentreY);
                        report.WriteElementString("INST-CENTER-X", label.InstanceCenterX);
                        report.WriteElementString("INST-CENTER-Y", label.InstanceCenterY);
                        report.WriteElementString("INST-REFERENCE", label.InstanceReference);
                        report.WriteEndElement();
                    }

                    // This closes LABELS, and the next call closes the SHEET opened at the top of
                    // the loop.
                    report.WriteEndElement();
                    report.WriteEndElement();
                }

                // These three calls close SHEETS, SHEETRESULT and NESTING, in that order, matching
                // the opens before the sheet loop.
                report.WriteEndElement();
                report.WriteEndElement();
                report.WriteEndElement();
            }
        }

        /// <summary>
        /// Builds the whole text report in memory first and touches the file only at the end. Any
        /// product other than KCDW or the two Cabinet Vision values gets only the timestamp header
        /// with no job details. Every item in parts is cast to Part by the foreach, so the list
        /// must hold Part objects only.
        /// </summary>
        internal static void CommitAdditionalOperationsReport(Batch batch, Globals.CabinetProduct product, string file, ArrayList parts)
        {
            var additionalMachiningReportStringBuilder = new StringBuilder();
            additionalMachiningReportStringBuilder.AppendLine("|------------------------------------------------------------------------------------------------");
            additionalMachiningReportStringBuilder.AppendLine("|");
            // The date and time come from two separate reads of Now, both formatted with the
            // current culture's short patterns.
            additionalMachiningReportStringBuilder.AppendLine($"| {ApplicationStrings.ReportGenerated} {DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}");
            additionalMachiningReportStringBuilder.AppendLine("|");
            switch (product)
            {
                case Globals.CabinetProduct.Kcdw:
                    // Each KCDW line has the form "| label,<tab><tab>value", so the values line up
                    // in a column after the labels.
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwHeadingLine1 + ",\t\t" + batch.KcdwOrMastercamReportDetails.HeadingLine1);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwHeadingLine2 + ",\t\t" + batch.KcdwOrMastercamReportDetails.HeadingLine2);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwHeadingLine3 + ",\t\t" + batch.KcdwOrMastercamReportDetails.HeadingLine3);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwHeadingLine4 + ",\t\t" + batch.KcdwOrMastercamReportDetails.HeadingLine4);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwHeadingLine5 + ",\t\t" + batch.KcdwOrMastercamReportDetails.HeadingLine5);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwJobOrderDate + ",\t\t" + batch.KcdwOrMastercamReportDetails.JobOrderDate);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.KCDwJobDueDate + ",\t\t" + batch.KcdwOrMastercamReportDetails.JobDueDate);
                    additionalMachiningReportStringBuilder.AppendLine("| " + ApplicationStrings.InvoiceNumber + ",\t\t" + batch.KcdwOrMastercamReportDetails.InvoiceNumber);
                    additionalMachiningReportStringBuilder.AppendLine("|");
                    break;
                case Globals.CabinetProduct.CabinetVision:
                case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                    // ReportDetails entries 0 to 3 are appended directly after their labels; a
                    // null entry adds nothing to the interpolated string, so only the label
                    // remains.
                    additionalMachiningReportStringBuilder.AppendLine($"| {ApplicationStrings.CabinetVisionReportJob}{batch.ReportDetails[0]}");
                    additionalMachiningReportStringBuilder.AppendLine($"| {ApplicationStrings.Description}{batch.ReportDetails[1]}");
                    additionalMachiningReportStringBuilder.AppendLine($"| {ApplicationStrings.CabinetVisionReportDate}{batch.ReportDetails[2]}");
                    additionalMachiningReportStringBuilder.AppendLine($"| {ApplicationStrings.CabinetVisionReportNumberOfParts}{batch.ReportDetails[3]}");
                    additionalMachiningReportStringBuilder.AppendLine("|");
                    break;
            }

            // After the closing rule, AppendLine adds the platform newline and Append adds a bare
            // line feed, which leaves a blank line before the part entries.
            additionalMachiningReportStringBuilder.AppendLine("|------------------------------------------------------------------------------------------------").Append("\n");
            {
                foreach (Part part in parts)
                {
                    // For parts with both faces, the face that was not nested is listed by its
                    // Mastercam file path; for example, FaceToNest Back writes the front face file
                    // and the front-side message. Any other FaceToNest value writes nothing for
                    // the part.
                    if (part.FaceType == FaceType.Both)
                    {
                        switch (part.FaceToNest)
                        {
                            case FaceType.Back:
                                additionalMachiningReportStringBuilder.AppendLine(part.FrontFaceMastercamFilePath);
                                additionalMachiningReportStringBuilder.AppendLine(ApplicationStrings.FrontSideNotNestedAdditionalMachining);
                                additionalMachiningReportStringBuilder.AppendLine(string.Empty);
                                break;
                            case FaceType.Front:
                                additionalMachiningReportStringBuilder.AppendLine(part.BackFaceMastercamFilePath);
                                additionalMachiningReportStringBuilder.AppendLine(ApplicationStrings.BackSideNotNestedAdditionalMachining);
                                additionalMachiningReportStringBuilder.AppendLine(string.Empty);
                                break;
                        }
                    }
                    else
                    {
                        // A single-face part is listed only when it was nested but still needs
                        // secondary operations. Its nested face's DXF path, the mirrored message
                        // and its nest item number are written, and any FaceToNest other than
                        // Front takes the back-side branch.
                        if (part.NestedButNeedsSecondaryOps)
                        {
                            if (part.FaceToNest == FaceType.Front)
                            {
                                additionalMachiningReportStringBuilder.AppendLine(part.FrontFaceDxfFilePath);
                                additionalMachiningReportStringBuilder.AppendLine(ApplicationStrings.FrontSideMirrored);
                                additionalMachiningReportStringBuilder.AppendLine($"{ApplicationStrings.ReportNestingId} : {part.NestItemNumber}");
                                additionalMachiningReportStringBuilder.AppendLine(string.Empty);
                            }
                            else
                            {
                                additionalMachiningReportStringBuilder.AppendLine(part.BackFaceDxfFilePath);
                                additionalMachiningReportStringBuilder.AppendLine(ApplicationStrings.BackSideMirrored);
                                additionalMachiningReportStringBuilder.AppendLine($"{ApplicationStrings.ReportNestingId} : {part.NestItemNumber}");
                                additionalMachiningReportStringBuilder.AppendLine(string.Empty);
                            }
                        }
                    }
                }

                // Any earlier report at this path is deleted so the file holds only the text built
                // in this call.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }

                using (var additionalOperationsReport = new StreamWriter(file))
                {
                    // The whole built text is written in one call, and the using block closes the
                    // file afterwards.
                    additionalOperationsReport.Write(additionalMachiningReportStringBuilder);
                }
            }
        }
        #region Methods

        /// <summary>
        /// '<BT> 73437.
        /// Method to determine which Nesting Reports data viewer needs to be launched.
        /// </summary>
        internal static MCamReturn LaunchReportViewer()
        {
            try
            {
                // The viewer is expected as ActiveReports_Viewer.exe inside the configured reports
                // folder; the string concatenation assumes that folder has no trailing backslash.
                string thisPath = MastercamSettings.ReportsFolder;
                thisPath += "\\ActiveReports_Viewer.exe";
                if (Debugger.IsAttached)
                {
                    // Under a debugger the path is replaced by one relative to the running
                    // executable's folder, two levels up and then into the viewer's x64 Debug
                    // build output.
                    thisPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\..\\..\\Apps\\MCNesting\\ActiveReports_Viewer\\bin\\x64\\Debug\\ActiveReports_Viewer.exe";
                }

                // When the executable is missing, the result of LogAndDisplayMessage is returned
                // and no process is started.
                FileInfo fi = new FileInfo(thisPath);
                if (!fi.Exists)
                {
                    return SingletonBehaviour<UtilityService>.Instance.LogAndDisplayMessage(ApplicationStrings.FileDoesNotExistMessage, MessageSeverityType.Error);
                }

                // FileName is wrapped in quotes so a path with spaces stays whole, and the
                // arguments are wrapped as one quoted string, so standard Windows command-line
                // parsing hands the viewer /atp /rr /p /5 as a single argument.
                var psi = new ProcessStartInfo
                {
                    FileName = "\"" + fi.FullName + "\"",
                    Arguments = "\"/atp /rr /p /5\"",
                    UseShellExecute = true,
                };
                // The viewer starts only when the signature check passes; otherwise the method
                // falls through silently and still returns NoErrors.
                if (DigitalSignatureVerifier.HasValidSignature(psi.FileName))
                {
                    Process.Start(psi);
                }
            }
            catch (Exception ex)
            {
                // While automated testing is enabled, exceptions are swallowed without a dialog so
                // a test run is not blocked by a modal window.
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
                }
            }

            // NoErrors is returned after a started viewer, a failed signature check or a caught
            // exception alike; only a missing executable returns another value.
            return MCamReturn.NoErrors;
        }

        /// <summary>
        /// <BT> 73437.
        /// Method to parse the Nesting.xml file and populate the ATP Classes with the information.
        /// </summary>
        /// <param name="material"></param>
        /// <param name="settings"></param>
        internal static void ParseNestingReport(Material material, Settings settings)
        {
            // The input is always Common\Reports\xml\Nesting.xml under the shared directory. If it
            // is absent, an exception dialog is shown even during automated testing, and the
            // method returns without changing the material.
            var nestingReportFile = Path.Combine(SettingsManager.SharedDirectory, "Common\\Reports\\xml\\Nesting.xml");
            var xmlDoc = new XmlDocument();
            // thickness holds the thickness of the last matched part and carries over from one
            // sheet to the next; it stays null until some part matches.
            string thickness = null;
            if (!File.Exists(nestingReportFile))
            {
                DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(new FileNotFoundException(nestingReportFile)));
                return;
            }

            try
            {
                xmlDoc.Load(nestingReportFile);
                // GetElementsByTagName finds SHEETRESULT elements at any depth, and under each one
                // only the SHEETS child is read.
                XmlNodeList nestInfoList = xmlDoc.GetElementsByTagName("SHEETRESULT");
                foreach (XmlNode sheetResult in nestInfoList)
                {
                    foreach (XmlNode node in sheetResult.ChildNodes)
                    {
                        switch (node.Name)
                        {
                            case "SHEETS":
                                // This is the only node we want.
                                var sheets = node.ChildNodes;
                                foreach (XmlNode sheet in sheets)
                                {
                                    // A missing child element leaves the matching property null
                                    // through the null-conditional operator rather than throwing.
                                    NestingSheet nestingSheet = new NestingSheet
                                    {
                                        Id = sheet.SelectSingleNode("ID")?.InnerText,
                                        Instance = sheet.SelectSingleNode("INSTANCE")?.InnerText,
                                        Name = sheet.SelectSingleNode("NAME")?.InnerText,
                                        Reference = sheet.SelectSingleNode("REFERENCE")?.InnerText,
                                        Grain = sheet.SelectSingleNode("GRAIN")?.InnerText,
                                        Spacing = sheet.SelectSingleNode("SPACING")?.InnerText,
                                        Origin = sheet.SelectSingleNode("ORIGIN")?.InnerText,
                                        Dimension = sheet.SelectSingleNode("DIMENSION")?.InnerText,
                                        Area = sheet.SelectSingleNode("AREA")?.InnerText,
                                        CutArea = sheet.SelectSingleNode("CUT-AREA")?.InnerText,
                                        NestedDimensions = sheet.SelectSingleNode("NESTED-DIMENSION")?.InnerText,
                                        Offset = sheet.SelectSingleNode("OFFSET")?.InnerText,
                                        Utilization = sheet.SelectSingleNode("UTILIZATION")?.InnerText,
                                        HorizontalCutoff = sheet.SelectSingleNode("HORIZ-CUTOFF")?.InnerText,
                                        VerticalCutoff = sheet.SelectSingleNode("VERT-CUTOFF")?.InnerText,
                                        HcaDimensions = sheet.SelectSingleNode("HCA-DIMENSION")?.InnerText,
                                        HcaArea = sheet.SelectSingleNode("HCA-AREA")?.InnerText,
                                        HcaUtilization = sheet.SelectSingleNode("HCA-UTILIZATION")?.InnerText,
                                        VcaDimensions = sheet.SelectSingleNode("VCA-DIMENSION")?.InnerText,
                                        VcaArea = sheet.SelectSingleNode("VCA-AREA")?.InnerText,
                                        VcaUtilization = sheet.SelectSingleNode("VCA-UTILIZATION")?.InnerText,
                                        HvcaDimensions = sheet.SelectSingleNode("HVCA-DIMENSION")?.InnerText,
                                        HvcaArea = sheet.SelectSingleNode("HVCA-AREA")?.InnerText,
                                        HvcaUtilization = sheet.SelectSingleNode("HVCA-UTILIZATION")?.InnerText,
                                        TotalPartsNested = sheet.SelectSingleNode("TOTAL-NESTED")?.InnerText
                                    };
                                    // Each sheet needs a PARTS element; without one, enumerating
                                    // null throws, the outer catch reports it, and sheets already
                                    // added stay on the material.
                                    XmlNode parts = sheet.SelectSingleNode("PARTS");
                                    foreach (XmlNode part in parts)
                                    {
                                        // The element indexer returns null for children with no
                                        // PART-ID element, so those children are skipped.
                                        XmlElement partId = part["PART-ID"];
                                        if (partId != null)
                                        {
                                            string id = partId.InnerText;
                                            var matelParts = material.Parts();
                                            // The material's parts are searched in order for the
                                            // first whose NestItemNumber equals the id; parts with
                                            // a null or empty NestItemNumber never match, and the
                                            // break stops at the first match.
                                            foreach (Part thisMateriaPart in matelParts)
                                            {
                                                if (!string.IsNullOrEmpty(thisMateriaPart.NestItemNumber) && thisMateriaPart.NestItemNumber.Equals(id))
                                                {
                                                    thickness = thisMateriaPart.Thickness;
                                                    // Only a PART-NESTED value that parses to a positive
                                                    // integer adds parts, but the matched thickness is
                                                    // kept either way; PART-NESTED must exist once a
                                                    // match is found, since its InnerText is read
                                                    // without a null check.
                                                    if (int.TryParse(part["PART-NESTED"].InnerText, out int count) && count > 0)
                                                    {
                                                        // When the setting is the string "0", one part is
                                                        // added per PART element instead of one per nested
                                                        // instance. For example, PART-NESTED 3 gives three
                                                        // clones normally but only one with this setting,
                                                        // and every clone has QuantityOnSheet "3".
                                                        if (settings.CreateLabelDataForEachPart == "0")
                                                        {
                                                            count = 1;
                                                        }

                                                        for (int i = 1; i <= count; i++)
                                                        {
                                                            // The sheet receives Clone results rather than the
                                                            // material's own Part objects, and QuantityOnSheet
                                                            // is set on the clones.
                                                            Part thisPart = (Part)thisMateriaPart.Clone();
                                                            thisPart.QuantityOnSheet = part["PART-NESTED"].InnerText;
                                                            nestingSheet.AddPart(thisPart);
                                                        }
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // LABELS is needed in the same way as PARTS; a sheet without
                                    // it makes the loop throw into the outer catch.
                                    XmlNode labels = sheet.SelectSingleNode("LABELS");
                                    foreach (XmlNode label in labels)
                                    {
                                        Label thisLabel = new Label
                                        {
                                            PartName = label.SelectSingleNode("PART-NAME")?.InnerText,
                                            PartLabel = label.SelectSingleNode("PART-LABEL")?.InnerText,
                                            PartReference = label.SelectSingleNode("PART-REFERENCE")?.InnerText,
                                            PartId = label.SelectSingleNode("PART-ID")?.InnerText,
                                            PartLength = label.SelectSingleNode("PART-LENGTH")?.InnerText,
                                            PartWidth = label.SelectSingleNode("PART-WIDTH")?.InnerText,
                                            PartPriority = label.SelectSingleNode("PART-PRIORITY")?.InnerText,
                                            PartCentreX = label.SelectSingleNode("PART-CTR-X")?.InnerText,
                                            PartCentreY = label.SelectSingleNode("PART-CTR-Y")?.InnerText,
                                            InstanceCenterX = label.SelectSingleNode("INST-CENTER-X")?.InnerText,
                                            InstanceCenterY = label.SelectSingleNode("INST-CENTER-Y")?.InnerText,
                                            InstanceReference = label.SelectSingleNode("INST-REFERENCE")?.InnerText
                                        };
                                        nestingSheet.AddLabel(thisLabel);
                                    }

                                    // Labels are sorted only after all of them are added, which
                                    // gives CommitActiveReportsDataSource part-id order later.
                                    nestingSheet.SortLabelsByPartId();
                                    // The material's thickness is overwritten once per sheet with
                                    // the latest matched part's thickness, which can still be null
                                    // if nothing has matched yet.
                                    material.Thickness = thickness;
                                    // NAME must be present, because the Replace calls below run on
                                    // the name without a null check.
                                    string name = nestingSheet.Name;
                                    // Parentheses are removed, and spaces and the characters \ < :
                                    // / > * " become underscores. For example, Sheet (1) A/B
                                    // becomes Sheet 1) A/B, then Sheet 1 A/B, then Sheet_1_A/B,
                                    // and finally Sheet_1_A_B.
                                    string safeName = name.Replace("(", string.Empty);
                                    safeName = safeName.Replace(")", string.Empty);
                                    safeName = safeName.Replace(" ", "_");
                                    safeName = safeName.Replace(@"\", "_");
                                    safeName = safeName.Replace('<', '_');
                                    safeName = safeName.Replace(':', '_');
                                    safeName = safeName.Replace('/', '_');
                                    safeName = safeName.Replace('>', '_');
                                    safeName = safeName.Replace('*', '_');
                                    safeName = safeName.Replace('"', '_');
                                    // With output folder C:\Out and safe name Sheet_1_A_B, the
                                    // image path is C:\Out\Sheet_1_A_B.bmp and the error path is
                                    // C:\Out\Sheet_1_A_B.err.
                                    nestingSheet.SheetImage = Path.Combine(material.SafeOutputFolder, safeName) + ".bmp";
                                    nestingSheet.Err = Path.Combine(material.SafeOutputFolder, safeName) + ".err";
                                    // A missing IMAGE element gives null, and File.Exists(null)
                                    // returns false, so the copy is then skipped.
                                    string bitmapInNestingForderPath = sheet.SelectSingleNode("IMAGE")?.InnerText;
                                    if (File.Exists(bitmapInNestingForderPath))
                                    {
                                        // bmp may already exist from a previous run.
                                        if (File.Exists(nestingSheet.SheetImage))
                                        {
                                            // File.Copy without its overwrite flag throws when the
                                            // target exists, so the old bitmap is deleted first.
                                            File.Delete(nestingSheet.SheetImage);
                                        }

                                        // give it a known name and location to avoid shared access violation
                                        File.Copy(bitmapInNestingForderPath, nestingSheet.SheetImage);
                                    }

                                    // The sheet is added only after its parts, labels and file
                                    // paths are filled in.
                                    material.AddNestedSheet(nestingSheet);
                                }

                                // This break leaves the switch after SHEETS, and the outer loop
                                // moves on to the next child of SHEETRESULT.
                                break;
                            default:
                                // nothing to see here.
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure while loading or parsing, sheets added before the failure remain
                // on the material, and no dialog is shown under automated testing.
                if (!SingletonBehaviour<ATFService>.Instance.AutomatedTestingEnabled)
                {
                    DialogManager.Exception(SingletonBehaviour<UtilityService>.Instance.GetMastercamException(ex));
                }
            }
        }

        /// <summary>
        /// <BT> 73437.
        /// Method to reset the windows registry key holding template file locations for report templates.
        /// </summary>
        internal static void ResetReportRegistryKeys()
        {
            // Subkeys under the ATP reports key in HKEY_CURRENT_USER are deleted for the RPX, TXT
            // and XML kinds, numbered 01 to 30, which is 90 subkeys in all. The false argument
            // makes a missing subkey a no-op, but a subkey that has children of its own makes
            // DeleteSubKey throw, and nothing here catches it.
            for (int i = 1; i <= 9; i++)
            {
                // This loop covers 1 to 9 with a leading zero, for example i = 5 gives RR-RPX-05.
                string rpxKey = Globals.AtpRegistryKeyReports + "\\RR-RPX-0" + i;
                string txtKey = Globals.AtpRegistryKeyReports + "\\RR-TXT-0" + i;
                string xmlKey = Globals.AtpRegistryKeyReports + "\\RR-XML-0" + i;
                Registry.CurrentUser.DeleteSubKey(rpxKey, false);
                Registry.CurrentUser.DeleteSubKey(txtKey, false);
                Registry.CurrentUser.DeleteSubKey(xmlKey, false);
            }

            for (int i = 10; i <= 30; i++)
            {
                // Numbers 10 to 30 already have two digits, for example i = 12 gives RR-RPX-12, so
                // no zero is inserted.
                string rpxKey = Globals.AtpRegistryKeyReports + "\\RR-RPX-" + i;
                string txtKey = Globals.AtpRegistryKeyReports + "\\RR-TXT-" + i;
                string xmlKey = Globals.AtpRegistryKeyReports + "\\RR-XML-" + i;
                Registry.CurrentUser.DeleteSubKey(rpxKey, false);
                Registry.CurrentUser.DeleteSubKey(txtKey, false);
                Registry.CurrentUser.DeleteSubKey(xmlKey, false);
            }
        }

        /// <summary>
        /// <BT> 73437.
        /// Method to set a new path to a report template file location.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="path"></param>
        internal static void SetReportRegistryPath(string key, string path)
        {
            // The key is declared outside the try so that the finally block can close it.
            RegistryKey reportRegistry = null;
            try
            {
                // CreateSubKey opens the reports key, creating it if it does not exist, and the
                // value named by key is then set to path; the null-conditional call skips the
                // write if null is returned.
                reportRegistry = Registry.CurrentUser.CreateSubKey(Globals.AtpRegistryKeyReports);
                reportRegistry?.SetValue(key, path);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown with Fatal severity, then swallowed, so the caller
                // gets no signal that the write failed.
                SingletonBehaviour<UtilityService>.Instance.LogAndDisplayMessage(ex.Message, MessageSeverityType.Fatal);
            }
            finally
            {
                // Closing in finally releases the registry handle whether or not SetValue
                // succeeded.
                reportRegistry?.Close();
            }
        }
        #endregion
    }
}
