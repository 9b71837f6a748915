/*
 * Drives the main window through its private click handlers, using Priv to reach controls and
 * methods and Answers to fill in each dialog a handler opens. It then checks the profile list and
 * the setting.ini under Setting/<folder>. A new profile takes its folder name from its title, an
 * edited profile keeps its folder, and a deleted profile loses its folder. The catalogue test goes
 * from the profile dialog to the search dialog and back, in the order the Answers steps list them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void NewProfileIsSavedInItsOwnFolderAndListed()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // Last session ended in a category; this one makes the profile under All Games.
                File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\nTreeView=1\nSelectedTree=Racing\n");
                // Racer is filed under Racing, the category that setting.ini names. Nodes[0] is
                // selected below before the new profile is made, and the new profile's empty Tree
                // value shows that it took that node.
                dir.Profile("Racer", "Title", "Racer", "Tree", "\\\\\\Racing");
                using (Form1 form = new Form1(new string[0]))
                {
                    TreeView tree = Priv.Get<TreeView>(form, "TView1");
                    form.Show();
                    tree.SelectedNode = tree.Nodes[0];
                    // The Form3 step plays the user: it sets the title and serial and presses OK,
                    // and the new profile's folder is then named after the title, Gamma.
                    using (new Answers().Then("Form3", f => { ((Form3)f).Title = "Gamma"; ((Form3)f).Serial = "SLPS-33333"; Priv.Call(f, "btOK_Click", null, null); }))
                    {
                        Priv.Call(form, "btNewProfile_Click", null, null);
                    }
                    ListView view = Priv.Get<ListView>(form, "View1");
                    // The new profile ends up as the only selected item in the list.
                    Assert.Equal("Gamma", view.SelectedItems.Cast<ListViewItem>().Single().Text);
                    string ini = dir.Combine("Setting", "Gamma", "setting.ini");
                    Assert.Equal("Gamma", new cIni(ini).GetIniString("Setting", "Title"));
                    Assert.Equal("SLPS-33333", new cIni(ini).GetIniString("Setting", "Serial"));
                    Assert.Equal("", new cIni(ini).GetIniString("Setting", "Tree"));
                }
            }
        }

        [Fact]
        public void CatalogueSearchFillsTheNewProfile()
        {
            using (ScratchFolder dir = new ScratchFolder())
            using (Form1 form = new Form1(new string[0]))
            {
                // The catalogue is written after Form1 is built, so it is read when the search
                // runs. After the UTF-8 line, each line holds a serial, title, genre and date
                // separated by tabs; only the first title contains "saga", in a different case.
                File.WriteAllText(dir.Combine("catalogue.txt"), "UTF-8\nSLUS-12345\tAlpha〜Saga\tRPG\t2003/01/01\nSLES-50001\tBeta Quest\tAction\t2004/02/02\n");
                using (new Answers()
                    .Then("Form3", f => Priv.Call(f, "btSearch_Click", null, EventArgs.Empty))
                    .Then("Form4", f =>
                    {
                        Priv.Get<TextBox>(f, "tSearch").Text = "saga";
                        Priv.Call(f, "btSearch_Click", null, EventArgs.Empty);
                        DataGridView grid = Priv.Get<DataGridView>(f, "Grid2");
                        // The search ignores case: "saga" finds "Alpha〜Saga" and nothing else.
                        Assert.Equal(1, grid.RowCount);
                        grid.Rows[0].Selected = true;
                        Priv.Get<ComboBox>(f, "comboBox1").SelectedIndex = 1;
                        // A Japanese UI swaps the wave dash for the full-width tilde that Shift_JIS holds.
                        System.Globalization.CultureInfo ui = System.Threading.Thread.CurrentThread.CurrentUICulture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ja-JP");
                        // CurrentUICulture is restored in finally, so the rest of the run keeps
                        // its own culture even if the handler throws.
                        try { Priv.Call(f, "btSettei_Click", null, EventArgs.Empty); }
                        finally { System.Threading.Thread.CurrentThread.CurrentUICulture = ui; }
                    })
                    .Then("Form3", f => Priv.Call(f, "btOK_Click", null, EventArgs.Empty)))
                {
                    Priv.Call(form, "btNewProfile_Click", null, null);
                }
                // The folder name is not asserted, so the test takes the single folder under
                // Setting as the new profile's.
                string ini = Path.Combine(Directory.GetDirectories(dir.Combine("Setting")).Single(), "setting.ini");
                // The title holds the full-width tilde instead of the catalogue's wave dash, while
                // the serial and genre come through unchanged.
                Assert.Equal("Alpha～Saga", new cIni(ini).GetIniString("Setting", "Title"));
                Assert.Equal("SLUS-12345", new cIni(ini).GetIniString("Setting", "Serial"));
                Assert.Equal("RPG", new cIni(ini).GetIniString("Setting", "Genre"));
            }
        }

        [Fact]
        public void EditedProfileKeepsItsFolderAndDeletedOnesGo()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // Only GameA has a LastStart. The test selects no item, yet GameA is the profile
                // that gets edited and then deleted.
                dir.Profile("GameA", "Title", "Alpha", "LastStart", "2026/01/01 10:00:00");
                dir.Profile("GameB", "Title", "Beta");
                using (Form1 form = new Form1(new string[0]))
                {
                    ListView view = Priv.Get<ListView>(form, "View1");
                    using (new Answers().Then("Form3", f => { ((Form3)f).Title = "Alpha Two"; Priv.Call(f, "btOK_Click", null, null); }))
                    {
                        Priv.Call(form, "btChangeProfile_Click", null, null);
                    }
                    // The new title is saved in the old GameA folder, not in a folder named after
                    // the new title.
                    Assert.Equal("Alpha Two", new cIni(dir.Combine("Setting", "GameA", "setting.ini")).GetIniString("Setting", "Title"));
                    Assert.Contains("Alpha Two", view.Items.Cast<ListViewItem>().Select(i => i.Text));

                    using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                    {
                        // Pressing OK on the confirmation removes both the profile's list item and
                        // its folder.
                        Priv.Call(form, "btDeleteProfile_Click", null, null);
                    }
                    Assert.Equal(new[] { "Beta" }, view.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.False(Directory.Exists(dir.Combine("Setting", "GameA")));
                }
            }
        }
    }
}
