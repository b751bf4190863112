/*
 * Describes one nested sheet with text-only fields for its size, cut-off areas and utilization. It
 * also collects the Part and Label objects placed on it in two ArrayLists. Labels can be reordered
 * in place by numeric part id through PartIdComparer.
 */
using System.Collections;
using FENROVAN.Code.Models;

namespace FENROVAN.Code {

    public sealed class NestingSheet {

        public string Area { get; set; }
        public string CutArea { get; set; }
        public string Dimension { get; set; }
        public string Err { get; set; }
        public string Grain { get; set; }

        public string HcaArea { get; set; }
        public string HcaDimensions { get; set; }
        public string HcaUtilization { get; set; }

        public string HvcaArea { get; set; }
        public string HvcaDimensions { get; set; }
        public string HvcaUtilization { get; set; }

        public string HorizontalCutoff { get; set; }
        public string Id { get; set; }
        public string Instance { get; set; }
        public string Nc { get; set; }
        public string Name { get; set; }
        public string NestedDimensions { get; set; }
        public string Number { get; set; }
        public string Offset { get; set; }
        public string Origin { get; set; }
        public string Reference { get; set; }
        public string SheetImage { get; set; }
        public string Spacing { get; set; }
        public string TotalPartsNested { get; set; }
        public string Utilization { get; set; }

        public string VcaArea { get; set; }
        public string VcaDimensions { get; set; }
        public string VcaUtilization { get; set; }
        public string VerticalCutoff { get; set; }

        private ArrayList parts = new ArrayList();
        private ArrayList labels = new ArrayList();

        public void AddPart(Part thisPart) {
            if (parts == null) {
                parts = new ArrayList();
            }

            parts.Add(thisPart);
        }

        /// <summary>
        /// Returns the live list; items added through it bypass the typed AddPart and AddLabel
        /// methods.
        /// </summary>
        public ArrayList Parts() {
            return parts;
        }

        public void AddLabel(Label label) {
            if (labels == null) {
                labels = new ArrayList();
            }

            labels.Add(label);
        }

        public ArrayList Labels() {
            return labels;
        }

        /// <summary>
        /// Sorts in place. ArrayList.Sort is not stable, so labels with equal part ids may swap
        /// places.
        /// </summary>
        public void SortLabelsByPartId() {
            labels.Sort(new PartIdComparer());
        }
    }

    public class PartIdComparer : IComparer {
        /// <summary>
        /// Compares part ids as integers, so 9 sorts before 10, unlike a string comparison. A
        /// non-numeric or out-of-range id throws from int.Parse, a null id throws, and any item
        /// that is not a Label throws InvalidCastException, aborting the sort.
        /// </summary>
        int IComparer.Compare(object xx, object yy) {
            Label x = (Label)xx;
            Label y = (Label)yy;
            return int.Parse(x.PartId).CompareTo(int.Parse(y.PartId));
        }
    }
}
