// Stand-in for the CAD host's Mastercam.Nesting API (not the real product): the nesting parameters file as plain
// text, and a plain nesting run that places the nest list's parts in rows on rectangular sheets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mastercam.Database;
using Mastercam.IO;
using Mastercam.Math;
using Mastercam.Operations.Types;

namespace Mastercam.Nesting
{
    /// <summary>
    /// Parameters come from a text file of Name=value lines, matched by reflection to the
    /// properties of NestingParameters, with both distances defaulting to 6 when the file name
    /// holds "_MM" and to 0.25 otherwise. Nest reads an INI-style nest list, loads each part's
    /// drawing, then walks parts by priority and id, placing each copy as a rectangle right of the
    /// last, else on a new row, else on a new sheet up to the material's quantity (zero or less
    /// means no limit), counting copies that never fit as missing. It then writes the sheet
    /// drawing, a blank bitmap per sheet, the missing list and an XML report.
    /// </summary>
    public class NestingParameter<T>
    {
        public T Data { get; set; }
    }

    public class NestingParameters
    {
        public NestingParameter<double> PartToPartDistance { get; } = new NestingParameter<double>();

        public NestingParameter<double> SheetToPartDistance { get; } = new NestingParameter<double>();

        public NestingParameter<int> Accuracy { get; } = new NestingParameter<int> { Data = 1 };

        public NestingParameter<string> SheetFillDirection { get; } = new NestingParameter<string> { Data = "X" };

        public NestingParameter<int> StartingCorner { get; } = new NestingParameter<int> { Data = 1 };

        public NestingParameter<int> StopBetweenSheets { get; } = new NestingParameter<int>();

        public NestingParameter<int> ExactMode { get; } = new NestingParameter<int>();

        public NestingParameter<int> SortMode { get; } = new NestingParameter<int> { Data = 3 };

        public NestingParameter<bool> SortMinToolChange { get; } = new NestingParameter<bool>();

        public NestingParameter<bool> OnionSkinActive { get; } = new NestingParameter<bool>();

        public NestingParameter<bool> CommonEdge { get; } = new NestingParameter<bool>();

        public NestingParameter<bool> CreateBlockOps { get; } = new NestingParameter<bool>();

        public NestingParameter<bool> Trueshape { get; } = new NestingParameter<bool>();
    }

    /// <summary>
    /// NESTING.DEFX / NESTING_MM.DEFX: one "Name=value" line per parameter; defaults when the file is missing.
    /// </summary>
    public class NestingFile
    {
        public NestingFile(string path)
        {
            FilePath = path;
            var metric = Path.GetFileName(FileManager.Local(path)).ToUpperInvariant().Contains("_MM");
            Params.PartToPartDistance.Data = metric ? 6 : 0.25;
            Params.SheetToPartDistance.Data = metric ? 6 : 0.25;
            if (!File.Exists(FileManager.Local(path)))
            {
                return;
            }
            var values = File.ReadAllLines(FileManager.Local(path)).Where(l => l.Contains("="))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
            foreach (var property in typeof(NestingParameters).GetProperties())
            {
                var parameter = property.GetValue(Params);
                var data = parameter.GetType().GetProperty("Data");
                if (values.TryGetValue(property.Name, out var value))
                {
                    data.SetValue(parameter, Convert.ChangeType(value, data.PropertyType, CultureInfo.InvariantCulture));
                }
            }
        }

        public string FilePath { get; set; }

        public NestingParameters Params { get; } = new NestingParameters();

        public void Commit()
        {
            var path = FileManager.Local(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, typeof(NestingParameters).GetProperties().Select(p =>
            {
                var parameter = p.GetValue(Params);
                return p.Name + "=" + Convert.ToString(parameter.GetType().GetProperty("Data").GetValue(parameter), CultureInfo.InvariantCulture);
            }));
        }
    }

    /// <summary>
    /// The nesting run (see the nest list format in the add-in's NestListManager): parts in priority order, left to
    /// right in rows on sheets, keeping the part-to-part distance and the sheet margin.
    /// </summary>
    public static class NestingManager
    {
        private const double Tolerance = 0.0001;

        public static string LastError { get; private set; }

        /// <summary>
        /// Nests the parts of the nest list on sheets; false on a nesting error (bad or missing list, unreadable part
        /// file), with the reason in LastError.
        /// </summary>
        public static bool Nest(string nestListFile, string parametersFile)
        {
            LastError = null;
            try
            {
                return Run(FileManager.Local(nestListFile), parametersFile);
            }
            catch (Exception e)
            {
                LastError = e.Message;
                return false;
            }
        }

