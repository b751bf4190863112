/*
 * Turns a cabinet definition into a parts list, its distinct material names and a report header,
 * and writes grid-edited parts to a comma-separated Mastercam cutlist. ParseCutlist fills the
 * three shared properties, which keep their values until the next parse or until Reset empties
 * them. Both CreateMastercamCutlist overloads read the materials back from the grid's DataSet
 * rather than from PartsList and write one line per part in the same field order. The folder
 * overload writes a fixed file name into the output folder and lets exceptions reach the caller,
 * while the path overload logs failures and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Mastercam.IO;
using static FENROVAN.Code.Globals;

namespace FENROVAN.Code.Managers
{
    public class CutlistManager : SingletonBehaviour<CutlistManager>
    {
        #region Public Methods and Properties

        public IList<string> MaterialList { get; private set; }
        public IList<Part> PartsList { get; private set; }
        public List<string> ReportHeader { get; private set; }

        public bool ParseCutlist(Definition definition)
        {
            try
            {
                //Cutlist
                PartsList = CabinetFactory.GetPartsList(definition);
                // Material names come from the parsed parts with duplicates removed, so three
                // parts in one material give a single entry.
                MaterialList = GetUniqueMaterialList(PartsList);
                // Runs last, so if it throws, PartsList and MaterialList already hold the new
                // parse while ReportHeader keeps its previous contents.
                ReportHeader = GetReportHeader(definition);
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and reported as false instead of propagating.
                DialogManager.Exception(UtilityService.Instance.GetMastercamException(ex));
                return false;
            }

            return true;
        }

        public string CreateMastercamCutlist(UltraGrid grd, Definition definition)
        {
            var outputFolder = definition.MySettings.OutputFolder;

            var materialList = DataTableManager.Instance.GetListOfMaterialsFromTable(grd.DataSource as DataSet);
            // StreamWriter replaces any existing file of this name; exceptions here are not
            // caught.
            var filePath = Path.Combine(outputFolder, "MastercamCutlist.txt");
            using (var sw = new StreamWriter(filePath))
            {
                for (var i = 0; i < materialList.Count; i++)
                {
                    var material = materialList[i] as Material;
                    var materialPartList = material.Parts();
                    var list = materialPartList.Cast<object>().Select(part => part as Part);
                    foreach (var part in list)
                    {
                        var mirror = part.Mirror ? "1" : "0";
                        var rotate = part.AllowRotate ? "1" : "0";
                        var faceDependent = part.IsFaceDependent ? "1" : "0";
                        // Fields are DXF path, name, width, length, thickness, material, unit,
                        // quantity, rotate, mirror, face, face-dependent; rotate comes before
                        // mirror, so AllowRotate true and Mirror false give ",1,0,".
                        var partLine = Path.Combine(outputFolder, part.PrimaryDxfFileName) + "," + part.Name + "," + part.Width + "," + part.Length + "," + part.Thickness + "," + part.Material + "," + part.Unit + "," + part.Quantity + "," + rotate + "," + mirror + "," + part.Face + "," + faceDependent;
                        sw.WriteLine(partLine);
                    }
                }
            }

            // Returns the folder, not the file path, for the caller to use.
            return outputFolder;
        }

        public bool CreateMastercamCutlist(UltraGrid grd, string file)
        {
            try
            {
                var materialList = DataTableManager.Instance.GetListOfMaterialsFromTable(grd.DataSource as DataSet);
                using (var sw = new StreamWriter(file))
                {
                    foreach (Material material in materialList)
                    {
                        var materialPartList = material.Parts();
                        var list = materialPartList.Cast<object>().Select(part => part as Part);
                        foreach (var part in list)
                        {
                            var mirror = part.Mirror ? "1" : "0";
                            var rotate = part.AllowRotate ? "1" : "0";
                            var faceDependent = part.IsFaceDependent ? "1" : "0";
                            // Path.Combine with a single argument returns it as is, so this
                            // overload writes the DXF name without prefixing the output folder.
                            var partLine = Path.Combine(part.PrimaryDxfFileName) + "," + part.Name + "," + part.Width + "," + part.Length + "," + part.Thickness + "," + part.Material + "," + part.Unit + "," + part.Quantity + "," + rotate + "," + mirror + "," + part.Face + "," + faceDependent;
                            sw.WriteLine(partLine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike ParseCutlist, errors are only logged, with no dialog.
                UtilityService.Instance.LogMessage(ex);
                return false;
            }

            return true;
        }

        public void Reset()
        {
            // Collections are emptied rather than set to null; before the first parse they are
            // null and the null-conditional calls do nothing.
            PartsList?.Clear();
            MaterialList?.Clear();
            ReportHeader?.Clear();
        }

        #endregion

        #region Private Methods

        //Returns the unique list of materials from parsed Parts List
        private List<string> GetUniqueMaterialList(IEnumerable<Part> parts)
        {
            var materials = parts.Select(p => p.Material).ToList();
            var uniqueMaterials = materials.Distinct();
            return uniqueMaterials.ToList();
        }

        private List<string> GetReportHeader(Definition definition)
        {
            var reportList = new List<string>();

            // Products not listed here get an empty header list.
            switch (definition.Product)
            {
                case CabinetProduct.Kcdw:
                    reportList = CabinetFactory.GetReportDetails(definition);
                    break;
                case CabinetProduct.CabinetVision:
                case CabinetProduct.CabinetVisionSolidUltimate:
                {
                    // With an empty or null prefix the header stays an empty list.
                    if (!string.IsNullOrEmpty(definition.CutlistDefinition.Preffix)) //No report header information so skip this step
                        reportList = CabinetFactory.GetReportHeader(definition);
                }
                    break;
            }

            return reportList;
        }
        #endregion
    }
}
