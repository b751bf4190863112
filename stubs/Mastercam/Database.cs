// Stand-in for the CAD host's Mastercam.Database, Database.Types and Curves API (not the real product): a small
// in-memory drawing (numbered, named levels; lines, arcs and points; operations; machine group; job-setup stock) with
// its searches, levels and chaining.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mastercam.BasicGeometry;
using Mastercam.Curves;
using Mastercam.Database;
using Mastercam.Database.Types;
using Mastercam.IO;
using Mastercam.Math;
using Mastercam.Operations;
using Mastercam.Operations.Types;

namespace Mastercam.Database
{
    /// <summary>
    /// The open drawing. FileManager.New and Open replace Current.
    /// </summary>
    internal sealed class Drawing
    {
        internal static Drawing Current = new Drawing();

        internal readonly SortedDictionary<int, Level> Levels = new SortedDictionary<int, Level>();
        internal readonly List<Geometry> Entities = new List<Geometry>();
        internal readonly List<Operation> Operations = new List<Operation>();
        internal string FileName = string.Empty;
        internal string MachineGroup = string.Empty;
        internal string ActiveMachine = string.Empty;
        internal Point3D StockSize;
        internal Point3D StockOrigin;
        private int lastGeometryId;
        private int lastOperationId;

        /// <summary>
        /// The level with this name, or a new one numbered after the highest.
        /// </summary>
        internal Level LevelNamed(string name)
        {
            var level = Levels.Values.FirstOrDefault(l => l.Name == name);
            if (level == null)
            {
                level = new Level { Number = Levels.Count == 0 ? 1 : Levels.Keys.Max() + 1, Name = name };
                Levels[level.Number] = level;
            }
            return level;
        }

        /// <summary>
        /// Ids only grow, so the entity list stays in database order.
        /// </summary>
        internal void Add(Geometry geometry)
        {
            if (geometry.Id <= lastGeometryId)
            {
                geometry.Id = lastGeometryId + 1;
            }
            lastGeometryId = geometry.Id;
            Entities.Add(geometry);
        }

        internal void Store(Operation operation)
        {
            if (Operations.Contains(operation))
            {
                return;
            }
            if (operation.Id <= lastOperationId)
            {
                operation.Id = lastOperationId + 1;
            }
            lastOperationId = operation.Id;
            if (string.IsNullOrEmpty(operation.NCIName) && !string.IsNullOrEmpty(FileName))
            {
                operation.NCIName = Path.ChangeExtension(FileName, ".nci");
            }
            Operations.Add(operation);
        }
    }

    internal sealed class Level
    {
        internal int Number;
        internal string Name = string.Empty;
        internal bool Visible = true;
    }

    /// <summary>
    /// An entity of the drawing. Searches hand out the drawing's own objects, so changes act on the drawing at once.
    /// </summary>
    public abstract class Geometry
    {
        internal int Id;
        internal int Level;
        internal bool Selected;

        public int Color { get; set; }

        public int LineWidth { get; set; } = 1;

        /// <summary>
        /// An entity that is already in the drawing is left where it is. Its changes are already
        /// visible because searches return the drawing's own objects. On the host, edits to a
        /// geometry object reach the database only when Commit is called.
        /// </summary>
        public void Commit()
        {
            if (!Drawing.Current.Entities.Contains(this))
            {
                Drawing.Current.Add(this);
            }
        }

        public void Delete()
        {
            Drawing.Current.Entities.Remove(this);
        }

        /// <summary>
        /// Rotates about the Z axis through center (degrees, counter-clockwise).
        /// </summary>
        public void Rotate(Point3D center, double angle, PlaneView view)
        {
            // The view argument is ignored in this stub, so the rotation always stays in the XY
            // plane about the Z axis. The host rotates in the view it is given.
            var a = angle * System.Math.PI / 180;
            Transform(p => new Point3D(center.x + (p.x - center.x) * System.Math.Cos(a) - (p.y - center.y) * System.Math.Sin(a),
                center.y + (p.x - center.x) * System.Math.Sin(a) + (p.y - center.y) * System.Math.Cos(a), p.z), false);
        }

