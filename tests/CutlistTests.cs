/*
 * Checks CutlistManager.ParseCutlist on the generic, Cabinet Vision and Mastercam cutlist layouts.
 * Parse writes the lines to job.txt in a fresh folder and parses them while any message is
 * answered OK. The tests then read PartsList and MaterialList from the shared CutlistManager
 * instance. The Mastercam test writes its cutlist through DataTableManager and
 * CreateMastercamCutlist, so it checks that writing and reading agree.
 */
using System.IO;
using System.Linq;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace FENROVAN.Tests
{
    public class CutlistTests
    {
        /// <summary>
        /// Fails the test unless parsing succeeds, and returns the definition so callers can
        /// inspect its settings.
        /// </summary>
        private static Definition Parse(Globals.CabinetProduct product, string folder, params string[] lines)
        {
            var definition = new Definition { Product = product };
            definition.MySettings.Cutlist = Path.Combine(folder, "job.txt");
            File.WriteAllLines(definition.MySettings.Cutlist, lines);
            // The user closes any message the reading shows.
            using (Host.Answer(Host.Click("OK")))
            {
                Assert.True(CutlistManager.Instance.ParseCutlist(definition));
            }
            return definition;
        }

        [Fact]
        public void A_generic_cutlist_pairs_front_and_back_files_and_lists_each_material_once()
        {
            var folder = Host.NewFolder();
            // Only the back-face files exist. door1f's partner is present as DOOR1B.dxf in another
            // case, and panelb.dxf is both a cutlist line and a file.
            File.WriteAllText(Path.Combine(folder, "DOOR1B.dxf"), string.Empty);
            File.WriteAllText(Path.Combine(folder, "panelb.dxf"), string.Empty);
            Parse(Globals.CabinetProduct.Kcdw, folder,
                "^Job:Kitchen",
                "door1f.dxf,Door,300,600,18,Oak,1,2,1,0,F",
                "shelf.dxf,Shelf,250,500,18,Birch,,1,0,1,F",
                "side.dxf,Side,250,700,18,Oak,2,1,0,0,B",
                "panelb.dxf,Panel,250,700,18,Oak,2,1,0,0,B",
                "");

            var parts = CutlistManager.Instance.PartsList;
            // Materials appear once each, in first-appearance order, although Oak is named by
            // three lines.
            Assert.Equal(new[] { "Oak", "Birch" }, CutlistManager.Instance.MaterialList.ToArray());
            Assert.Equal(Path.Combine(folder, "door1f.dxf"), parts[0].PrimaryDxf);
            Assert.Equal("door1f.mcam", parts[0].PrimaryMastercamDrawingName);
            // door1f becomes a Both part because its back file DOOR1B.dxf was found.
            Assert.Equal(FaceType.Both, parts[0].FaceType);
            Assert.True(parts[0].HasSecondaryOps);
            Assert.True(parts[0].AllowRotate);
            Assert.Equal(FaceType.Front, parts[1].FaceType);
            Assert.True(parts[1].Mirror);
            Assert.Equal(FaceType.Back, parts[2].FaceType);
            // side.dxf is marked B and has no file pairing, so both its face and its sort face are
            // Back.
            Assert.Equal(FaceType.Back, parts[2].SortFaceType);
            // A back file whose front partner is missing is nested on its own.
            Assert.Equal(FaceType.Back, parts[3].FaceType);
            // panelb stays in the nest list, and its back-face path is its own file.
            Assert.False(parts[3].DoNotAddToNestList);
            Assert.Equal(Path.Combine(folder, "panelb.dxf"), parts[3].BackFaceDxfFilePath);
        }

        [Fact]
        public void A_cabinet_vision_cutlist_skips_header_lines_and_pairs_by_lower_case_f_and_b()
        {
            var folder = Host.NewFolder();
            // p1b.dxf exists, so p1f.dxf pairs with it by the lower-case f and b.
            File.WriteAllText(Path.Combine(folder, "p1b.dxf"), string.Empty);
            // A blank line ends the list with the invalid-cutlist message.
            Parse(Globals.CabinetProduct.CabinetVision, folder,
                "^Job:Kitchen",
                "p1f.dxf,Door,300,600,18,Oak,1,2,1,F,0",
                "p2.dxf,Back panel,300,600,18,Oak,1,1,0,B,1",
                "");

            var parts = CutlistManager.Instance.PartsList;
            // The header line is skipped, so only the two data lines become parts.
            Assert.Equal(2, parts.Count);
            Assert.Equal(FaceType.Both, parts[0].FaceType);
            Assert.Equal(Path.Combine(folder, "p1b.dxf"), parts[0].BackFaceDxfFilePath);
            Assert.Equal("p1b.mcam", parts[0].BackFaceMastercamFileName);
            Assert.Equal(FaceType.Back, parts[1].FaceType);
            // p2.dxf is marked B, and no front exists for it, so it remains a Back part.
            Assert.True(parts[1].HasSecondaryOps);
        }

        [Fact]
        public void A_mastercam_job_saved_as_a_cutlist_opens_again_with_its_material_and_drawings()
        {
            var folder = Host.NewFolder();
            var definition = new Definition { Product = Globals.CabinetProduct.Mastercam };
            // Reset clears the shared manager's lists before the tables are built.
            CutlistManager.Instance.Reset();
            var data = DataTableManager.Instance.DataSource(definition);
            DataTableManager.Instance.AddNewMaterialToMaterialTable(data, definition);
            // The material's name is read back from the row that AddNewMaterialToMaterialTable
            // added, not assumed.
            var material = data.Tables["MaterialTable"].Rows[0]["Material"].ToString();
            var door = Dxf.Write(folder, "door", Dxf.Rectangle("OUTLINE", 30, 20));
            DataTableManager.Instance.AddPartsToPartsTables(data, material, new[] { door }, "1");
            var file = Path.Combine(folder, "job.txt");
            using (var grid = new UltraGrid { DataSource = data })
            {
                Assert.True(CutlistManager.Instance.CreateMastercamCutlist(grid, file));
            }

            // Appending an empty line gives the written cutlist the blank final line that the
            // other cutlists end with.
            Parse(Globals.CabinetProduct.Mastercam, folder, File.ReadAllLines(file).Append(string.Empty).ToArray());
            var part = CutlistManager.Instance.PartsList.Single();
            Assert.Equal(door, part.PrimaryDxf);
            Assert.Equal(material, part.Material);
            Assert.True(part.AllowRotate);
            // Only the one material from the table is listed.
            Assert.Equal(new[] { material }, CutlistManager.Instance.MaterialList.ToArray());
        }
    }
}
