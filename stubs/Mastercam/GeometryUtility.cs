// Stand-in for the CAD host's Mastercam.GeometryUtility and GeometryUtility.Types API (not the real product): the
// rectangular bounding box, translating the selection, and combining arcs by views (nothing to combine in a
// top-view-only drawing).
using System.Collections.Generic;
using System.Linq;
using Mastercam.Curves;
using Mastercam.Database;
using Mastercam.GeometryUtility.Types;
using Mastercam.IO;
using Mastercam.Math;

namespace Mastercam.GeometryUtility
{
    public static class GeometryCreationManager
    {
        /// <summary>
        /// The box around the geometry as lines: a rectangle at the lowest Z, and one at the highest Z when the
        /// geometry has depth (plus the centre point if asked). With CreateLinesArcs the entities go into the drawing.
        /// </summary>
        public static Geometry[] RectangularBoundingBox(BoundingBoxCommonParams common, BoundingBoxRectangularParams rectangular, Geometry[] geometry)
        {
            var points = geometry.SelectMany(g => g.Extents()).ToList();
            if (points.Count == 0)
            {
                return new Geometry[0];
            }
            double x0 = points.Min(p => p.x), x1 = points.Max(p => p.x), y0 = points.Min(p => p.y), y1 = points.Max(p => p.y);
            var created = new List<Geometry>();
            foreach (var z in new[] { points.Min(p => p.z), points.Max(p => p.z) }.Distinct())
            {
                var corners = new[] { new Point3D(x0, y0, z), new Point3D(x1, y0, z), new Point3D(x1, y1, z), new Point3D(x0, y1, z) };
                created.AddRange(Enumerable.Range(0, 4).Select(i => new LineGeometry(corners[i], corners[(i + 1) % 4])));
            }
            if (common.CreateCenterPoint)
            {
                created.Add(new PointGeometry(new Point3D((x0 + x1) / 2, (y0 + y1) / 2, points.Min(p => p.z))));
            }
            if (common.CreateLinesArcs)
            {
                created.ForEach(g => g.Commit());
            }
            return created.ToArray();
        }
    }

    public static class GeometryManipulationManager
    {
        /// <summary>
        /// Moves the selected geometry by to - from.
        /// </summary>
        public static void TranslateGeometry(Point3D from, Point3D to, PlaneView fromView, PlaneView toView, bool copy)
        {
            foreach (var g in Drawing.Current.Entities.Where(g => g.Selected))
            {
                g.Transform(p => new Point3D(p.x + to.x - from.x, p.y + to.y - from.y, p.z + to.z - from.z), false);
            }
        }
    }

    public static class GeometryInteractionManager
    {
        /// <summary>
        /// Merges arcs drawn in different views; the stand-in has only the top view, so there is nothing to merge.
        /// </summary>
        public static void CombineArcsByViews()
        {
        }
    }
}

namespace Mastercam.GeometryUtility.Types
{
    public class BoundingBoxCommonParams
    {
        public bool CreateCenterPoint { get; set; }

        public bool CreateLinesArcs { get; set; }
    }

    public class BoundingBoxRectangularParams
    {
    }
}
