/*
 * Tests the nesting step on a batch built the way the screens build one. MachinedBatch makes a
 * one-material DataSet with a material table, a parts table related to it by MaterialId, and one
 * DXF rectangle per part. It then turns the DataSet into a batch with CreateBatch, gives each
 * material its folder, and saves each part's DXF as a drawing at the part's drawing path. The
 * first test checks the nest list, the missing-parts file for a part larger than the sheet, and
 * the sheet report; the second deletes a part drawing and expects DoNest to fail naming the part.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.ResourceStrings;
using Mastercam.App.Types;
using Mastercam.IO;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// NestListManager.DoNest on a batch built by ATPManager.CreateBatch from the screens' DataSet, with each part
    /// drawing opened from DXF and saved by the host as Process does.
    /// </summary>
    public class NestingTests
    {
        /// <summary>
        /// Runs before each test: prepares the shared folder and turns automated testing on.
        /// </summary>
        public NestingTests()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
        }

        [Fact]
        public void DoNest_writes_the_nest_list_and_records_the_part_that_fits_on_no_sheet()
        {
            // The 2440 x 1220 sheet is too short for top at 3000, whichever way it is turned,
            // while two 600 x 300 shelves fit with room to spare.
            var (batch, definition) = MachinedBatch(Host.NewFolder(), ("shelf", 600, 300, 2), ("top", 3000, 500, 1));
            // Captured before DoNest, which takes the batch by ref; the asserts below read the
            // material's file paths from this reference.
            var material = (Material)batch.Materials()[0];
            var shelf = (Part)material.Parts()[0];

            Assert.Equal(MCamReturn.NoErrors, NestListManager.Instance.DoNest(ref batch, definition));

            var list = File.ReadAllLines(material.NestListFilePath);
            // The first seven lines are the material header; GRAIN=X is what the horizontal grain
            // set in MachinedBatch is expected to produce.
            Assert.Equal(new[] { "[MATERIAL]", "NAME=Birch Ply", "LENGTH=2440", "WIDTH=1220", "THICKNESS=0", "QUANTITY=0", "GRAIN=X" }, list.Take(7));
            // Parts are numbered from 1 in the order they were added, so shelf is PART1, and its
            // FILE line is the drawing saved by the host.
            Assert.Equal(new[] { "[PART1]", "ID=1", "NAME=shelf", "FILE=" + shelf.PrimaryMastercamDrawingFilePath, "LENGTH=600", "WIDTH=300", "QUANTITY=2", "ROTATE=0", "PRIORITY=1" },
                list.SkipWhile(l => l != "[PART1]").Take(9));
            // The part that cannot fit is still listed, as ID 2.
            Assert.Contains("ID=2", list);

            // NestWarnings is set because a part was left off every sheet.
            Assert.True(batch.NestWarnings);
            var missing = XDocument.Load(material.MissingPartsFilePath).Descendants("PART").Single();
            // Part 2 has quantity 1, so one copy is missing.
            Assert.Equal("2", missing.Element("PART-ID").Value);
            Assert.Equal("1", missing.Element("PART-MISSING").Value);

            var sheets = XDocument.Load(material.ReportFilePath).Descendants("SHEET").ToList();
            // Both shelves land on one sheet, so the report has one SHEET holding only part 1,
            // nested twice.
            Assert.Single(sheets);
            Assert.Equal(new[] { "1" }, sheets[0].Descendants("PART-ID").Select(e => e.Value).Distinct());
            Assert.Equal("2", sheets[0].Descendants("PART").Single(p => p.Element("PART-ID").Value == "1").Element("PART-NESTED").Value);
        }

        [Fact]
        public void DoNest_stops_with_the_reason_in_nestlist_err_when_a_part_drawing_cannot_be_read()
        {
            var (batch, definition) = MachinedBatch(Host.NewFolder(), ("shelf", 600, 300, 1));
            var material = (Material)batch.Materials()[0];
            // Removing the saved drawing makes DoNest unable to read the part.
            File.Delete(((Part)material.Parts()[0]).PrimaryMastercamDrawingFilePath);

            Assert.Equal(MCamReturn.ErrorExit, NestListManager.Instance.DoNest(ref batch, definition));
            // The error file names the part whose drawing could not be read.
            Assert.Contains("shelf", File.ReadAllText(material.NestingErrorFilePath));
        }

        /// <summary>
        /// One material "Birch Ply" (2440 x 1220, grain horizontal) in Mastercam mode with one rectangular part drawing
        /// per entry, machined as far as DoNest needs: each part drawing saved by the host at its drawing path.
        /// </summary>
        private static (Batch, Definition) MachinedBatch(string folder, params (string Name, double Length, double Width, int Qty)[] parts)
        {
            var definition = new Definition { Product = Globals.CabinetProduct.Mastercam };
            definition.MySettings.OutputFolder = Path.Combine(folder, "out");
            var dataSet = new DataSet(DataTableManager.DatasetCutlist);
            dataSet.Tables.Add(DataTableManager.Instance.CreateMaterialTable(definition, new[] { "Birch Ply" }));
            dataSet.Tables.Add(DataTableManager.Instance.CreatePartsTable(dataSet.Tables[0], null));
            // This named relation links the tables through MaterialId, so each part row belongs to
            // the Birch Ply material row.
            dataSet.Relations.Add(new DataRelation(DataTableManager.DataRelationshipByMaterialName,
                dataSet.Tables[0].Columns["MaterialId"], dataSet.Tables[1].Columns["MaterialId"]));
            var files = parts.Select(p => Dxf.Write(folder, p.Name, Dxf.Rectangle("OUTLINE", p.Length, p.Width))).ToArray();
            // One parts row is added per DXF file, in file order, which is why the loop below can
            // set Qty by index.
            DataTableManager.Instance.AddPartsToPartsTables(dataSet, "Birch Ply", files, "0");
            dataSet.Tables[0].Rows[0]["Length"] = "2440";
            dataSet.Tables[0].Rows[0]["Width"] = "1220";
            dataSet.Tables[0].Rows[0]["Grain"] = ApplicationStrings.HorizontalNesting;
            for (var i = 0; i < parts.Length; i++)
            {
                dataSet.Tables[1].Rows[i]["Qty"] = parts[i].Qty;
            }

            var batch = ATPManager.Instance.CreateBatch(dataSet, definition);
            foreach (Material material in batch.Materials())
            {
                // Each material gets its folder under the batch's save folder before its part
                // drawings are saved.
                material.SafePath = ATPManager.Instance.CreateMaterialFolder(batch.SaveFolder, material.SafeName);
                foreach (Part part in material.Parts())
                {
                    // Opening the DXF and saving it as the part's drawing path does the host's
                    // share of Process, giving DoNest a drawing to read for each part.
                    Assert.True(FileManager.Open(part.PrimaryDxf));
                    Assert.True(FileManager.SaveAs(part.PrimaryMastercamDrawingFilePath));
                }
            }
            return (batch, definition);
        }
    }
}
