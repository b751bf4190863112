using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENROVAN.Code;
using FENROVAN.Code.Managers;
using FENROVAN.UI;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace FENROVAN.Tests
{
    /// <summary>
    /// The main screen's cutlist grid: a user's cell edit reaches the DataSet that processing reads, unless the
    /// screen's BeforeCellUpdate rules refuse it.
    /// </summary>
    public class GridTests
    {
        [Fact]
        public void The_main_screen_refuses_a_bad_cell_value_and_keeps_a_good_one()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
            var definition = new Definition();
            definition.MySettings.Cutlist = Path.Combine(Host.NewFolder(), "job.txt");
            File.WriteAllText(definition.MySettings.Cutlist, "shelf.dxf,Shelf,250,500,18,Oak,1,2,0,0,F\n");

            using (var view = new MainView("KCDw", definition))
            {
                // As the screen's Open cutlist does once the file is chosen.
                view.Show();
                Assert.True(CutlistManager.Instance.ParseCutlist(definition));
                var grid = Host.All(view).OfType<UltraGrid>().Single();
                grid.DataSource = DataTableManager.Instance.DataSource(definition);
                var data = (DataSet)grid.DataSource;
                Application.DoEvents();

                var materials = Host.All(grid).OfType<DataGridView>().Single(g => g.Columns.Contains("Quantity"));
                var parts = Host.All(grid).OfType<DataGridView>().Single(g => g.Columns.Contains("Qty"));
                Assert.False(Edit(materials, "Width", "wide"));
                Assert.True(Edit(materials, "Width", "60"));
                Assert.False(Edit(parts, "Qty", "0"));
                Assert.True(Edit(parts, "Qty", "3"));

                Assert.Equal("60", data.Tables["MaterialTable"].Rows[0]["Width"].ToString());
                Assert.Equal("3", data.Tables["PartsList"].Rows[0]["Qty"].ToString());
            }
        }

        [Fact]
        public void The_mastercam_screen_clears_the_cutlist_and_adds_a_material_again()
        {
            _ = Host.SharedFolder;
            ATFService.Instance.AutomatedTestingEnabled = true;
            using (var view = new MastercamView(new Definition { Product = Globals.CabinetProduct.Mastercam }))
            {
                view.Show();
                var grid = Host.All(view).OfType<UltraGrid>().Single();
                Host.Tool(view, "btnAddMaterial").PerformClick();
                // The user moves to the material's last cell, which scrolls the band to the right.
                var materials = Host.All(grid).OfType<DataGridView>().Single(g => g.Columns.Contains("Files"));
                materials.CurrentCell = materials.Rows[0].Cells["Files"];
                Application.DoEvents();

                // Clear cutlist asks whether to clear the grid; the user answers Yes.
                using (Host.Answer(Host.Click("Yes")))
                {
                    Host.Tool(view, "btnClearCutlist").PerformClick();
                }
                Application.DoEvents();
                Assert.Equal(0, grid.Rows.Count);

                Host.Tool(view, "btnAddMaterial").PerformClick();
                Application.DoEvents();
                Assert.True(view.Visible);
                Assert.Equal(1, grid.Rows.Count);
            }
        }

        /// <summary>Types the value into the column's first cell as a user does; true when the grid kept it.</summary>
        private static bool Edit(DataGridView band, string column, string value)
        {
            band.CurrentCell = band.Rows[0].Cells[column];
            band.BeginEdit(true);
            band.EditingControl.Text = value;
            band.EndEdit();
            Application.DoEvents();
            return band.CurrentCell.Value.ToString() == value;
        }
    }
}