        /// <summary>
        /// Mirrors about the line in the XY plane; a line of zero length has no direction, so the points come out undefined.
        /// </summary>
        public void Mirror(Line3D line, PlaneView view)
        {
            // The view argument is ignored in this stub, so the mirror line always acts in the XY
            // plane and the Z coordinates stay as they are. The host mirrors in the view it is
            // given.
            var dx = line.Point2.x - line.Point1.x;
            var dy = line.Point2.y - line.Point1.y;
            var length = System.Math.Sqrt(dx * dx + dy * dy);
            dx /= length;
            dy /= length;
            var o = line.Point1;
            Transform(p =>
            {
                var t = (p.x - o.x) * dx + (p.y - o.y) * dy;
                return new Point3D(2 * (o.x + t * dx) - p.x, 2 * (o.y + t * dy) - p.y, p.z);
            }, true);
        }

        internal abstract void Transform(Func<Point3D, Point3D> move, bool mirror);

        internal abstract Point3D Start { get; }

        internal abstract Point3D End { get; }

        internal abstract double Length { get; }

        /// <summary>
        /// Points that bound the entity.
        /// </summary>
        internal abstract IEnumerable<Point3D> Extents();

        /// <summary>
        /// The tool path along the entity, from start to end (or back).
        /// </summary>
        internal abstract List<Point3D> Path(bool reversed);

        internal Geometry Copy()
        {
            var copy = (Geometry)MemberwiseClone();
            copy.Id = 0;
            copy.Selected = false;
            copy.CopyData();
            return copy;
        }

        protected virtual void CopyData()
        {
        }
    }

    public class Chain
    {
        internal readonly List<(Geometry Geometry, bool Reversed)> Parts = new List<(Geometry, bool)>();

        public ChainDirectionType Direction { get; set; } = ChainDirectionType.Forward;

        internal IEnumerable<(Geometry Geometry, bool Reversed)> Ordered()
        {
            return Direction == ChainDirectionType.Forward
                ? Parts
                : Enumerable.Reverse(Parts).Select(p => (p.Geometry, !p.Reversed));
        }

        internal List<Point3D> Points()
        {
            var points = new List<Point3D>();
            foreach (var part in Ordered())
            {
                var path = part.Geometry.Path(part.Reversed);
                points.AddRange(points.Count == 0 ? path : path.Skip(1));
            }
            return points;
        }

        internal Point3D First => Parts[0].Reversed ? Parts[0].Geometry.End : Parts[0].Geometry.Start;

        internal Point3D Last => Parts[Parts.Count - 1].Reversed ? Parts[Parts.Count - 1].Geometry.Start : Parts[Parts.Count - 1].Geometry.End;

        internal bool Closed => First.DistanceTo(Last) < ChainManager.ChainTolerance;

        internal double Length => Parts.Sum(p => p.Geometry.Length);

        /// <summary>
        /// Signed area in XY (counter-clockwise positive); 0 for an open chain.
        /// </summary>
        internal double SignedArea()
        {
            if (!Closed)
            {
                return 0;
            }
            var p = Points();
            var area = 0.0;
            for (var i = 0; i < p.Count - 1; i++)
            {
                area += p[i].x * p[i + 1].y - p[i + 1].x * p[i].y;
            }
            return area / 2;
        }

        internal void Reverse()
        {
            var reversed = Enumerable.Reverse(Parts).Select(p => (p.Geometry, !p.Reversed)).ToList();
            Parts.Clear();
            Parts.AddRange(reversed);
        }
    }

    public class Tool
    {
        public int Number { get; set; }

        public string Name { get; set; } = string.Empty;
    }

    public class Linking
    {
        public double Depth { get; set; }

        public double TopStock { get; set; }
    }

    public class CutterCompensation
    {
        public CutterCompDir Direction { get; set; } = CutterCompDir.Computer;
    }

    /// <summary>
    /// A toolpath operation: parameters plus its chains or drill points.
    /// </summary>
    public class Operation
    {
        internal int Id;
        internal bool Selected;
        internal readonly List<Chain> Chains = new List<Chain>();
        internal ArrayList Points = new ArrayList();
        internal List<List<Point3D>> Toolpath;

        internal Operation(OperationType type)
        {
            Type = type;
        }

        public OperationType Type { get; internal set; }

        public string Name { get; set; }

        public Tool OperationTool { get; } = new Tool();

        public string NCIName { get; internal set; } = string.Empty;

        public double FeedRate { get; set; }

        public int SpindleSpeed { get; set; }

        public Linking Linking { get; } = new Linking();

        internal CutterCompensation Compensation { get; } = new CutterCompensation();

        public int GetOperationID()
        {
            return Id;
        }

