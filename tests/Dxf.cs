/*
 * Builds ASCII DXF text for test drawings. Each entity is written as group-code and value lines,
 * and Write wraps the concatenated entities in one ENTITIES section ended by EOF.
 */
using System.Globalization;
using System.IO;
using System.Linq;

namespace FENROVAN.Tests
{
    /// <summary>Writes small ASCII DXF drawings: lines and circles on named layers.</summary>
    public static class Dxf
    {
        /// <summary>
        /// Codes 10/20/30 are the start point and 11/21/31 the end point; the single z fills both
        /// {5} slots, so every line is flat at that height.
        /// </summary>
        public static string Line(string layer, double x1, double y1, double x2, double y2, double z = 0) =>
            Format("0\nLINE\n8\n{0}\n10\n{1}\n20\n{2}\n30\n{5}\n11\n{3}\n21\n{4}\n31\n{5}\n", layer, x1, y1, x2, y2, z);

        /// <summary>
        /// Code 40 carries the radius.
        /// </summary>
        public static string Circle(string layer, double x, double y, double z, double radius) =>
            Format("0\nCIRCLE\n8\n{0}\n10\n{1}\n20\n{2}\n30\n{3}\n40\n{4}\n", layer, x, y, z, radius);

        /// <summary>
        /// Four lines, one per side, from (0,0) to (length,0) to (length,width) to (0,width) and
        /// back; length 600 and width 300 give corners at 600,0 and 600,300.
        /// </summary>
        public static string Rectangle(string layer, double length, double width, double z = 0) =>
            Line(layer, 0, 0, length, 0, z) + Line(layer, length, 0, length, width, z) +
            Line(layer, length, width, 0, width, z) + Line(layer, 0, width, 0, 0, z);

        /// <summary>Writes the entities to folder\name.dxf and returns its path.</summary>
        public static string Write(string folder, string name, params string[] entities)
        {
            var path = Path.Combine(folder, name + ".dxf");
            File.WriteAllText(path, "0\nSECTION\n2\nENTITIES\n" + string.Concat(entities) + "0\nENDSEC\n0\nEOF\n");
            return path;
        }

        /// <summary>
        /// Invariant culture keeps a dot as the decimal mark on any locale; the layer is argument
        /// {0} and the doubles follow as {1} onward, matching the placeholders above.
        /// </summary>
        private static string Format(string format, string layer, params double[] values) =>
            string.Format(CultureInfo.InvariantCulture, format, new object[] { layer }.Concat(values.Cast<object>()).ToArray());
    }
}
