/*
 * Drives the main form against a folder of game profiles and checks what it shows and writes back.
 * The tests cover the category tree's create, rename, fill, filter and delete steps and the Tree
 * values they leave in each profile's setting.ini. They also cover column and menu sorting, the
 * view and tree toggles, the search bar, pictures from an ImageCatalogue folder, and the settings
 * and profile index saved on exit and read by the next start. Private handlers and fields are
 * reached through Priv and called directly instead of through clicks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    public class ViewTests
    {
        /// <summary>
        /// Returns the item texts in the list's current display order, so sort results can be
        /// compared directly.
        /// </summary>
        static string[] Titles(ListView view)
        {
            return view.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Only Alpha has a LastStart and only Beta has a Tree. The caller owns the returned folder
        /// and must dispose it.
        /// </summary>
        static ScratchFolder ThreeGames()
        {
            ScratchFolder dir = new ScratchFolder();
            dir.Profile("GameA", "Title", "Alpha", "Serial", "SLUS-11111", "Genre", "RPG", "LastStart", "2026/01/01 10:00:00");
            dir.Profile("GameB", "Title", "Beta", "Serial", "SLES-22222", "Genre", "Action", "Tree", "\\\\\\Old");
            dir.Profile("GameC", "Title", "Gamma", "Serial", "SLPS-33333", "Genre", "Puzzle");
            return dir;
        }

        [Fact]
        public void CategoryTreeMakesRenamesFillsFiltersAndDeletesNodes()
        {
            using (ScratchFolder dir = ThreeGames())
            {
                // The saved categories come first, so Beta's first category is there before the rest.
                File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\nTree=\\\\\\Old\n");
                // In a Tree value each path starts with three backslashes and a single backslash
                // joins levels, so Beta is in Old, in Mine under Old, and in Olden.
                dir.Profile("GameB", "Title", "Beta", "Serial", "SLES-22222", "Genre", "Action", "Tree", "\\\\\\Old\\\\\\Old\\Mine\\\\\\Olden");
                using (Form1 form = new Form1(new string[0]))
                {
                    ListView view = Priv.Get<ListView>(form, "View1");
                    TreeView tree = Priv.Get<TreeView>(form, "TView1");
                    TreeNode old = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Old");
                    Assert.Equal("Mine", old.Nodes.Cast<TreeNode>().Single().Text);
                    // The tree panel is shown before nodes are made. The toggle is clicked only
                    // when the panel is collapsed, since clicking it again would hide it.
                    if (Priv.Get<SplitContainer>(form, "splitContainer1").Panel1Collapsed)
                    {
                        Priv.Call(form, "btChangeTree_Click", null, EventArgs.Empty);
                    }
                    Application.DoEvents();
                    // createNode appends a root named New Node, which the rename below turns into
                    // a second Mine, this one at the root.
                    Priv.Call(form, "createNode", null, EventArgs.Empty);
                    TreeNode node = tree.Nodes.Cast<TreeNode>().Last();
                    Assert.Equal("New Node", node.Text);
                    Priv.Call(form, "TView1_AfterLabelEdit", tree, new NodeLabelEditEventArgs(node, "Mine"));
                    // Calling the handler directly does not change the node's Text, so the test
                    // applies the new label itself.
                    node.Text = "Mine";

                    // Selecting another node first makes sure the selection really changes to the
                    // new node. The list is then empty because no game is in the root Mine yet.
                    tree.SelectedNode = tree.Nodes[0];
                    tree.SelectedNode = node;
                    Assert.Empty(Titles(view));
                    // nowSelectedNode is the node the fill and delete handlers act on.
                    Priv.Set(form, "nowSelectedNode", node);
                    Priv.Call(form, "addAllUncategorizedGames", null, EventArgs.Empty);
                    Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, Titles(view).OrderBy(t => t));
                    Assert.Equal("\\\\\\Mine", new cIni(dir.Combine("Setting", "GameA", "setting.ini")).GetIniString("Setting", "Tree"));
                    // All three games end up in the root Mine. GameA's empty Tree becomes the
                    // single path, and for GameB the path is appended after its existing paths,
                    // which stay as they were.
                    Assert.Equal("\\\\\\Old\\\\\\Old\\Mine\\\\\\Olden\\\\\\Mine", new cIni(dir.Combine("Setting", "GameB", "setting.ini")).GetIniString("Setting", "Tree"));

                    tree.SelectedNode = old;
                    // Only Beta has an Old path, so selecting Old lists Beta alone.
                    Assert.Equal(new[] { "Beta" }, Titles(view));
                    // Mono draws the selected node without the focus in its ForeColor: the list's colours.
                    Assert.False(tree.HideSelection);
                    Assert.Equal(view.ForeColor, tree.SelectedNode.ForeColor);

                    Priv.Set(form, "nowSelectedNode", node);
                    Priv.Call(form, "deleteNode", null, EventArgs.Empty);
                    Assert.DoesNotContain(node, tree.Nodes.Cast<TreeNode>());
                    // Deleting the root Mine removes that path from every profile, so GameA, whose
                    // only path it was, is left with an empty Tree.
                    Assert.Equal("", new cIni(dir.Combine("Setting", "GameA", "setting.ini")).GetIniString("Setting", "Tree"));

                    // Renaming Old leaves Olden as it is; deleting the root Mine kept Old's Mine.
                    Priv.Set(form, "EditNode", old);
                    Priv.Call(form, "TView1_AfterLabelEdit", tree, new NodeLabelEditEventArgs(old, "Aged"));
                    // The expected value also shows that the root Mine added to GameB by the fill
                    // is gone after the delete.
                    Assert.Equal("\\\\\\Aged\\\\\\Aged\\Mine\\\\\\Olden", new cIni(dir.Combine("Setting", "GameB", "setting.ini")).GetIniString("Setting", "Tree"));
                }
            }
        }

        [Fact]
        public void ViewsAndSortingFollowTheColumnAndMenu()
        {
            using (ScratchFolder dir = ThreeGames())
            using (Form1 form = new Form1(new string[0]))
            {
                ListView view = Priv.Get<ListView>(form, "View1");
                // Calling the sort on the same column twice reverses it. The first call gives the
                // serials in ascending order, the same order the serial menu item produces below.
                Priv.Call(form, "View1_Sort", 5);
                Assert.Equal(new[] { "Beta", "Gamma", "Alpha" }, Titles(view));
                Priv.Call(form, "View1_Sort", 5);
                Assert.Equal(new[] { "Alpha", "Gamma", "Beta" }, Titles(view));
                Priv.Call(form, "SortBySerialToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Beta", "Gamma", "Alpha" }, Titles(view));

                View before = view.View;
                Priv.Call(form, "btChangeForm_Click", null, EventArgs.Empty);
                // Each toggle is checked only against the state it started from, so the test does
                // not depend on the view or panel state at startup.
                Assert.NotEqual(before, view.View);
                SplitContainer split = Priv.Get<SplitContainer>(form, "splitContainer1");
                bool collapsed = split.Panel1Collapsed;
                Priv.Call(form, "btChangeTree_Click", null, EventArgs.Empty);
                Assert.NotEqual(collapsed, split.Panel1Collapsed);
            }
        }

        [Fact]
        public void SearchBarSelectsAsYouTypeAndSteps()
        {
            using (ScratchFolder dir = ThreeGames())
            using (Form1 form = new Form1(new string[0]))
            {
                ListView view = Priv.Get<ListView>(form, "View1");
                TextBox box = Priv.Get<TextBox>(form, "searchTextBox");
                Label count = Priv.Get<Label>(form, "labelSeachresult");
                // Sorting by column 0 is repeated when needed, so the list ends up ascending by
                // title: Alpha, Beta, Gamma.
                Priv.Call(form, "View1_Sort", 0);
                if (view.Sorting != SortOrder.Ascending) Priv.Call(form, "View1_Sort", 0);
                Priv.Get<Panel>(form, "searchPanel").Visible = true;
                form.Show();
                box.Focus();
                box.Text = "a";
                // The label shows the current match over the number of matches. Every title
                // contains an a, hence 3.
                Assert.Equal("1 / 3", count.Text);
                box.Text = "ga";
                // Only Gamma matches ga, which shows that matching ignores case, since Gamma's G
                // is upper case.
                Assert.Equal("Gamma", view.SelectedItems.Cast<ListViewItem>().Single().Text);
                Assert.Equal("1 / 1", count.Text);
                // The selection's own refresh leaves the typing where it is.
                Priv.Call(form, "timer3_Tick", null, EventArgs.Empty);
                Assert.True(box.Focused);
                box.Text = "a";
                // With a, all three match again. Next lands on Alpha and Last then goes back to
                // Gamma, so stepping moves past the ends of the match list.
                Priv.Call(form, "btSearchNext_Click", null, EventArgs.Empty);
                Assert.Equal("Alpha", view.SelectedItems.Cast<ListViewItem>().Single().Text);
                Priv.Call(form, "btSearchLast_Click", null, EventArgs.Empty);
                Assert.Equal("Gamma", view.SelectedItems.Cast<ListViewItem>().Single().Text);
                box.Text = "zzz";
                // No match gives zero for both numbers rather than a stale position.
                Assert.Equal("0 / 0", count.Text);
            }
        }

        [Fact]
        public void ImageCatalogueGivesTheIconAndThePictureStrip()
        {
            using (ScratchFolder dir = ThreeGames())
            {
                Directory.CreateDirectory(dir.Combine("ImageCatalogue"));
                // The picture names start with Alpha's serial, so only Alpha has pictures in the
                // catalogue.
                foreach (string name in new[] { "SLUS-11111_01.png", "SLUS-11111_02.png" })
                {
                    using (Bitmap b = new Bitmap(160, 120)) b.Save(dir.Combine("ImageCatalogue", name), ImageFormat.Png);
                }
                using (Form1 form = new Form1(new string[0]))
                {
                    ListView view = Priv.Get<ListView>(form, "View1");
                    // The timer is ticked several times before the icons are checked, giving the
                    // picture loading enough ticks to reach every item.
                    for (int i = 0; i < 5; i++) Priv.Call(form, "timer1_Tick", null, EventArgs.Empty);
                    ListViewItem alpha = view.Items.Cast<ListViewItem>().Single(it => it.Text == "Alpha");
                    Assert.NotEqual(0, alpha.ImageIndex);
                    // Beta has no catalogue picture, so it keeps image index 0.
                    Assert.Equal(0, view.Items.Cast<ListViewItem>().Single(it => it.Text == "Beta").ImageIndex);

                    alpha.Selected = true;
                    alpha.Focused = true;
                    // The strip is filled for the selected and focused item, so both flags are set
                    // before the tick.
                    Priv.Call(form, "timer3_Tick", null, EventArgs.Empty);
                    PictureBox[] strip = Priv.Get<PictureBox[]>(form, "pbImages");
                    // One visible box with a picture is expected for each of Alpha's two files.
                    Assert.Equal(2, strip.Count(p => p.Visible && p.Image != null));
                }
            }
        }

        [Fact]
        public void ExitSavesTheWindowAndTheIndexThatTheNextStartReads()
        {
            using (ScratchFolder dir = ThreeGames())
            {
                using (Form1 form = new Form1(new string[0]))
                {
                    form.Show();
                    // The exit asks for confirmation in a MessageBoxForm, and the answer OK is
                    // queued so the click goes through without blocking.
                    using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                    {
                        Priv.Call(form, "btExit_Click", null, EventArgs.Empty);
                    }
                    Assert.True(form.IsDisposed || !form.Visible);
                }
                Assert.NotEqual("", new cIni(dir.Combine("setting.ini")).GetIniString("Setting", "ClientSizeWidth"));
                string[] index = File.ReadAllLines(dir.Combine("Setting", "ProfilesFast.txt"));
                Assert.Equal(3, index.Length);
                // The index has one line per profile: the title, a tab, then text containing the
                // profile's folder path.
                Assert.Contains("Setting\\GameB", index.Single(l => l.StartsWith("Beta\t")));

                Directory.Delete(dir.Combine("Setting", "GameC"), true);
                dir.Profile("GameD", "Title", "Delta");
                using (Form1 form = new Form1(new string[0]))
                {
                    // The second start drops the deleted GameC and picks up the new GameD, so the
                    // saved index is not used as the whole list.
                    Assert.Equal(new[] { "Alpha", "Beta", "Delta" }, Titles(Priv.Get<ListView>(form, "View1")).OrderBy(t => t));
                }
            }
        }
    }
}
