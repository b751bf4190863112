/*
 * Holds the header text for a report: five heading lines, an invoice number, order and due dates,
 * and a version. All are plain settable strings, and none is parsed or checked here.
 */
using FENROVAN.Annotations;

namespace FENROVAN.Code {
    public class ReportDetails {
        [UsedImplicitly] public string HeadingLine1 { get; set; }

        [UsedImplicitly] public string HeadingLine2 { get; set; }

        [UsedImplicitly] public string HeadingLine3 { get; set; }

        [UsedImplicitly] public string HeadingLine4 { get; set; }

        [UsedImplicitly] public string HeadingLine5 { get; set; }

        [UsedImplicitly] public string InvoiceNumber { get; set; }

        [UsedImplicitly] public string JobDueDate { get; set; }

        [UsedImplicitly] public string JobOrderDate { get; set; }

        [UsedImplicitly] public string Version { get; set; }
    }
}
