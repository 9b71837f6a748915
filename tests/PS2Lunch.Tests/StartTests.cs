/*
 * Starts the form on a folder with two game profiles and a background picture, then checks the
 * first start: the titles listed, the category tree built from the profiles' Tree values, the last
 * started game selected, and the list's picture rescaled when the window widens.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    public class StartTests
    {
        [Fact]
        public void ListsEveryProfileWithItsTreeAndSelectsTheLastStarted()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // Only GameA has a Tree value, and GameB's LastStart is the later one, which is
                // why Beta is expected to be selected.
                dir.Profile("GameA", "Title", "Alpha", "Serial", "SLUS-11111", "LastStart", "2026/01/01 10:00:00", "Tree", "\\\\\\Action");
                dir.Profile("GameB", "Title", "Beta", "Serial", "SLES-22222", "LastStart", "2026/03/01 10:00:00");
                using (System.Drawing.Bitmap background = new System.Drawing.Bitmap(200, 100)) background.Save(dir.Combine("bg.png"));
                File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\nBackgroundImage=" + dir.Combine("bg.png") + "\n");
                using (Form1 form = new Form1(new string[0]))
                {
                    ListView view = Priv.Get<ListView>(form, "View1");
                    // The list's background picture is scaled again to a new width.
                    form.Show();
                    // The width changes after Show so the resize happens on a visible form, and
                    // DoEvents lets the queued messages run before the widths are compared.
                    form.Width += 100;
                    Application.DoEvents();
                    Assert.Equal(view.Width, view.BackgroundImage.Width);
                    Assert.Equal(new[] { "Alpha", "Beta" }, view.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
                    Assert.Equal("Beta", view.SelectedItems.Cast<ListViewItem>().Single().Text);
                    TreeView tree = Priv.Get<TreeView>(form, "TView1");
                    // The root at index 0 is left out; Action, from GameA's Tree, must be the only
                    // other root.
                    Assert.Equal("Action", tree.Nodes.Cast<TreeNode>().Single(n => n.Index > 0).Text);
                }
            }
        }
    }
}
