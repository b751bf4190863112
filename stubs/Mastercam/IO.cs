// Stand-in for the CAD host's Mastercam.IO and IO.Types API (not the real product): files (ASCII DXF in, the
// stand-in's own readable text drawing in and out, blank bitmaps), message boxes, the event log, settings, and the
// top view as the only view.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mastercam.App.Exceptions;
using Mastercam.Curves;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.IO.Types;
using Mastercam.Math;
using Mastercam.Operations;
using Mastercam.Operations.Types;
using Microsoft.Win32;

namespace Mastercam.IO
{
    public static class FileManager
    {
        public static string CurrentFileName
        {
            get => Drawing.Current.FileName;
            set => Drawing.Current.FileName = value ?? string.Empty;
        }

        public static void New(bool prompt = true)
        {
            Drawing.Current = new Drawing();
        }

        /// <summary>
        /// Opens an ASCII DXF (.dxf) or a drawing the stand-in saved; false when the file can't be read. A DXF becomes
        /// an unsaved drawing named like it with .mcam, so saving never overwrites the DXF.
        /// </summary>
        public static bool Open(string path)
        {
            try
            {
                var drawing = DrawingFile.Read(path);
                drawing.FileName = Path.GetExtension(path).Equals(".dxf", StringComparison.OrdinalIgnoreCase) ? Path.ChangeExtension(path, ".mcam") : path;
                Drawing.Current = drawing;
                return true;
            }
            catch (Exception e)
            {
                EventManager.LogEvent(MessageSeverityType.Error, "Open", path + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Saves under the current file name; false when the drawing has none.
        /// </summary>
        public static bool Save(bool prompt = false)
        {
            return !string.IsNullOrEmpty(CurrentFileName) && SaveAs(CurrentFileName);
        }

        public static string SaveAs()
        {
            using (var dialog = new SaveFileDialog { Filter = "Drawing (*.mcam)|*.mcam", DefaultExt = "mcam", FileName = Path.GetFileName(Local(CurrentFileName)) })
            {
                return dialog.ShowDialog() == DialogResult.OK && SaveAs(dialog.FileName) ? dialog.FileName : string.Empty;
            }
        }

        public static bool SaveAs(string path)
        {
            try
            {
                DrawingFile.Write(Drawing.Current, path);
                CurrentFileName = path;
                return true;
            }
            catch (Exception e)
            {
                EventManager.LogEvent(MessageSeverityType.Error, "Save", path + ": " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The stand-in draws nothing: the picture is a blank bitmap.
        /// </summary>
        public static bool SaveToBitmap(string path, bool x)
        {
            WriteBlankBitmap(path);
            return true;
        }

        internal static void WriteBlankBitmap(string path)
        {
            path = Local(path);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var bitmap = new Bitmap(320, 240))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                }
                bitmap.Save(path, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// The host takes Windows paths; on other systems the backslashes become the local separator.
        /// </summary>
        internal static string Local(string path)
        {
            return path == null || Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }

    public static class DialogManager
    {
        public static void Exception(MastercamException exception)
        {
            MessageBox.Show(exception.Message, "Mastercam", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Error(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void OK(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogReturnType YesNo(string message, string title)
        {
            return Answer(MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question));
        }

        public static DialogReturnType YesNoCancel(string message, string title)
        {
            return Answer(MessageBox.Show(message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question));
        }

        private static DialogReturnType Answer(DialogResult result)
        {
            return result == DialogResult.Yes ? DialogReturnType.Yes : result == DialogResult.No ? DialogReturnType.No : DialogReturnType.Cancel;
        }
    }

    public static class EventManager
    {
        internal static string LogFile => Path.Combine(Path.GetTempPath(), "Mastercam.log");

        public static void LogEvent(MessageSeverityType severity, string source, string message)
        {
            File.AppendAllText(LogFile, $"{DateTime.Now:s}\t{severity}\t{source}\t{message}{Environment.NewLine}");
        }
    }

    /// <summary>
    /// The host's settings: folders from the registry keys that the start writes, colours kept in memory.
    /// </summary>
    public static class SettingsManager
    {
        static SettingsManager()
        {
            Reset();
        }

        public static bool Metric { get; set; }

        public static string SharedDirectory => RegistryValue("SharedDir");

        public static string TempDirectory => Path.GetTempPath();

        public static string MainDirectory => RegistryValue("Directory");

        public static int BackgroundColor { get; set; }

        public static GradientOption GradientBackground { get; set; }

        public static int GradientBackgroundStartColor { get; set; }

        public static int GradientBackgroundEndColor { get; set; }

        public static int MainColor { get; private set; }

        internal static void Reset()
        {
            Metric = false;
            BackgroundColor = 0;
            GradientBackground = GradientOption.None;
            GradientBackgroundStartColor = 0;
            GradientBackgroundEndColor = 0;
            MainColor = 10;
        }

        private static string RegistryValue(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(Program.RegistryKey))
            {
                return key?.GetValue(name) as string ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// There is no graphics window: fitting, repainting and clearing colours have nothing to do.
    /// </summary>
    public static class GraphicsManager
    {
        public static void FitScreen()
        {
        }

        public static void Repaint(bool redraw)
        {
        }

        public static void ClearColors(GroupSelectionMask mask)
        {
        }
    }

    /// <summary>
    /// A view plane; the stand-in has only the top view, with its origin at the world origin.
    /// </summary>
    public class PlaneView
    {
        public Point3D ViewOrigin { get; } = new Point3D(0, 0, 0);
    }

    public static class ViewManager
    {
        public static PlaneView CPlane { get; } = new PlaneView();

        /// <summary>
        /// The view argument is ignored and the point comes back unchanged. The host maps the point
        /// through that view's orientation and origin, so the two agree only for the top view at
        /// the world origin, the only view this stub has.
        /// </summary>
        public static Point3D ConvertToWorldCoordinates(Point3D point, PlaneView view)
        {
            return point;
        }

        /// <summary>
        /// The point is returned as given. The host maps a world point into the current
        /// construction plane, so this agrees with it only while that plane is the top view at the
        /// world origin.
        /// </summary>
        public static Point3D ConvertToViewCoordinates(Point3D point)
        {
            return point;
        }
    }

    public static class SelectionManager
    {
        public static void SelectAllGeometry()
        {
            Drawing.Current.Entities.ForEach(g => g.Selected = true);
        }

        public static void UnselectAllGeometry()
        {
            Drawing.Current.Entities.ForEach(g => g.Selected = false);
        }
    }

    /// <summary>
    /// Reads an ASCII DXF or the stand-in's drawing text; writes the drawing text (one record a line, tab-separated,
    /// invariant numbers): MACHINE, STOCK, LEVEL, LINE, ARC, POINT, then per operation OPERATION ... END with TOOL, FEED,
    /// SPEED, DEPTH, TOPSTOCK, COMP, NCI, CHAIN (entity ids, "r" = reversed) and DRILLPOINT records.
    /// </summary>
    internal static class DrawingFile
    {
        private const string Header = "MASTERCAM STAND-IN DRAWING";
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        internal static Drawing Read(string path)
        {
            path = FileManager.Local(path);
            return Path.GetExtension(path).Equals(".dxf", StringComparison.OrdinalIgnoreCase) ? ReadDxf(path) : ReadText(path);
        }

        internal static void Write(Drawing drawing, string path)
        {
            path = FileManager.Local(path);
            var lines = new List<string>
            {
                Join(Header, 1),
                Join("MACHINE", drawing.MachineGroup, drawing.ActiveMachine),
                Join("STOCK", drawing.StockSize, drawing.StockOrigin)
            };
            lines.AddRange(drawing.Levels.Values.Select(l => Join("LEVEL", l.Number, l.Visible ? 1 : 0, l.Name)));
            foreach (var g in drawing.Entities)
            {
                switch (g)
                {
                    case LineGeometry line:
                        lines.Add(Join("LINE", g.Id, g.Level, g.Color, g.LineWidth, line.Data.Point1, line.Data.Point2));
                        break;
                    case ArcGeometry arc:
                        lines.Add(Join("ARC", g.Id, g.Level, g.Color, g.LineWidth, arc.Data.CenterPoint, arc.Data.Radius, arc.Data.StartAngle, arc.Data.EndAngle));
                        break;
                    case PointGeometry point:
                        lines.Add(Join("POINT", g.Id, g.Level, g.Color, g.LineWidth, point.Data));
                        break;
                }
            }
            foreach (var op in drawing.Operations)
            {
                lines.Add(Join("OPERATION", op.Id, op.Type, op.Name));
                lines.Add(Join("TOOL", op.OperationTool.Number, op.OperationTool.Name));
                lines.Add(Join("FEED", op.FeedRate));
                lines.Add(Join("SPEED", op.SpindleSpeed));
                lines.Add(Join("DEPTH", op.Linking.Depth));
                lines.Add(Join("TOPSTOCK", op.Linking.TopStock));
                lines.Add(Join("COMP", op.Compensation.Direction));
                lines.Add(Join("NCI", op.NCIName));
                lines.AddRange(op.Chains.Select(c => Join("CHAIN", c.Direction, string.Join(" ", c.Parts.Select(p => p.Geometry.Id + (p.Reversed ? "r" : ""))))));
                lines.AddRange(op.Points.Cast<DrillPoint>().Select(d => Join("DRILLPOINT", d.Point, d.Geometry?.Id ?? 0)));
                lines.Add("END");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, lines);
        }

        private static Drawing ReadText(string path)
        {
            var drawing = new Drawing();
            var byFileId = new Dictionary<int, Geometry>();
            Operation op = null;
            foreach (var line in File.ReadAllLines(path))
            {
                var f = line.Split('\t');
                switch (f[0].Trim())
                {
                    case "MACHINE":
                        drawing.MachineGroup = Field(f, 1);
                        drawing.ActiveMachine = Field(f, 2);
                        break;
                    case "STOCK":
                        drawing.StockSize = Point(f, 1);
                        drawing.StockOrigin = Point(f, 4);
                        break;
                    case "LEVEL":
                        var number = Int(f[1]);
                        drawing.Levels[number] = new Level { Number = number, Visible = f[2] == "1", Name = Field(f, 3) };
                        break;
                    case "LINE":
                        AddEntity(drawing, byFileId, new LineGeometry(Point(f, 5), Point(f, 8)), f);
                        break;
                    case "ARC":
                        AddEntity(drawing, byFileId, new ArcGeometry(Point(f, 5), Double(f[8]), Double(f[9]), Double(f[10])), f);
                        break;
                    case "POINT":
                        AddEntity(drawing, byFileId, new PointGeometry(Point(f, 5)), f);
                        break;
                    case "OPERATION":
                        op = OperationsManager.Create((OperationType)Enum.Parse(typeof(OperationType), f[2]));
                        op.Id = Int(f[1]);
                        op.Name = Field(f, 3);
                        drawing.Store(op);
                        break;
                    case "TOOL":
                        op.OperationTool.Number = Int(f[1]);
                        op.OperationTool.Name = Field(f, 2);
                        break;
                    case "FEED":
                        op.FeedRate = Double(f[1]);
                        break;
                    case "SPEED":
                        op.SpindleSpeed = Int(f[1]);
                        break;
                    case "DEPTH":
                        op.Linking.Depth = Double(f[1]);
                        break;
                    case "TOPSTOCK":
                        op.Linking.TopStock = Double(f[1]);
                        break;
                    case "COMP":
                        op.Compensation.Direction = (CutterCompDir)Enum.Parse(typeof(CutterCompDir), f[1]);
                        break;
                    case "NCI":
                        op.NCIName = Field(f, 1);
                        break;
                    case "CHAIN":
                        var chain = new Chain { Direction = (ChainDirectionType)Enum.Parse(typeof(ChainDirectionType), f[1]) };
                        foreach (var id in Field(f, 2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            chain.Parts.Add((byFileId[Int(id.TrimEnd('r'))], id.EndsWith("r")));
                        }
                        op.Chains.Add(chain);
                        break;
                    case "DRILLPOINT":
                        byFileId.TryGetValue(Int(Field(f, 4)), out var hole);
                        op.Points.Add(new DrillPoint(Point(f, 1), hole));
                        break;
                    case "END":
                        op = null;
                        break;
                }
            }
            return drawing;
        }

        /// <summary>
        /// LINE, ARC, CIRCLE and POINT of the ENTITIES section; each layer becomes a named level (hidden when the
        /// layer table gives it a negative colour).
        /// </summary>
        private static Drawing ReadDxf(string path)
        {
            var drawing = new Drawing();
            var lines = File.ReadAllLines(path);
            var values = new Dictionary<int, string>();
            string section = null, type = null;
            for (var i = 0; i + 1 < lines.Length; i += 2)
            {
                var code = Int(lines[i].Trim());
                var value = lines[i + 1].Trim();
                if (code == 0)
                {
                    AddDxfEntity(drawing, section, type, values);
                    type = value;
                    values.Clear();
                    continue;
                }
                if (code == 2 && type == "SECTION")
                {
                    section = value;
                }
                if (!values.ContainsKey(code))
                {
                    values[code] = value;
                }
            }
            return drawing;
        }

        private static void AddDxfEntity(Drawing drawing, string section, string type, Dictionary<int, string> values)
        {
            double Value(int code) => values.TryGetValue(code, out var v) ? Double(v) : 0;
            if (section == "TABLES" && type == "LAYER" && values.ContainsKey(2))
            {
                drawing.LevelNamed(values[2]).Visible = Value(62) >= 0;
                return;
            }
            if (section != "ENTITIES")
            {
                return;
            }
            var p = new Point3D(Value(10), Value(20), Value(30));
            Geometry g;
            switch (type)
            {
                case "LINE":
                    g = new LineGeometry(p, new Point3D(Value(11), Value(21), Value(31)));
                    break;
                case "ARC":
                    g = new ArcGeometry(p, Value(40), Value(50), Value(51));
                    break;
                case "CIRCLE":
                    g = new ArcGeometry(p, Value(40), 0, 360);
                    break;
                case "POINT":
                    g = new PointGeometry(p);
                    break;
                default:
                    return;
            }
            g.Level = drawing.LevelNamed(values.TryGetValue(8, out var layer) ? layer : "0").Number;
            g.Color = (int)Value(62);
            drawing.Add(g);
        }

        private static void AddEntity(Drawing drawing, Dictionary<int, Geometry> byFileId, Geometry g, string[] f)
        {
            g.Id = Int(f[1]);
            g.Level = Int(f[2]);
            g.Color = Int(f[3]);
            g.LineWidth = Int(f[4]);
            byFileId[g.Id] = g;
            drawing.Add(g);
        }

        private static string Join(params object[] fields)
        {
            return string.Join("\t", fields.Select(f => f is double d ? d.ToString("0.##########", Invariant)
                : f is Point3D p ? Join(p.x, p.y, p.z)
                : Convert.ToString(f, Invariant)));
        }

        private static string Field(string[] f, int i)
        {
            return i < f.Length ? f[i] : string.Empty;
        }

        private static Point3D Point(string[] f, int i)
        {
            return new Point3D(Double(f[i]), Double(f[i + 1]), Double(f[i + 2]));
        }

        private static double Double(string s)
        {
            return double.Parse(s, Invariant);
        }

        private static int Int(string s)
        {
            return string.IsNullOrEmpty(s) ? 0 : int.Parse(s, Invariant);
        }
    }
}

namespace Mastercam.IO.Types
{
    public enum DialogReturnType
    {
        Yes,
        No,
        Cancel
    }

    public enum MessageSeverityType
    {
        Debug,
        Error,
        Warning,
        Question,
        Fatal
    }

    public enum GradientOption
    {
        None
    }
}
