/*
 * Carries what is known about one cutlist part. Its dimensions and quantities are text, and flags
 * cover faces, mirroring, rotation, nesting and secondary operations. It also holds file paths for
 * the front and back face drawings, bitmap and panel stock values. Clone gives a shallow copy, so
 * arrays are shared between the copies.
 */
using System;
using FENROVAN.Annotations;

namespace FENROVAN.Code {
    public sealed class Part : ICloneable {
        #region Constructor

        /// <summary>
        /// Fills all ten custom slots with empty strings, so indices 0 to 9 (Globals.Column1 to
        /// Column10) read as empty text rather than null.
        /// </summary>
        public Part() {
            CustomColumn = new[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        }

        #endregion

        public string BackFaceDxfFilePath { get; set; }
        public string FrontFaceDxfFilePath { get; set; }

        public FaceType FaceType { get; set; }
        public bool HasToBeMirrored { get; set; }
        public bool RouteOutlineOnly { get; [UsedImplicitly] set; }

        /// <summary>
        /// Determines if the Part is the Back Face. Primary (Front)
        /// DXF file should not have this Killed.
        /// </summary>
        public bool IsBackFaceFile { get; set; }

        /// <summary>
        /// Determines if this is Back or Front Face Dependent.
        /// </summary>
        public bool IsFaceDependent { get; set; }

        public string PrimaryMastercamDrawingFilePath { get; set; }

        public string BitmapFilePath { get; set; }
        public bool AllowRotate { get; set; }
        public bool BlockDrilled { get; set; }

        public string[] CustomColumn { get; [UsedImplicitly] set; }

        public string PrimaryDxfFileName { get; set; }
        public string PrimaryDxf { get; set; }
        public int ForeignKey { get; set; }

        public string Face { get; set; }
        public bool Include { get; set; }
        public string Length { get; set; }
        public string Material { get; set; }
        public bool Mirror { get; set; }
        public string Name { get; set; }
        public string NestItemNumber { get; set; }
        public int PrimaryKey { get; set; }
        public string Priority { get; set; }
        public string Quantity { get; set; }
        public string Thickness { get; set; }
        public string Unit { get; set; }
        public string Width { get; set; }

        public bool IsAlreadyMirrored { get; set; }

        public bool HasSecondaryOps { get; set; }

        public string BackFaceMastercamFileName { get; set; }
        public string FrontFaceMastercamFileName { get; set; }
        public bool HasBackFaceFile { get; set; }
        public FaceType FaceToNest { get; set; }
        public bool HorizontalOperations { get; set; }
        public bool DoNotAddToNestList { get; set; }
        public bool NestedButNeedsSecondaryOps { get; set; }

        public bool IsToBeNested { get; set; }

        public string PrimaryMastercamDrawingName { get; set; }

        public string BackFaceMastercamFilePath { get; set; }
        public string FrontFaceMastercamFilePath { get; set; }
        /// <summary>
        /// Defaults to 1 rather than null, so a part not yet placed still reports one per sheet.
        /// </summary>
        public string QuantityOnSheet { get; [UsedImplicitly] set; } = "1";
        public string BitmapFileName { get; set; }
        /// <summary>
        /// Because Panel is a struct property, it returns a copy; change it by assigning a whole
        /// modified StockDimensions value back.
        /// </summary>
        public Globals.StockDimensions Panel { get; set; }
        public FaceType SortFaceType { get; set; }

        /// <summary>
        /// MemberwiseClone copies fields shallowly. Strings are immutable and Panel is copied as a
        /// value, but CustomColumn is the same array in both parts. Writing clone.CustomColumn[0]
        /// therefore also changes the original; assign a new array to separate them.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }
    }
}
