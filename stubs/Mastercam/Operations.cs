// Stand-in for the CAD host's Mastercam.Operations and Operations.Types API (not the real product): the operation
// kinds, import from an operations library (a drawing file holding operations), a plain parameters dialog, the
// machine group, the job-setup stock and posting as plain NC text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.IO;
using Mastercam.Math;
using Mastercam.Operations.Types;

namespace Mastercam.Operations
{
    /// <summary>
    /// The manager's job-setup and machine members read and write Drawing.Current, and the machine
    /// group is kept as a plain string, "Mill" or "Router". ImportOperation finds an operation by
    /// id in a library drawing file, stores a parameter copy in the current drawing and, in
    /// Replicate mode with a current file, names its NCI after that file. PostOperations groups
    /// operations by the file name of their NCI name, or of the current file when none is set,
    /// regenerates missing toolpaths and writes one .nc text file per group. Create maps each
    /// operation type to its class, and the dialog edits a copy of the settings, written back only
    /// on OK.
    /// </summary>
    public static class OperationsManager
    {
        public class ImportOptions
        {
            public string FilePath { get; set; }

            public int OperationID { get; set; }

            public bool SetOpViewsToCurrentSystemViews { get; set; }
        }

        public static bool NCPrompt { get; set; } = true;

        public static NCFileNameMode NCCurrentFileNameMode { get; set; }

        public static string ActiveMachine
        {
            get => Drawing.Current.ActiveMachine;
            set => Drawing.Current.ActiveMachine = value ?? string.Empty;
        }

        public static Point3D JobSetupStockSize
        {
            get => Drawing.Current.StockSize;
            set => Drawing.Current.StockSize = value;
        }

        public static Point3D JobSetupStockOrigin
        {
            get => Drawing.Current.StockOrigin;
            set => Drawing.Current.StockOrigin = value;
        }

        /// <summary>
        /// Copies the library's operation with that id (parameters only) into the drawing; null when there is none.
        /// </summary>
        public static Operation ImportOperation(ImportOptions options)
        {
            var path = FileManager.Local(options.FilePath);
            if (!File.Exists(path))
            {
                return null;
            }
            var source = DrawingFile.Read(path).Operations.FirstOrDefault(o => o.Id == options.OperationID);
            if (source == null)
            {
                return null;
            }
            var operation = source.CopyParameters();
            if (NCCurrentFileNameMode == NCFileNameMode.Replicate && !string.IsNullOrEmpty(FileManager.CurrentFileName))
            {
                operation.NCIName = Path.ChangeExtension(FileManager.CurrentFileName, ".nci");
            }
            Drawing.Current.Store(operation);
            return operation;
        }

        public static void SelectAllOperations()
        {
            Drawing.Current.Operations.ForEach(o => o.Selected = true);
        }

        /// <summary>
        /// Writes one NC text file per NCI name into the folder: per operation the tool, speed, feed, depth and the
        /// tool path points. The three flags change nothing in the stand-in.
        /// </summary>
        public static void PostOperations(Operation[] ops, string folder, bool option1, bool option2, bool option3)
        {
            folder = FileManager.Local(folder);
            Directory.CreateDirectory(folder);
            foreach (var program in ops.Where(o => o != null).GroupBy(ProgramName))
            {
                var nc = new List<string> { "%", $"( {program.Key} )" };
                foreach (var op in program)
                {
                    if (op.Toolpath == null)
                    {
                        op.Regenerate();
                    }
                    nc.Add($"( OPERATION {op.Id} {op.Type} {op.Name} )");
                    nc.Add($"T{op.OperationTool.Number} M6 ( {op.OperationTool.Name} )");
                    nc.Add($"S{op.SpindleSpeed} M3");
                    nc.Add($"F{N(op.FeedRate)}");
                    nc.Add($"( DEPTH {N(op.Linking.Depth)} TOPSTOCK {N(op.Linking.TopStock)} COMP {op.Compensation.Direction} )");
                    foreach (var path in op.Toolpath.Where(p => p.Count > 0))
                    {
                        nc.Add($"G0 X{N(path[0].x)} Y{N(path[0].y)} Z{N(op.Linking.TopStock)}");
                        nc.Add($"G1 Z{N(op.Linking.Depth)}");
                        nc.AddRange(path.Skip(1).Select(p => $"G1 X{N(p.x)} Y{N(p.y)}"));
                        nc.Add($"G0 Z{N(op.Linking.TopStock)}");
                    }
                }
                nc.Add("M30");
                nc.Add("%");
                File.WriteAllLines(Path.Combine(folder, program.Key + ".nc"), nc);
            }
        }

        internal static Operation Create(OperationType type)
        {
            switch (type)
            {
                case OperationType.Contour:
                    return new ContourOperation();
                case OperationType.Slot:
                    return new SlotMillOperation();
                case OperationType.Engrave:
                    return new EngraveOperation();
                case OperationType.Pocket:
                    return new PocketOperation();
                case OperationType.CircleMill:
                    return new CircleMillOperation();
                case OperationType.HelixBore:
                    return new HelixBoreOperation();
                case OperationType.BlockDrill:
                    return new BlockDrillOperation();
                case OperationType.Drill:
                case OperationType.ConventionalDrill:
                case OperationType.Deprecated:
                case OperationType.DeprecatedMillDrill:
                    return new DrillOperation { Type = type };
                default:
                    return new Operation(type);
            }
        }

