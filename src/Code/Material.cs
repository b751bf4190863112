/*
 * Holds one material's cutlist data as strings plus three untyped ArrayList collections: its
 * parts, its back-face parts and its nested sheets. The Add methods append to these lists. The
 * accessor methods hand back the same live list objects, so changes made through a returned list
 * alter the material itself. Sizes, quantities and thickness stay as text, and parsing them is
 * left to callers.
 */
using System.Collections;
using FENROVAN.Annotations;

namespace FENROVAN.Code {
    public class Material {
        private ArrayList backFaceParts;

        private string cutlist;
        private double feedOverride;
        private bool hasPartImageErrors;
        private ArrayList nestedSheet;
        private ArrayList parts;
        private int primaryKey;
        private double speedOverride;

        public Material() {
            backFaceParts = new ArrayList();
            nestedSheet = new ArrayList();
            parts = new ArrayList();
        }

        public string SafePath { get; set; }

        public string AdditionalOperationsFilePath { get; set; }
        public bool Conventional { get; set; }

        public string Cutlist {
            [UsedImplicitly] get => cutlist;
            set => cutlist = value;
        }
        public double FeedOverride {
            [UsedImplicitly] get => feedOverride;
            set => feedOverride = value;
        }
        public bool HasPartImageErrors {
            [UsedImplicitly] get => hasPartImageErrors;
            set => hasPartImageErrors = value;
        }
        public string MastercamDrawing { get; set; }
        public string Grain { get; set; }
        public string Length { get; set; }
        public string Name { get; set; }
        public string Quantity { get; set; }
        public string SafeName { get; set; }
        public string Thickness { get; set; }
        public string Width { get; set; }

        // From NestingDat
        public string MissingOutFilePath { get; set; }
        public string MissingPartsFilePath { get; set; }
        public string NestedMastercamDrawingFilePath { get; set; }
        public string NestedNcFilePath { get; set; }
        public string NestingErrorFilePath { get; set; }
        public string NestListFilePath { get; set; }

        public int PrimaryKey {
            [UsedImplicitly] get => primaryKey;
            set => primaryKey = value;
        }
        public string ReportFilePath { get; set; }
        public string SafeOutputFolder { get; set; }
        public double SpeedOverride {
            [UsedImplicitly] get => speedOverride;
            set => speedOverride = value;
        }
        /// <summary>
        /// These counts are independent of the lists. AddBackFacePart and AddPart do not update
        /// them, so callers must keep them in step with the lists.
        /// </summary>
        public int NumberOfBackFaceParts { get; set; }
        public int NumberOfFrontFaceParts { get; set; }
        public bool IsOnionSkinningActive { get; set; }

        /// <summary>
        /// The null check only matters if the field is cleared, because the constructor always
        /// creates the list.
        /// </summary>
        public void AddBackFacePart(Part thisPart) {
            if (backFaceParts == null) {
                backFaceParts = new ArrayList();
            }

            backFaceParts.Add(thisPart);
        }

        public void AddNestedSheet(NestingSheet thisSheet) {
            if (nestedSheet == null) {
                nestedSheet = new ArrayList();
            }

            nestedSheet.Add(thisSheet);
        }

        public void AddPart(Part thisPart) {
            if (parts == null) {
                parts = new ArrayList();
            }

            parts.Add(thisPart);
        }

        /// <summary>
        /// Returns the same list that AddBackFacePart fills, under a different name; it is the
        /// object itself, not a copy.
        /// </summary>
        public ArrayList AdditionalOperationPartsList() {
            return backFaceParts;
        }

        public ArrayList NestedSheet() {
            return nestedSheet;
        }

        /// <summary>
        /// ArrayList accepts any object, so items added through this returned list skip the Part
        /// typing that AddPart enforces.
        /// </summary>
        public ArrayList Parts() {
            return parts;
        }
    }
}