        /// <summary>
        /// Stores the operation in the drawing (a new one gets the next id).
        /// </summary>
        public bool Commit()
        {
            // In this stub, Commit always returns true and cannot fail. The host's Commit returns
            // false when the operation is not stored.
            Drawing.Current.Store(this);
            return true;
        }

        /// <summary>
        /// Rebuilds the tool path: one point list per chain, one single point per drill point.
        /// </summary>
        public void Regenerate()
        {
            Toolpath = Chains.Select(c => c.Points()).ToList();
            Toolpath.AddRange(Points.Cast<DrillPoint>().Select(d => new List<Point3D> { d.Point }));
        }

        public bool EditOperation()
        {
            return OperationDialog.Edit(this);
        }

        public void Delete()
        {
            Drawing.Current.Operations.Remove(this);
        }

        /// <summary>
        /// A new operation of the same kind with the same parameters, without chains or drill points.
        /// </summary>
        internal Operation CopyParameters()
        {
            var copy = OperationsManager.Create(Type);
            copy.Name = Name;
            copy.OperationTool.Number = OperationTool.Number;
            copy.OperationTool.Name = OperationTool.Name;
            copy.NCIName = NCIName;
            copy.FeedRate = FeedRate;
            copy.SpindleSpeed = SpindleSpeed;
            copy.Linking.Depth = Linking.Depth;
            copy.Linking.TopStock = Linking.TopStock;
            copy.Compensation.Direction = Compensation.Direction;
            return copy;
        }
    }

    public static class ChainManager
    {
        public enum SortType
        {
            Cartesian,
            Area,
            DbOrder,
            Length,
            None
        }

        public enum SortOrder
        {
            Ascending,
            Descending
        }

        public static double ChainTolerance => 0.0001;

        /// <summary>
        /// Joins the lines and arcs of the levels with this name end to end. Closed chains run counter-clockwise. The
        /// two flags change nothing in the stand-in.
        /// </summary>
        public static Chain[] ChainAll(bool option1, bool option2, PlaneView view, ChainDirectionType direction, string levelName)
        {
            var levels = LevelsManager.GetLevelNumbersByName(levelName);
            var free = Drawing.Current.Entities.Where(g => (g is LineGeometry || g is ArcGeometry) && levels.Contains(g.Level)).ToList();
            var chains = new List<Chain>();
            while (free.Count > 0)
            {
                var chain = new Chain();
                chain.Parts.Add((free[0], false));
                free.RemoveAt(0);
                Extend(chain, free, true);
                Extend(chain, free, false);
                if (chain.SignedArea() < 0)
                {
                    chain.Reverse();
                }
                chain.Direction = direction;
                chains.Add(chain);
            }
            return chains.ToArray();
        }

        /// <summary>
        /// A closed chain starts with its longest entity.
        /// </summary>
        public static void StartChainAtLongest(Chain[] chains)
        {
            foreach (var chain in chains.Where(c => c.Closed))
            {
                var longest = chain.Parts.IndexOf(chain.Parts.OrderByDescending(p => p.Geometry.Length).First());
                var start = chain.Direction == ChainDirectionType.Forward ? longest : longest + 1;
                var rotated = chain.Parts.Skip(start).Concat(chain.Parts.Take(start)).ToList();
                chain.Parts.Clear();
                chain.Parts.AddRange(rotated);
            }
        }

        public static void SortChains(Chain[] chains, SortType type, SortOrder order)
        {
            Func<Chain, double> key;
            switch (type)
            {
                case SortType.Cartesian:
                    key = c => c.Points()[0].y;
                    break;
                case SortType.Area:
                    key = c => System.Math.Abs(c.SignedArea());
                    break;
                case SortType.DbOrder:
                    key = c => c.Parts.Min(p => p.Geometry.Id);
                    break;
                case SortType.Length:
                    key = c => c.Length;
                    break;
                default:
                    return;
            }
            var sorted = chains.OrderBy(key).ThenBy(c => type == SortType.Cartesian ? c.Points()[0].x : 0).ToList();
            if (order == SortOrder.Descending)
            {
                sorted.Reverse();
            }
            sorted.CopyTo(chains);
        }

