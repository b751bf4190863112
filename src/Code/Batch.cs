/*
 * Holds the choices for one nesting run: machine definition, save folder, strategy, report
 * details, two flags and a list of materials. The material list is replaced whole through
 * AddMaterials and read back through Materials.
 */
using System.Collections.Generic;
using System.Collections;
using Infragistics.Win;
using System.Xml.Serialization;
using FENROVAN.Annotations;

namespace FENROVAN.Code
{
    public sealed class Batch
    {
        public string MachineDefinition { get; set; }
        public string SaveFolder { get; set; }
        public string Strategy { get; set; }
        private ArrayList materials = new ArrayList();
        private ReportDetails mcsReportDetails;
        public ReportDetails KcdwOrMastercamReportDetails
        {
            [UsedImplicitly]
            get { return mcsReportDetails; }
            set { mcsReportDetails = value; }
        }
        private List<string> mcsReportDetailsList;
        public List<string> ReportDetails
        {
            [UsedImplicitly]
            get { return mcsReportDetailsList; }
            set { mcsReportDetailsList = value; }
        }
        public bool HasSecondaryOps { get; set; }
        public bool NestWarnings { get; set; }

        public void AddMaterials(ArrayList allMaterials)
        {
            // Keeps the caller's list itself, not a copy, so later changes by the caller show
            // through Materials().
            materials = allMaterials;
        }

        public ArrayList Materials()
        {
            return materials;
        }
    }
}