        private static string ProgramName(Operation op)
        {
            var name = Path.GetFileNameWithoutExtension(FileManager.Local(string.IsNullOrEmpty(op.NCIName) ? FileManager.CurrentFileName : op.NCIName));
            return string.IsNullOrEmpty(name) ? "program" : name;
        }

        private static string N(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }
    }

    public static class MachineDefManager
    {
        public static bool IsCurrentMachineGroupRouter()
        {
            return Drawing.Current.MachineGroup == "Router";
        }

        public static bool IsCurrentMachineGroupMill()
        {
            return Drawing.Current.MachineGroup == "Mill";
        }

        public static void CreateMillMachineGroup()
        {
            Drawing.Current.MachineGroup = "Mill";
        }

        public static void CreateRouterMachineGroup()
        {
            Drawing.Current.MachineGroup = "Router";
        }
    }

    /// <summary>
    /// An operation that machines chains.
    /// </summary>
    public class ChainBasedOperation : Operation
    {
        internal ChainBasedOperation(OperationType type) : base(type)
        {
        }

        public CutterCompensation CutterComp => Compensation;

        public void SetChainArray(Chain[] chains)
        {
            Chains.Clear();
            Chains.AddRange(chains);
        }
    }

    public class ContourOperation : ChainBasedOperation
    {
        public ContourOperation() : base(OperationType.Contour)
        {
        }
    }

    public class SlotMillOperation : ChainBasedOperation
    {
        public SlotMillOperation() : base(OperationType.Slot)
        {
        }
    }

    public class EngraveOperation : ChainBasedOperation
    {
        public EngraveOperation() : base(OperationType.Engrave)
        {
        }
    }

    public class PocketOperation : ChainBasedOperation
    {
        public PocketOperation() : base(OperationType.Pocket)
        {
        }
    }

    public class CircleMillOperation : Operation
    {
        public CircleMillOperation() : base(OperationType.CircleMill)
        {
        }
    }

    public class HelixBoreOperation : Operation
    {
        public HelixBoreOperation() : base(OperationType.HelixBore)
        {
        }
    }

    /// <summary>
    /// An operation that machines drill points.
    /// </summary>
    public class DrillBasedOperation : Operation
    {
        internal DrillBasedOperation(OperationType type) : base(type)
        {
        }

        public ArrayList DrillPoints
        {
            get => Points;
            set => Points = value ?? new ArrayList();
        }
    }

    public class DrillOperation : DrillBasedOperation
    {
        public DrillOperation() : base(OperationType.Drill)
        {
        }
    }

    public class BlockDrillOperation : DrillBasedOperation
    {
        public BlockDrillOperation() : base(OperationType.BlockDrill)
        {
        }
    }

    /// <summary>
    /// The parameters dialog: a property grid with OK and Cancel; OK writes the values back.
    /// </summary>
    internal static class OperationDialog
    {
        public sealed class Parameters
        {
            public string Name { get; set; }

            public int ToolNumber { get; set; }

            public string ToolName { get; set; }

            public double FeedRate { get; set; }

            public int SpindleSpeed { get; set; }

            public double Depth { get; set; }

            public double TopStock { get; set; }

            public CutterCompDir CutterComp { get; set; }
        }

        internal static bool Edit(Operation op)
        {
            var p = new Parameters
            {
                Name = op.Name, ToolNumber = op.OperationTool.Number, ToolName = op.OperationTool.Name, FeedRate = op.FeedRate,
                SpindleSpeed = op.SpindleSpeed, Depth = op.Linking.Depth, TopStock = op.Linking.TopStock, CutterComp = op.Compensation.Direction
            };
            using (var form = new Form { Text = op.Type + " parameters", Width = 420, Height = 420, StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = p, ToolbarVisible = false });
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            op.Name = p.Name;
            op.OperationTool.Number = p.ToolNumber;
            op.OperationTool.Name = p.ToolName ?? string.Empty;
            op.FeedRate = p.FeedRate;
            op.SpindleSpeed = p.SpindleSpeed;
            op.Linking.Depth = p.Depth;
            op.Linking.TopStock = p.TopStock;
            op.Compensation.Direction = p.CutterComp;
            return true;
        }
    }
}

namespace Mastercam.Operations.Types
{
    public enum CutterCompDir
    {
        Computer,
        Control
    }

    public enum NCFileNameMode
    {
        Replicate
    }

    public class DrillPoint
    {
        internal readonly Point3D Point;
        internal readonly Geometry Geometry;

        public DrillPoint(Point3D point, Geometry geometry)
        {
            Point = point;
            Geometry = geometry;
        }

        public DrillPoint(Point3D point) : this(point, null)
        {
        }
    }
}
