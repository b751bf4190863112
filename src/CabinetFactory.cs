/*
 * Turns a comma-separated cutlist file into Part objects, picking a column layout and face-pairing
 * scheme by the definition's cabinet product, and also pulls report header and job-detail text.
 * GetPartsList is the entry point: it routes to one of three scanners, each of which resolves the
 * cutlist's folder, reads the lines through PreProcessCutList, splits each on commas and maps
 * columns by position through the private enums. The scanners derive Mastercam drawing and bitmap
 * names from the DXF file stem, choosing .emcam or .mcam from ValidationManager.IsEducationalSim.
 * The Cabinet Vision and generic scanners probe the disk for a partner DXF to decide whether a
 * part has a front face, a back face or both. No state is kept between calls, and each call reads
 * its files afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using static FENROVAN.Code.Globals;
using FENROVAN.ResourceStrings;

namespace FENROVAN
{
    /// <summary>
    /// Stateless helpers that turn a definition's cutlist file into parts and report text.
    /// </summary>
    public static class CabinetFactory
    {
        /// <summary>
        /// Returns a List of Parts from the given cutlist path and product selection
        /// </summary>
        /// <param name="definition">The definition holding the cutlist and the cabinet product</param>
        /// <returns>Parts list from the cabinet product</returns>
        public static IList<Part> GetPartsList(Definition definition)
        {
            // Starts empty, so a product not listed in the switch yields an empty list rather than
            // null.
            IList<Part> parts = new List<Part>();
            switch (definition.Product)
            {
                // Both Cabinet Vision variants share one scanner, which takes only the cutlist
                // path and uses its own column layout.
                case CabinetProduct.CabinetVision:
                case CabinetProduct.CabinetVisionSolidUltimate:
                    parts = ScanCabinetVision(definition.MySettings.Cutlist);
                    break;
                // Mastercam rows pair no faces: each row's DXF serves as both its front and its
                // back.
                case CabinetProduct.Mastercam:
                    parts = ScanMastercam(definition);
                    break;
                // All these products share the eleven-column generic layout; only Custom also gets
                // its extra columns copied in ScanGeneric.
                case CabinetProduct.Kcdw:
                case CabinetProduct.CabMaker32:
                case CabinetProduct.CabinetPlanner:
                case CabinetProduct.CabinetSense:
                case CabinetProduct.CabinetSolutions:
                case CabinetProduct.CutMasterPro:
                case CabinetProduct.EasyCAB:
                case CabinetProduct.PathFinder3D:
                case CabinetProduct.PolyBoard:
                case CabinetProduct.Custom:
                case CabinetProduct.KABnx:
                case CabinetProduct.BoxBuilder:
                case CabinetProduct.DFM2020:
                    parts = ScanGeneric(definition);
                    break;
            }
            return parts;
        }

        /// <summary>
        /// Collects header text from cutlist lines that start with the definition's prefix. The
        /// kept value runs from the delimiter itself to the end of the line, so with prefix "HDR"
        /// and delimiter "=", the line "HDR=Job 7" yields "=Job 7". Prefixed lines with no
        /// delimiter are skipped, and other lines are ignored.
        /// </summary>
        public static List<string> GetReportHeader(Definition definition)
        {
            List<string> headerRows = new List<string>();
            string cutList = definition.MySettings.Cutlist;
            string preffix = definition.CutlistDefinition.Preffix;
            string preffixDelimeter = definition.CutlistDefinition.PreffixDelimeter;
            IEnumerable<string> fileLines = PreProcessCutList(cutList);

            foreach (string headerLine in fileLines)
            {
                if (headerLine.StartsWith(preffix))
                {
                    // Ordinal search, so the delimiter is matched by exact characters regardless
                    // of culture.
                    int delimeterIndex = headerLine.IndexOf(preffixDelimeter, StringComparison.Ordinal);
                    if (delimeterIndex < 0) continue;
                    string value = headerLine.Substring(delimeterIndex);
                    if (!string.IsNullOrEmpty(value))
                        headerRows.Add(value);
                }
            }
            return headerRows;
        }

        /// <summary>
        /// Reads job details from a fixed file, KCDwJobDetails.txt, in the cutlist's folder rather
        /// than from the cutlist itself. A line must hold exactly one comma, and the trimmed text
        /// after it is kept, so "Job, Kitchen remodel" gives "Kitchen remodel". Empty lines and
        /// lines with no comma or several commas are dropped, and a missing file gives an empty
        /// list.
        /// </summary>
        internal static List<string> GetReportDetails(Definition definition)
        {
            List<string> headerRows = new List<string>();
            FileInfo fileInfo = new FileInfo(definition.MySettings.Cutlist);

            // DirectoryName is null when the cutlist path is a root, which leaves no folder to
            // combine with.
            if (fileInfo.DirectoryName != null)
            {
                string fileDetails = Path.Combine(fileInfo.DirectoryName, "KCDwJobDetails.txt");
                if (File.Exists(fileDetails))
                {
                    using (StreamReader sr = new StreamReader(fileDetails))
                    {
                        while (!sr.EndOfStream)
                        {
                            string fileLine = sr.ReadLine();
                            if (string.IsNullOrEmpty(fileLine)) continue;
                            string[] fileSplit = fileLine.Split(new[] { ',' });
                            if (fileSplit.Length == 2)
                            {
                                headerRows.Add(fileSplit[1].Trim());
                            }
                        }
                    }
                }
            }
            return headerRows;
        }

        /// <summary>
        /// Builds one Part per cutlist row using the MastercamFields column positions. Every row
        /// becomes a single-sided front part: both face DXF paths point at the row's own file, both
        /// Mastercam names use its stem, and no partner file is looked for.
        /// </summary>
        private static IList<Part> ScanMastercam(IDefinition definition)
        {
            List<Part> parts = new List<Part>();
            string cutlist = definition.MySettings.Cutlist;
            FileInfo fileInfo = new FileInfo(cutlist);
            string fileDirectory = fileInfo.DirectoryName;

            // Without a folder the DXF paths can't be built, so an empty list is returned before
            // the file is read.
            if (fileDirectory == null) return parts;

            IEnumerable<string> fileLines = PreProcessCutList(cutlist);
            foreach (string fileLine in fileLines)
            {
                string[] fileSplit = fileLine.Split(new[] { ',' });
                // Face is the highest index read, so a row needs at least eleven fields; shorter
                // rows are skipped silently, including blank lines, which split into a single
                // field.
                if (fileSplit.Length <= (int)MastercamFields.Face) continue;

                // Rotation and Mirrored are true only for the exact text "1" after trimming;
                // Priority, Include and the nesting flags are fixed defaults, not read from the
                // file.
                Part part = new Part
                {
                    AllowRotate = fileSplit[(int)MastercamFields.Rotation].Trim() == "1",
                    Face = fileSplit[(int)MastercamFields.Face].Trim(),
                    Width = fileSplit[(int)MastercamFields.Width].Trim(),
                    Length = fileSplit[(int)MastercamFields.Length].Trim(),
                    Unit = fileSplit[(int)MastercamFields.UnitNumber].Trim(),
                    Material = fileSplit[(int)MastercamFields.Material].Trim(),
                    Name = fileSplit[(int)MastercamFields.PartName].Trim(),
                    PrimaryDxfFileName = fileSplit[(int)MastercamFields.FileName].Trim(),
                    PrimaryDxf = Path.Combine(fileDirectory, fileSplit[(int)MastercamFields.FileName].Trim()),
                    Quantity = fileSplit[(int)MastercamFields.Quantity].Trim(),
                    Thickness = fileSplit[(int)MastercamFields.Thickness].Trim(),
                    Mirror = fileSplit[(int)MastercamFields.Mirrored].Trim() == "1",
                    IsFaceDependent = false,
                    Priority = "1",
                    Include = true,
                    HorizontalOperations = false,
                    IsToBeNested = true,
                    DoNotAddToNestList = false
                };
                // Stem example: "DOOR3.dxf" gives "DOOR3", hence "DOOR3.mcam" (or "DOOR3.emcam" in
                // educational mode) and "DOOR3.bmp".
                string partFileNameWithoutExtension = Path.GetFileNameWithoutExtension(part.PrimaryDxfFileName);
                string mastercamExtension = ValidationManager.IsEducationalSim() ? ".emcam" : ".mcam";

                part.PrimaryMastercamDrawingName = partFileNameWithoutExtension + mastercamExtension;
                part.BitmapFileName = partFileNameWithoutExtension + ".bmp";
                part.IsBackFaceFile = false;
                part.FaceType = FaceType.Front;
                part.IsAlreadyMirrored = false;
                part.IsToBeNested = true;
                part.FrontFaceDxfFilePath = part.PrimaryDxf;
                part.BackFaceDxfFilePath = part.PrimaryDxf;
                part.FrontFaceMastercamFileName = partFileNameWithoutExtension + mastercamExtension;
                part.BackFaceMastercamFileName = partFileNameWithoutExtension + mastercamExtension;
                parts.Add(part);
            }
            return parts;
        }

        /// <summary>
        /// Builds Parts from the generic eleven-column layout and pairs front and back DXF files by
        /// a trailing F or B in the file stem. The row's file is classed as front or back, a
        /// partner name is made by swapping the letter, and File.Exists on the partner sets the
        /// face flags. For the Custom product, columns past the eleventh are also copied into
        /// CustomColumn.
        /// </summary>
        private static IList<Part> ScanGeneric(IDefinition definition)
        {
            List<Part> parts = new List<Part>();
            string cutlist = definition.MySettings.Cutlist;
            FileInfo fileInfo = new FileInfo(cutlist);
            string fileDirectory = fileInfo.DirectoryName;

            if (fileDirectory == null) return parts;

            IEnumerable<string> fileLines = PreProcessCutList(cutlist);
            foreach (string fileLine in fileLines)
            {
                string[] fileSplit = fileLine.Split(new[] { ',' });
                // Same minimum as the Mastercam scanner: at least eleven fields, since Face at
                // index 10 is the last column read.
                if (fileSplit.Length <= (int)GenericFields.Face) continue;

                Part part = new Part
                {
                    AllowRotate = fileSplit[(int)GenericFields.Rotation].Trim() == "1",
                    Face = fileSplit[(int)GenericFields.Face].Trim(),
                    Width = fileSplit[(int)GenericFields.Width].Trim(),
                    Length = fileSplit[(int)GenericFields.Length].Trim(),
                    Unit = fileSplit[(int)GenericFields.UnitNumber].Trim(),
                    Material = fileSplit[(int)GenericFields.Material].Trim(),
                    Name = fileSplit[(int)GenericFields.PartName].Trim(),
                    PrimaryDxfFileName = fileSplit[(int)GenericFields.FileName].Trim(),
                    PrimaryDxf = Path.Combine(fileDirectory, fileSplit[(int)GenericFields.FileName].Trim()),
                    Quantity = fileSplit[(int)GenericFields.Quantity].Trim(),
                    Thickness = fileSplit[(int)GenericFields.Thickness].Trim(),
                    Mirror = fileSplit[(int)GenericFields.Mirrored].Trim() == "1",
                    IsFaceDependent = false,
                    Priority = "1",
                    Include = true,
                    HorizontalOperations = false,
                    IsToBeNested = true,
                    DoNotAddToNestList = false
                };
                string partFileNameWithoutExtension = Path.GetFileNameWithoutExtension(part.PrimaryDxfFileName);
                // Uppercasing makes the suffix test and the letter swap case-insensitive, and the
                // partner path is built from this uppercased stem.
                string upperFileName = partFileNameWithoutExtension.ToUpper();
                string mastercamExtension = ValidationManager.IsEducationalSim() ? ".emcam" : ".mcam";

                part.PrimaryMastercamDrawingName = partFileNameWithoutExtension + mastercamExtension;
                part.BitmapFileName = partFileNameWithoutExtension + ".bmp";

                // A trailing F means front and a trailing B means back; with neither, the Face
                // column decides, and only "F" means front. Examples: "SIDE2F" is front, "SIDE2B"
                // is back, "SIDE2" with Face "f" is front, and "SIDE2" with Face "B" or blank is
                // back.
                bool isFrontFace = upperFileName.EndsWith("F")
                                   || (!upperFileName.EndsWith("B") && part.Face.ToUpper() == "F");

                // The front path and both Mastercam names come from the row's own file before the
                // branch, so only the back-face path and the face flags differ by side.
                part.FrontFaceDxfFilePath = part.PrimaryDxf;
                part.FrontFaceMastercamFileName = partFileNameWithoutExtension + mastercamExtension;
                part.BackFaceMastercamFileName = partFileNameWithoutExtension + mastercamExtension;
                part.IsAlreadyMirrored = false;

                if (isFrontFace)
                {
                    // Every F in the uppercased stem becomes B, so "SIDE2F" gives "SIDE2B", looked
                    // up as SIDE2B.dxf in the cutlist folder.
                    string backFileName = upperFileName.Replace("F", "B");
                    part.BackFaceDxfFilePath = Path.Combine(fileDirectory, backFileName + ".dxf");
                    part.IsBackFaceFile = false;
                    // Only a partner present on disk makes the part two-sided; otherwise it stays
                    // front-only, and BackFaceDxfFilePath names a file that does not exist.
                    part.HasBackFaceFile = File.Exists(part.BackFaceDxfFilePath);
                    part.HasSecondaryOps = part.HasBackFaceFile;
                    part.FaceType = part.HasBackFaceFile ? FaceType.Both : FaceType.Front;
                    part.SortFaceType = FaceType.Front;
                }
                else
                {
                    // The reverse of the front case: every B becomes F, so "SIDE2B" looks for
                    // SIDE2F.dxf.
                    string frontFileName = upperFileName.Replace("B", "F");
                    part.BackFaceDxfFilePath = Path.Combine(fileDirectory, frontFileName + ".dxf");
                    part.HasSecondaryOps = false;
                    part.IsBackFaceFile = File.Exists(part.BackFaceDxfFilePath);
                    // With no front partner, the row's own DXF is its back face.
                    if (!part.IsBackFaceFile) part.BackFaceDxfFilePath = part.PrimaryDxf;
                    part.HasBackFaceFile = part.IsBackFaceFile;
                    part.FaceType = part.HasBackFaceFile ? FaceType.Both : FaceType.Back;
                    // When the front partner exists, this back row is marked as both-sided and
                    // kept off the nest list; otherwise it is nested as a back-only part.
                    part.FaceToNest = part.IsBackFaceFile ? FaceType.Both : FaceType.Back;
                    part.DoNotAddToNestList = part.IsBackFaceFile;
                    part.SortFaceType = FaceType.Back;
                }

                // Custom cutlists may carry extra columns after the eleven standard ones.
                if (definition.Product == CabinetProduct.Custom)
                {
                    int columnCount = fileSplit.Length;
                    if (columnCount >= 12)
                    {
                        int customIndex = 0;
                        // Columns from index 11 onward map to CustomColumn slots from 0,
                        // untrimmed; a 14-field row copies fields 11, 12 and 13 into slots 0, 1
                        // and 2.
                        for (int column = 11; column <= columnCount - 1; column++)
                        {
                            part.CustomColumn[customIndex] = fileSplit[column];
                            customIndex++;
                        }
                    }
                }
                parts.Add(part);
            }
            return parts;
        }

        /// <summary>
        /// Builds Parts from the Cabinet Vision column layout, where face pairing follows lowercase
        /// letters in the DXF stem rather than a suffix. The stem is checked for any 'f', then any
        /// 'b', then any 'p', case-sensitively and anywhere in the stem; a stem with none of these
        /// keeps only the fields set in the initializer. Unlike the other scanners, a short row is
        /// treated as a bad file: an error dialog is shown and scanning stops, returning the parts
        /// read so far.
        /// </summary>
        private static IList<Part> ScanCabinetVision(string file)
        {
            List<Part> parts = new List<Part>();
            FileInfo fileInfo = new FileInfo(file);
            string fileDirectory = fileInfo.DirectoryName;

            if (fileDirectory == null) return parts;

            IEnumerable<string> fileLines = PreProcessCutList(file);
            foreach (string fileLine in fileLines)
            {
                // Lines starting with a caret are passed over before the column check, so they
                // never raise the invalid-cutlist error.
                if (fileLine.StartsWith("^")) continue;
                string[] fileSplit = fileLine.Split(new[] { ',' });
                // FaceDependent, at index 10, is the last column read, so a row needs at least
                // eleven fields.
                if (fileSplit.Length > (int)CabinetVisionSolidUltimateFields.FaceDependent)
                {
                    Part part = new Part
                    {
                        AllowRotate = fileSplit[(int)CabinetVisionSolidUltimateFields.Rotation].Trim() == "1",
                        Face = fileSplit[(int)CabinetVisionSolidUltimateFields.Face].Trim(),
                        IsFaceDependent = fileSplit[(int)CabinetVisionSolidUltimateFields.FaceDependent].Trim() == "1",
                        Width = fileSplit[(int)CabinetVisionSolidUltimateFields.Width].Trim(),
                        Length = fileSplit[(int)CabinetVisionSolidUltimateFields.Length].Trim(),
                        Unit = fileSplit[(int)CabinetVisionSolidUltimateFields.CabinetNumber].Trim(),
                        Material = fileSplit[(int)CabinetVisionSolidUltimateFields.Material].Trim(),
                        Name = fileSplit[(int)CabinetVisionSolidUltimateFields.Description].Trim(),
                        PrimaryDxfFileName = fileSplit[(int)CabinetVisionSolidUltimateFields.Filename].Trim(),
                        PrimaryDxf = Path.Combine(fileDirectory, fileSplit[(int)CabinetVisionSolidUltimateFields.Filename].Trim()),
                        Quantity = fileSplit[(int)CabinetVisionSolidUltimateFields.Quantity].Trim(),
                        Thickness = fileSplit[(int)CabinetVisionSolidUltimateFields.Thickness].Trim(),
                        Priority = "1",
                        Include = true,
                        HorizontalOperations = false
                    };
                    // Mirror and IsToBeNested are not set in this scanner, unlike the other two,
                    // so they keep Part's own defaults.
                    string partFileNameWithoutExtension = Path.GetFileNameWithoutExtension(part.PrimaryDxfFileName);
                    if (ValidationManager.IsEducationalSim())
                        part.PrimaryMastercamDrawingName = partFileNameWithoutExtension + ".emcam";
                    else
                        part.PrimaryMastercamDrawingName = partFileNameWithoutExtension + ".mcam";
                    part.BitmapFileName = partFileNameWithoutExtension + ".bmp";
                    // A stem holding both 'f' and 'b' takes this branch, since 'f' is tested
                    // first; for example, "12f" pairs with "12b.dxf".
                    if (partFileNameWithoutExtension.IndexOfAny(new[] { 'f' }) != -1)
                    {
                        // Replace swaps every lowercase f in the stem, not just one.
                        string fileName = partFileNameWithoutExtension.Replace("f", "b");
                        part.IsAlreadyMirrored = false;
                        part.HasSecondaryOps = true;
                        part.FrontFaceDxfFilePath = part.PrimaryDxf;
                        part.BackFaceDxfFilePath = Path.Combine(fileDirectory, fileName + ".dxf");
                        if (ValidationManager.IsEducationalSim())
                        {
                            part.BackFaceMastercamFileName = fileName + ".emcam";
                            part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".emcam";
                        }
                        else
                        {
                            part.BackFaceMastercamFileName = fileName + ".mcam";
                            part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".mcam";
                        }
                        part.HasBackFaceFile = File.Exists(part.BackFaceDxfFilePath);
                        // This overrides the true set above, so secondary operations count only
                        // when the back partner exists.
                        part.HasSecondaryOps = part.HasBackFaceFile;
                        part.FaceType = part.HasBackFaceFile ? FaceType.Both : FaceType.Front;
                        part.SortFaceType = FaceType.Front;
                    }
                    else if (partFileNameWithoutExtension.IndexOfAny(new[] { 'b' }) != -1)
                    {
                        // Example: stem "12b" looks for "12f.dxf" in the cutlist folder, and this
                        // full path becomes the back-face path when that file is found.
                        string fileName = partFileNameWithoutExtension.Replace("b", "f");
                        fileName = Path.Combine(fileDirectory, fileName) + ".dxf";
                        part.IsAlreadyMirrored = false;
                        // Here secondary operations follow the FaceDependent column, not the
                        // partner file.
                        part.HasSecondaryOps = part.IsFaceDependent;
                        part.IsBackFaceFile = File.Exists(fileName); //Cab Vision meaning
                        part.HasBackFaceFile = part.IsBackFaceFile; //Our meaning
                        part.FaceType = part.IsBackFaceFile ? FaceType.Both : FaceType.Back;
                        part.FaceToNest = part.IsBackFaceFile ? FaceType.Both : FaceType.Back;
                        part.FrontFaceDxfFilePath = part.PrimaryDxf; //What Cab Vision considers back is our front
                        if (ValidationManager.IsEducationalSim())
                            part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".emcam";
                        else
                            part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".mcam";
                        // With a partner present, BackFaceMastercamFileName still uses this row's
                        // own stem, the same as the front name, while the back DXF path points at
                        // the partner.
                        if (part.IsBackFaceFile)
                        {
                            if (ValidationManager.IsEducationalSim())
                                part.BackFaceMastercamFileName = partFileNameWithoutExtension + ".emcam";
                            else
                                part.BackFaceMastercamFileName = partFileNameWithoutExtension + ".mcam";
                            part.BackFaceDxfFilePath = fileName;
                        }
                        else
                        {
                            part.BackFaceMastercamFileName = part.FrontFaceMastercamFileName; //Set it to front MC filename
                            part.BackFaceDxfFilePath = part.FrontFaceDxfFilePath; //Set it to the front DXF filename
                        }
                        part.SortFaceType = FaceType.Back;
                    }
                    else if (partFileNameWithoutExtension.IndexOfAny(new[] { 'p' }) != -1)
                    {
                        if (part.Face.ToUpper() == "B")
                        {
                            part.FaceType = FaceType.Back;
                            part.HasBackFaceFile = false;
                            part.BackFaceDxfFilePath = part.PrimaryDxf; //Set it to the front Dxf file
                            if (ValidationManager.IsEducationalSim())
                                part.BackFaceMastercamFileName = partFileNameWithoutExtension + ".emcam";
                            else
                                part.BackFaceMastercamFileName = partFileNameWithoutExtension + ".mcam"; //Set back Mastercam file to front MC file name
                            // Only the back variant takes HasSecondaryOps from FaceDependent; the
                            // front variant leaves it unset.
                            part.HasSecondaryOps = part.IsFaceDependent;
                            part.SortFaceType = FaceType.Back;
                        }
                        else
                        {
                            part.FaceType = FaceType.Front;
                            part.HasBackFaceFile = false;
                            part.FrontFaceDxfFilePath = part.PrimaryDxf; //Set it to the front Dxf file
                            if (ValidationManager.IsEducationalSim())
                                part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".emcam";
                            else
                                part.FrontFaceMastercamFileName = partFileNameWithoutExtension + ".mcam";
                            part.SortFaceType = FaceType.Front;
                        }
                    }
                    parts.Add(part);
                }
                else
                {
                    // A row too short for the layout shows the invalid-cutlist message through the
                    // Mastercam dialog and ends the loop, but parts from earlier rows are still
                    // returned.
                    Mastercam.IO.DialogManager.Exception(
                        UtilityService.Instance.GetMastercamException(
                            new Exception(ApplicationStrings.InvalidCabinetVisionSolidUltimateCutlist)));
                    break;
                }
            }
            return parts;
        }

        #region Pre-Process helpers

        /// <summary>
        /// Read all lines of the cutlist
        /// </summary>
        /// <param name="cutlist">the cutlist</param>
        static IEnumerable<string> PreProcessCutList(string cutlist)
        {
            // All lines are read into a list before returning, so the file is closed before any
            // caller parses it; blank lines are kept, and callers must skip them.
            List<string> fileLines = new List<string>();
            // Text is decoded with the system's default code page unless a byte-order mark says
            // otherwise; a missing file makes the StreamReader throw, and the exception goes to
            // the caller.
            using (StreamReader sr = new StreamReader(cutlist, System.Text.Encoding.Default, true))
            {
                while (!sr.EndOfStream)
                {
                    fileLines.Add(sr.ReadLine());
                }
            }

            return fileLines;
        }

        #endregion

        #region Enums

		/// <summary>
		/// Column positions of a Cabinet Vision row, by enum value from 0; reordering the members
		/// changes which field each property reads.
		/// </summary>
		private enum CabinetVisionSolidUltimateFields
		{
            Filename,
            Description,
            Width,
            Length,
            Thickness,
            Material,
            CabinetNumber,
            Quantity,
            Rotation,
            Face,
            /// <summary>
            /// FaceDependent holds value 10, the last column, and sets the minimum field count in
            /// ScanCabinetVision.
            /// </summary>
            FaceDependent
		}

	    /// <summary>
	    /// Column positions of a generic row, values 0 to 10; Face, the last, sets the minimum
	    /// field count in ScanGeneric.
	    /// </summary>
	    private enum GenericFields
	    {
		    FileName,
		    PartName,
		    Width,
		    Length,
		    Thickness,
		    Material,
		    UnitNumber,
		    Quantity,
		    Rotation,
		    /// <summary>
		    /// Mirrored sits at index 9, a column the Cabinet Vision layout lacks, and it is read
		    /// as true only for "1".
		    /// </summary>
		    Mirrored,
		    Face
	    }

	    /// <summary>
	    /// Same positions as GenericFields, kept as a separate enum for ScanMastercam.
	    /// </summary>
	    private enum MastercamFields
	    {
		    FileName,
		    PartName,
		    Width,
		    Length,
		    Thickness,
		    Material,
		    UnitNumber,
		    Quantity,
		    Rotation,
		    Mirrored,
		    Face
	    }

	    #endregion
    }
}