        private static void Extend(Chain chain, List<Geometry> free, bool atEnd)
        {
            while (!chain.Closed)
            {
                var tip = atEnd ? chain.Last : chain.First;
                var next = free.FirstOrDefault(g => g.Start.DistanceTo(tip) < ChainTolerance || g.End.DistanceTo(tip) < ChainTolerance);
                if (next == null)
                {
                    return;
                }
                free.Remove(next);
                if (atEnd)
                {
                    chain.Parts.Add((next, next.Start.DistanceTo(tip) >= ChainTolerance));
                }
                else
                {
                    chain.Parts.Insert(0, (next, next.End.DistanceTo(tip) >= ChainTolerance));
                }
            }
        }
    }

    public static class SearchManager
    {
        public static Geometry[] GetGeometry()
        {
            return Drawing.Current.Entities.ToArray();
        }

        public static Geometry[] GetGeometry(GeometryMask mask)
        {
            return Drawing.Current.Entities.Where(mask.Matches).ToArray();
        }

        /// <summary>
        /// Selected entities are left out unless the selection mask asks for them.
        /// </summary>
        public static Geometry[] GetGeometry(GeometryMask mask, SelectionMask selection, int levelNumber)
        {
            return Drawing.Current.Entities.Where(g => mask.Matches(g) && g.Level == levelNumber && (!g.Selected || selection.Selected)).ToArray();
        }

        public static Operation[] GetOperations(bool selectedOnly = false)
        {
            return Drawing.Current.Operations.Where(o => !selectedOnly || o.Selected).ToArray();
        }

        public static Operation GetOperation(int opId)
        {
            return Drawing.Current.Operations.FirstOrDefault(o => o.Id == opId);
        }
    }

    public static class LevelsManager
    {
        public static int[] GetLevelNumbersWithNames()
        {
            return Drawing.Current.Levels.Values.Where(l => !string.IsNullOrEmpty(l.Name)).Select(l => l.Number).ToArray();
        }

        public static int[] GetLevelNumbersWithGeometry()
        {
            return Drawing.Current.Entities.Select(g => g.Level).Distinct().OrderBy(n => n).ToArray();
        }

        public static int[] GetLevelNumbersByName(string name)
        {
            return Drawing.Current.Levels.Values.Where(l => l.Name == name).Select(l => l.Number).ToArray();
        }

        public static string GetLevelName(int level)
        {
            return Drawing.Current.Levels.TryGetValue(level, out var l) ? l.Name : string.Empty;
        }

        public static bool IsLevelVisible(int level)
        {
            return !Drawing.Current.Levels.TryGetValue(level, out var l) || l.Visible;
        }
    }
}

namespace Mastercam.Database.Types
{
    public enum ProductType
    {
        Mill,
        Router,
        Lathe,
        Wire,
        MILL = Mill,
        ROUTER = Router,
        LATHE = Lathe,
        WIRE = Wire
    }

    /// <summary>
    /// Surface is the contour's other name and SlotMill the slot's, so each pair has one value.
    /// </summary>
    public enum OperationType
    {
        Contour = 1,
        Surface = Contour,
        Deprecated = 2,
        Pocket = 3,
        Drill = 4,
        ConventionalDrill = 5,
        CircleMill = 6,
        ThreadMill = 7,
        HelixBore = 8,
        BlockDrill = 9,
        OnionSkinning = 10,
        DeprecatedMillDrill = 18,
        Slot = 105,
        SlotMill = Slot,
        Engrave = 416
    }

    public enum ChainDirectionType
    {
        Forward,
        Backward
    }

    public class GeometryMask
    {
        public GeometryMask(bool all)
        {
            Arcs = all;
            Lines = all;
            Points = all;
        }

        public bool Arcs { get; set; }

        public bool Lines { get; set; }

        public bool Points { get; set; }

        internal bool Matches(Geometry g)
        {
            return g is LineGeometry ? Lines : g is ArcGeometry ? Arcs : Points;
        }
    }

    public class SelectionMask
    {
        public SelectionMask(bool all)
        {
            All = all;
        }

        public bool All { get; set; }

        public bool Selected { get; set; }
    }

    public class GroupSelectionMask
    {
        public GroupSelectionMask(bool Drawing, bool All)
        {
        }
    }
}

namespace Mastercam.Curves
{
    public class LineGeometry : Geometry
    {
        internal LineGeometry(Point3D point1, Point3D point2)
        {
            Data = new Line3D(point1, point2);
        }

        public Line3D Data { get; private set; }

        public Point3D EndPoint1 => Data.Point1;

        public Point3D EndPoint2 => Data.Point2;