        private static bool Run(string nestListFile, string parametersFile)
        {
            if (!File.Exists(nestListFile))
            {
                LastError = "Nest list not found: " + nestListFile;
                return false;
            }
            var sections = ReadIni(nestListFile);
            var material = sections.FirstOrDefault(s => s.Key == "MATERIAL").Value;
            if (material == null || Number(material, "LENGTH") <= 0 || Number(material, "WIDTH") <= 0)
            {
                LastError = "Nest list without a material of a valid size: " + nestListFile;
                return false;
            }
            var name = Text(material, "NAME");
            double length = Number(material, "LENGTH"), width = Number(material, "WIDTH");
            var sheetLimit = (int)Number(material, "QUANTITY");
            var parameters = new NestingFile(parametersFile).Params;
            // Only the two distances are read from the parameters here; accuracy, fill direction,
            // starting corner, sort mode, true shape and the other settings have no effect on
            // placement in this stub, while Mastercam's nesting uses them to steer the run.
            double gap = parameters.PartToPartDistance.Data, margin = parameters.SheetToPartDistance.Data;
            double usableX = length - 2 * margin, usableY = width - 2 * margin;

            var parts = new List<NestPart>();
            foreach (var section in sections.Where(s => s.Key.StartsWith("PART")).Select(s => s.Value))
            {
                var part = new NestPart
                {
                    Id = (int)Number(section, "ID"), Name = Text(section, "NAME"), File = Text(section, "FILE"),
                    Length = Number(section, "LENGTH"), Width = Number(section, "WIDTH"), Quantity = (int)Number(section, "QUANTITY"),
                    Rotate = Text(section, "ROTATE") == "1", Priority = (int)Number(section, "PRIORITY")
                };
                try
                {
                    part.Drawing = DrawingFile.Read(part.File);
                }
                catch (Exception e)
                {
                    LastError = $"Part {part.Id} ({part.Name}): cannot read {part.File}: {e.Message}";
                    return false;
                }
                parts.Add(part);
            }

            // Rows: the next copy goes right of the last one, else at the start of a new row, else on a new sheet.
            var placed = new List<Placed>();
            int sheets = 0;
            double x = 0, y = 0, row = 0;
            foreach (var part in parts.OrderBy(p => p.Priority).ThenBy(p => p.Id))
            {
                var sizes = new List<(double W, double H, bool Rotated)> { (part.Length, part.Width, false) };
                if (part.Rotate)
                {
                    sizes.Add((part.Width, part.Length, true));
                }
                (double W, double H, bool Rotated)? Fit(double atX, double atY) => sizes
                    .Where(s => atX + s.W <= usableX + Tolerance && atY + s.H <= usableY + Tolerance)
                    .Select(s => ((double, double, bool)?)s).FirstOrDefault();
                for (var copy = 0; copy < part.Quantity; copy++)
                {
                    var size = sheets > 0 ? Fit(x, y) : null;
                    if (size == null && sheets > 0 && (size = Fit(0, y + row + gap)) != null)
                    {
                        x = 0;
                        y += row + gap;
                        row = 0;
                    }
                    if (size == null && (sheetLimit <= 0 || sheets < sheetLimit) && (size = Fit(0, 0)) != null)
                    {
                        sheets++;
                        x = y = row = 0;
                    }
                    if (size == null)
                    {
                        part.Missing++;
                        continue;
                    }
                    var s = size.Value;
                    placed.Add(new Placed { Sheet = sheets, Part = part, X = margin + x, Y = margin + y, W = s.W, H = s.H, Rotated = s.Rotated });
                    x += s.W + gap;
                    row = System.Math.Max(row, s.H);
                }
            }

            var drawingPath = Text(material, "DRAWING");
            var nested = new Drawing { FileName = drawingPath };
            var machine = parts.Select(p => p.Drawing).FirstOrDefault(d => !string.IsNullOrEmpty(d.MachineGroup));
            nested.MachineGroup = machine?.MachineGroup ?? string.Empty;
            nested.ActiveMachine = machine?.ActiveMachine ?? string.Empty;
            for (var n = 1; n <= sheets; n++)
            {
                nested.Levels[n] = new Level { Number = n, Name = "Sheet " + n };
            }
            placed.ForEach(p => Copy(p, nested, Path.Combine(Path.GetDirectoryName(drawingPath), SheetProgram(name, p.Sheet) + ".nci")));
            DrawingFile.Write(nested, drawingPath);

            var safeName = string.Concat(name.Split(Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/' }).ToArray()));
            var images = Enumerable.Range(1, sheets).Select(n => Path.Combine(SettingsManager.SharedDirectory, "nesting", $"{safeName} Sheet {n}.bmp")).ToList();
            images.ForEach(FileManager.WriteBlankBitmap);

            var missingPath = FileManager.Local(Text(material, "MISSING"));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(missingPath)));
            File.WriteAllLines(missingPath, parts.Where(p => p.Missing > 0).Select(p => $"{p.Id},{p.Missing}"));

            var report = new XElement("SHEETS", Enumerable.Range(1, sheets).Select(n =>
            {
                var onSheet = placed.Where(p => p.Sheet == n).ToList();
                return new XElement("SHEET",
                    new XElement("ID", n),
                    new XElement("INSTANCE", 1),
                    new XElement("NUMBER", n),
                    new XElement("NAME", $"{name} Sheet {n}"),
                    new XElement("REFERENCE", name),
                    new XElement("GRAIN", Text(material, "GRAIN")),
                    new XElement("DIMENSION", $"{N(length)} x {N(width)}"),
                    new XElement("AREA", N(length * width)),
                    new XElement("UTILIZATION", N(100 * onSheet.Sum(p => p.W * p.H) / (length * width))),
                    new XElement("TOTAL-NESTED", onSheet.Count),
                    new XElement("IMAGE", images[n - 1]),
                    new XElement("PARTS", onSheet.GroupBy(p => p.Part).Select(g => new XElement("PART",
                        new XElement("PART-ID", g.Key.Id),
                        new XElement("PART-NESTED", g.Count()),
                        new XElement("PART-NAME", g.Key.Name)))),
                    new XElement("LABELS", onSheet.Select((p, i) => new XElement("LABEL",
                        new XElement("PART-NAME", p.Part.Name),
                        new XElement("PART-LABEL", p.Part.Name),
                        new XElement("PART-REFERENCE", p.Part.File),
                        new XElement("PART-ID", p.Part.Id),
                        new XElement("PART-PRIORITY", p.Part.Priority),
                        new XElement("PART-LENGTH", N(p.Part.Length)),
                        new XElement("PART-WIDTH", N(p.Part.Width)),
                        new XElement("PART-CTR-X", N(p.Part.Length / 2)),
                        new XElement("PART-CTR-Y", N(p.Part.Width / 2)),
                        new XElement("INST-CENTER-X", N(p.X + p.W / 2)),
                        new XElement("INST-CENTER-Y", N(p.Y + p.H / 2)),
                        new XElement("INST-REFERENCE", i + 1)))));
            }));
            var reportPath = Path.Combine(SettingsManager.SharedDirectory, "Common", "Reports", "xml", "Nesting.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(reportPath));
            new XDocument(new XElement("NESTING", new XElement("SHEETRESULT", report))).Save(reportPath);
            return true;
        }

        /// <summary>
        /// A sheet's program: its name ("Oak Sheet 1") without brackets, with spaces and what a file name can't hold as
        /// "_", the name the add-in's report gives the sheet's NC file.
        /// </summary>
        private static string SheetProgram(string name, int sheet)
        {
            return string.Concat($"{name} Sheet {sheet}".Where(c => c != '(' && c != ')').Select(c => " \\<:/>*\"".IndexOf(c) >= 0 ? '_' : c));
        }

        /// <summary>
        /// Copies the part's geometry onto the sheet's level, moved (and turned) to its place, with its operations
        /// under the sheet's program (nciName).
        /// </summary>
        private static void Copy(Placed placed, Drawing nested, string nciName)
        {
            var source = placed.Part.Drawing;
            var extents = source.Entities.SelectMany(g => g.Extents()).DefaultIfEmpty().ToList();
            double minX = extents.Min(p => p.x), minY = extents.Min(p => p.y), maxY = extents.Max(p => p.y);
            Func<Point3D, Point3D> move = placed.Rotated
                ? (Func<Point3D, Point3D>)(p => new Point3D(placed.X + maxY - p.y, placed.Y + p.x - minX, p.z))
                : p => new Point3D(placed.X + p.x - minX, placed.Y + p.y - minY, p.z);
            var copies = new Dictionary<Geometry, Geometry>();
            foreach (var g in source.Entities)
            {
                var copy = g.Copy();
                copy.Level = placed.Sheet;
                copy.Transform(move, false);
                nested.Add(copy);
                copies[g] = copy;
            }
            foreach (var op in source.Operations)
            {
                var copy = op.CopyParameters();
                foreach (var chain in op.Chains)
                {
                    var moved = new Chain { Direction = chain.Direction };
                    moved.Parts.AddRange(chain.Parts.Select(p => (copies[p.Geometry], p.Reversed)));
                    copy.Chains.Add(moved);
                }
                foreach (DrillPoint point in op.Points)
                {
                    copy.Points.Add(new DrillPoint(move(point.Point), point.Geometry == null ? null : copies[point.Geometry]));
                }
                copy.NCIName = nciName;
                nested.Store(copy);
            }
        }

        private static List<KeyValuePair<string, Dictionary<string, string>>> ReadIni(string path)
        {
            var sections = new List<KeyValuePair<string, Dictionary<string, string>>>();
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2).Trim().ToUpperInvariant(),
                        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)));
                }
                else if (line.Contains("=") && sections.Count > 0)
                {
                    sections[sections.Count - 1].Value[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return sections;
        }

        private static string Text(Dictionary<string, string> section, string key)
        {
            return section.TryGetValue(key, out var value) ? value : string.Empty;
        }

        private static double Number(Dictionary<string, string> section, string key)
        {
            return double.TryParse(Text(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0;
        }

        private static string N(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        private sealed class NestPart
        {
            internal int Id;
            internal string Name;
            internal string File;
            internal double Length;
            internal double Width;
            internal int Quantity;
            internal bool Rotate;
            internal int Priority;
            internal int Missing;
            internal Drawing Drawing;
        }

        private sealed class Placed
        {
            internal int Sheet;
            internal NestPart Part;
            internal double X;
            internal double Y;
            internal double W;
            internal double H;
            internal bool Rotated;
        }
    }
}
