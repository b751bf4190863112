using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using FENROVAN.ResourceStrings;
using Mastercam.App.Types;
using Mastercam.IO;
using Mastercam.IO.Types;
using Mastercam.Nesting;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Nests the machined parts of each material on its sheets: writes the nest list (Nestlist.ini),
    /// runs the host's nesting on it, records the parts that fit on no sheet and hands the result
    /// to the report writers.
    /// </summary>
    public class NestListManager : SingletonBehaviour<NestListManager>
    {
        /// <summary>
        /// ErrorExit on a nesting error (the reason is in the material's nestlist.err); parts that
        /// fit on no sheet only set batch.NestWarnings.
        /// </summary>
        public MCamReturn DoNest(ref Batch batch, Definition definition)
        {
            var settings = definition.MySettings;
            if (settings.HideNestingDialog == "0" && !ATFService.Instance.AutomatedTestingEnabled)
            {
                UtilityService.Instance.SaveNestingOptions(WindowService.Instance.MastercamHandle, definition);
            }

            var parametersFile = Path.Combine(SettingsManager.SharedDirectory, SettingsManager.Metric ? Globals.PathNestingMmDefx : Globals.PathNestingDefx);
            foreach (Material material in batch.Materials())
            {
                var parts = PartsToNest(material, definition);
                if (parts.Count == 0)
                {
                    continue;
                }

                for (var i = 0; i < parts.Count; i++)
                {
                    parts[i].NestItemNumber = (i + 1).ToString(CultureInfo.InvariantCulture);
                    MeasurePanel(parts[i], definition);
                }

                WriteNestList(material, parts, definition);
                if (!NestingManager.Nest(material.NestListFilePath, parametersFile))
                {
                    File.WriteAllText(material.NestingErrorFilePath, NestingManager.LastError ?? string.Empty);
                    var message = ApplicationStrings.NestingErrorOccuredMessage + Environment.NewLine + material.NestingErrorFilePath;
                    return UtilityService.Instance.LogAndDisplayMessage(message, MessageSeverityType.Error, MCamReturn.ErrorExit);
                }

                if (WriteMissingParts(material, parts))
                {
                    batch.NestWarnings = true;
                }

                // The material object comes back from the grid on every run, so its sheets of an
                // earlier run are dropped before this run's report is read.
                material.NestedSheet().Clear();
                ReportManager.ParseNestingReport(material, settings);
                ReportManager.Instance.CommitActiveReportsDataSource(batch, material, definition);

                var additional = new ArrayList(material.AdditionalOperationPartsList());
                additional.AddRange(parts.Where(p => p.NestedButNeedsSecondaryOps && p.FaceType != FaceType.Both).ToList());
                if (additional.Count > 0)
                {
                    ReportManager.CommitAdditionalOperationsReport(batch, definition.Product, material.AdditionalOperationsFilePath, additional);
                }

                if (settings.DoNotPostNestedDrawing != "1" && FileManager.Open(material.NestedMastercamDrawingFilePath))
                {
                    NCIManager.Instance.CreateNci(null, material.SafePath);
                }
            }
            return MCamReturn.NoErrors;
        }

        /// <summary>
        /// Face-sorted (cut-list) products nest only the parts SortFaces marked to be nested; other
        /// products nest every part. Parts flagged DoNotAddToNestList are never nested.
        /// </summary>
        private static List<Part> PartsToNest(Material material, Definition definition)
        {
            return material.Parts().Cast<Part>()
                .Where(p => !p.DoNotAddToNestList && (!IsFaceSorted(definition) || p.IsToBeNested))
                .ToList();
        }

        /// <summary>
        /// The products whose parts ATPManager.Process saves per face (FaceToNest).
        /// </summary>
        private static bool IsFaceSorted(Definition definition)
        {
            switch (definition.Product)
            {
                case Globals.CabinetProduct.Kcdw:
                case Globals.CabinetProduct.CabinetVision:
                case Globals.CabinetProduct.CabinetVisionSolidUltimate:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The drawing ATPManager.Process saved for the part.
        /// </summary>
        private static string NestFile(Part part, Definition definition)
        {
            if (!IsFaceSorted(definition))
            {
                return part.PrimaryMastercamDrawingFilePath;
            }
            return part.FaceToNest == FaceType.Back ? part.BackFaceMastercamFilePath : part.FrontFaceMastercamFilePath;
        }

        /// <summary>
        /// Sets the part's panel size from its saved drawing, or from the cut-list size where the
        /// drawing has no extent or cannot be opened (the nesting then reports the unreadable file).
        /// </summary>
        private static void MeasurePanel(Part part, Definition definition)
        {
            double length = Number(part.Length), width = Number(part.Width), thickness = Number(part.Thickness);
            part.Panel = FileManager.Open(NestFile(part, definition))
                ? UtilityService.Instance.PanelStockDimensions(length, width, thickness, definition.MySettings.TranslateZedToTopOfPart == "1")
                : new Globals.StockDimensions { X = length, Y = width, Z = thickness };
        }

        private static void WriteNestList(Material material, IList<Part> parts, Definition definition)
        {
            var lines = new List<string>
            {
                "[MATERIAL]",
                "NAME=" + material.Name,
                "LENGTH=" + Text(Number(material.Length)),
                "WIDTH=" + Text(Number(material.Width)),
                "THICKNESS=" + Text(Number(material.Thickness)),
                "QUANTITY=" + (int)Number(material.Quantity),
                "GRAIN=" + Grain(material.Grain),
                "DRAWING=" + material.NestedMastercamDrawingFilePath,
                "MISSING=" + material.MissingOutFilePath
            };
            for (var i = 0; i < parts.Count; i++)
            {
                var part = parts[i];
                lines.Add("[PART" + (i + 1) + "]");
                lines.Add("ID=" + part.NestItemNumber);
                lines.Add("NAME=" + part.Name);
                lines.Add("FILE=" + NestFile(part, definition));
                lines.Add("LENGTH=" + Text(part.Panel.X));
                lines.Add("WIDTH=" + Text(part.Panel.Y));
                lines.Add("QUANTITY=" + (int)Number(part.Quantity));
                lines.Add("ROTATE=" + (part.AllowRotate ? "1" : "0"));
                lines.Add("PRIORITY=" + (int)Number(part.Priority));
            }
            File.WriteAllLines(material.NestListFilePath, lines);
        }

        /// <summary>
        /// Reads the host's missing list ("ID,count" lines) into MissingPartsFile.xml; true when
        /// some part is missing.
        /// </summary>
        private static bool WriteMissingParts(Material material, IList<Part> parts)
        {
            var missing = File.Exists(material.MissingOutFilePath)
                ? File.ReadAllLines(material.MissingOutFilePath).Where(l => l.Contains(",")).Select(l => l.Split(',')).ToList()
                : new List<string[]>();
            using (var writer = XmlWriter.Create(material.MissingPartsFilePath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("MISSING-PARTS");
                writer.WriteElementString("MATERIAL", material.Name);
                foreach (var entry in missing)
                {
                    var part = parts.FirstOrDefault(p => p.NestItemNumber == entry[0].Trim());
                    writer.WriteStartElement("PART");
                    writer.WriteElementString("PART-ID", entry[0].Trim());
                    writer.WriteElementString("PART-NAME", part?.Name ?? string.Empty);
                    writer.WriteElementString("PART-MISSING", entry[1].Trim());
                    writer.WriteElementString("PART-QUANTITY", part?.Quantity ?? string.Empty);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return missing.Count > 0;
        }

        /// <summary>
        /// Grid grain text (or the Globals words) to the nest list's X / Y / N.
        /// </summary>
        private static string Grain(string grain)
        {
            if (grain == ApplicationStrings.HorizontalNesting || grain == Globals.GrainHoriz)
            {
                return Globals.GrainDirectionHorizontal;
            }
            if (grain == ApplicationStrings.VerticalNesting || grain == Globals.GrainVertical)
            {
                return Globals.GrainDirectionVertical;
            }
            return Globals.GrainDirectionIgnore;
        }

        private static double Number(string text)
        {
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var value) ? value : 0;
        }

        private static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