        internal override Point3D Start => Data.Point1;

        internal override Point3D End => Data.Point2;

        internal override double Length => Data.Point1.DistanceTo(Data.Point2);

        internal override void Transform(Func<Point3D, Point3D> move, bool mirror)
        {
            Data = new Line3D(move(Data.Point1), move(Data.Point2));
        }

        internal override IEnumerable<Point3D> Extents()
        {
            return new[] { Data.Point1, Data.Point2 };
        }

        internal override List<Point3D> Path(bool reversed)
        {
            return reversed ? new List<Point3D> { Data.Point2, Data.Point1 } : new List<Point3D> { Data.Point1, Data.Point2 };
        }

        protected override void CopyData()
        {
            Data = new Line3D(Data.Point1, Data.Point2);
        }
    }

    public class ArcData
    {
        internal double Radius;
        internal double StartAngle;
        internal double EndAngle;

        public Point3D CenterPoint { get; internal set; }
    }

    /// <summary>
    /// An arc (or circle) in the top view, running counter-clockwise from StartAngle to EndAngle (degrees).
    /// </summary>
    public class ArcGeometry : Geometry
    {
        internal ArcGeometry(Point3D center, double radius, double startAngle, double endAngle)
        {
            Data = new ArcData { CenterPoint = center, Radius = radius, StartAngle = startAngle, EndAngle = endAngle };
        }

        public ArcData Data { get; private set; }

        public PlaneView View => ViewManager.CPlane;

        internal double Sweep
        {
            get
            {
                var sweep = (Data.EndAngle - Data.StartAngle) % 360;
                return sweep <= ChainManager.ChainTolerance ? sweep + 360 : sweep;
            }
        }

        internal override Point3D Start => At(Data.StartAngle);

        internal override Point3D End => At(Data.StartAngle + Sweep);

        internal override double Length => Data.Radius * Sweep * System.Math.PI / 180;

        internal override void Transform(Func<Point3D, Point3D> move, bool mirror)
        {
            var full = Sweep >= 360 - ChainManager.ChainTolerance;
            var center = move(Data.CenterPoint);
            var start = AngleOf(center, move(Start));
            var end = AngleOf(center, move(End));
            if (mirror)
            {
                (start, end) = (end, start);
            }
            Data.CenterPoint = center;
            Data.StartAngle = start;
            Data.EndAngle = full ? start + 360 : end;
        }

        internal override IEnumerable<Point3D> Extents()
        {
            var points = new List<Point3D> { Start, End };
            for (var a = 0; a < 360; a += 90)
            {
                if (((a - Data.StartAngle) % 360 + 360) % 360 <= Sweep)
                {
                    points.Add(At(a));
                }
            }
            return points;
        }

        internal override List<Point3D> Path(bool reversed)
        {
            var steps = (int)System.Math.Max(1, System.Math.Ceiling(Sweep / 15));
            var points = Enumerable.Range(0, steps + 1).Select(i => At(Data.StartAngle + Sweep * i / steps)).ToList();
            if (reversed)
            {
                points.Reverse();
            }
            return points;
        }

        protected override void CopyData()
        {
            Data = new ArcData { CenterPoint = Data.CenterPoint, Radius = Data.Radius, StartAngle = Data.StartAngle, EndAngle = Data.EndAngle };
        }

        private Point3D At(double degrees)
        {
            var a = degrees * System.Math.PI / 180;
            return new Point3D(Data.CenterPoint.x + Data.Radius * System.Math.Cos(a), Data.CenterPoint.y + Data.Radius * System.Math.Sin(a), Data.CenterPoint.z);
        }

        private static double AngleOf(Point3D center, Point3D p)
        {
            return System.Math.Atan2(p.y - center.y, p.x - center.x) * 180 / System.Math.PI;
        }
    }

    public class PointGeometry : Geometry
    {
        internal PointGeometry(Point3D point)
        {
            Data = point;
        }

        public Point3D Data { get; private set; }

        internal override Point3D Start => Data;

        internal override Point3D End => Data;

        internal override double Length => 0;

        internal override void Transform(Func<Point3D, Point3D> move, bool mirror)
        {
            Data = move(Data);
        }

        internal override IEnumerable<Point3D> Extents()
        {
            return new[] { Data };
        }

        internal override List<Point3D> Path(bool reversed)
        {
            return new List<Point3D> { Data };
        }
    }
}
