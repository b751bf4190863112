// Stand-in for the CAD host's Mastercam.App, Support, Math and BasicGeometry API (not the real product): the add-in
// base class, return codes, the host exception, the product configuration and the point and line types.
using System;
using Mastercam.Database.Types;
using Mastercam.IO;
using Mastercam.Support.Types;

namespace Mastercam.App
{
    using Mastercam.App.Types;

    /// <summary>
    /// Base class of an add-in: the host creates it and calls its public commands.
    /// </summary>
    public class NetHook3App
    {
        public virtual MCamReturn Run(int param)
        {
            return MCamReturn.NoErrors;
        }

        public virtual int Version(int mcversion)
        {
            return mcversion;
        }
    }
}

namespace Mastercam.App.Types
{
    public enum MCamReturn
    {
        NoErrors,
        Cancel,
        ErrorExit,
        NoFileLoaded,
        Failed,
        ErrorOccured
    }
}

namespace Mastercam.App.Exceptions
{
    public class MastercamException : Exception
    {
        public MastercamException(string message) : base(message)
        {
        }
    }
}

namespace Mastercam.Support
{
    public static class Configuration
    {
        /// <summary>
        /// The stand-in runs as the router product.
        /// </summary>
        public static ProductType GetCurrentProduct()
        {
            return ProductType.Router;
        }

        /// <summary>
        /// Loads the default configuration: the settings go back to their defaults.
        /// </summary>
        public static void ChangeConfiguration(bool prompt, ConfigurationChangeType type, bool save)
        {
            SettingsManager.Reset();
        }
    }
}

namespace Mastercam.Support.Types
{
    public enum ConfigurationChangeType
    {
        Default
    }
}

namespace Mastercam.Math
{
    public struct Point3D
    {
        public double x;
        public double y;
        public double z;

        public Point3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal double DistanceTo(Point3D p)
        {
            return System.Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y) + (p.z - z) * (p.z - z));
        }
    }
}

namespace Mastercam.BasicGeometry
{
    using Mastercam.Math;

    public class Line3D
    {
        public Line3D(Point3D point1, Point3D point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public Point3D Point1 { get; set; }

        public Point3D Point2 { get; set; }
    }
}
