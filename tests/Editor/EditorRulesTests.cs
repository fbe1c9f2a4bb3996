/*
 * Tests the small rules the editor builds on: the recent-file list, back and forward history, menu
 * separator hiding, tree node ordering and model-view search. The first three are tested on their
 * own objects. The sorter and search tests load a sample model from EditorFixture, and the search
 * test also opens a full editor window.
 */
using System.Linq;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using PersistenceModelEditor;
using PersistenceModelEditor.Controls;
using Xunit;
using static Tests.Editor.EditorFixture;

namespace Tests.Editor
{
    /// <summary>
    /// The rules the editor's jobs rest on: the recent list, the navigation history, the menu
    /// separators, the node order and the search.
    /// </summary>
    public class EditorRulesTests
    {
        [Fact]
        public void RecentListMovesAReopenedFileToTheFrontAndKeepsItsCapacity()
        {
            // The capacity is 2, so a third distinct name pushes out the oldest entry.
            var recent = new RecentFilesManager(2);
            int modified = 0;
            recent.Modified += delegate { modified++; };
            recent.Add("a");
            recent.Add("b");
            // "A" matches "a" regardless of case, so it replaces that entry, moves to the front
            // and keeps its new casing.
            recent.Add("A");
            Assert.Equal(new[] { "A", "b" }, recent.GetFileNames());
            // "c" goes to the front and "b", now the oldest, is dropped so the list stays at two.
            recent.Add("c");
            Assert.Equal(new[] { "c", "A" }, recent.GetFileNames());

            // A blank name, removing a name that is not there and Clear round off the calls; the
            // test pins the total number of Modified events over all seven calls at four.
            recent.Add("  ");
            recent.Remove("missing");
            recent.Clear();
            Assert.Equal(4, modified);
            Assert.Equal(0, recent.Count);
        }

        [Fact]
        public void NavigationSkipsARepeatAndMovesBothWays()
        {
            var navigation = new NavigationManager<string>();
            Assert.False(navigation.CanNavigateBackward || navigation.CanNavigateForward);
            string first = "a";
            navigation.Add(first);
            // Adding the item that is already current is skipped, so three adds leave two entries
            // and index 1.
            navigation.Add(first);
            navigation.Add("b");
            Assert.Equal(1, navigation.SelectedIndex);
            Assert.Equal("a", navigation.NavigateBackward());
            Assert.False(navigation.CanNavigateBackward);
            Assert.Equal("b", navigation.NavigateForward());
            Assert.False(navigation.CanNavigateForward);
        }

        [Fact]
        public void HideDummySeparatorsKeepsOnlySeparatorsBetweenAvailableItems()
        {
            var menu = new ContextMenuStrip();
            ToolStripItem a = new ToolStripMenuItem("A"), b = new ToolStripMenuItem("B"), c = new ToolStripMenuItem("C");
            // The strip has a leading separator, a doubled one, one beside B and a trailing one.
            menu.Items.AddRange(new ToolStripItem[] { new ToolStripSeparator(), a, new ToolStripSeparator(), new ToolStripSeparator(), b, new ToolStripSeparator(), c, new ToolStripSeparator() });
            b.Available = false;
            // With B unavailable, only one separator survives, the one between A and C; a
            // separator's text is empty.
            Dialogs.HideDummySeparators(menu.Items);
            Assert.Equal(new[] { "A", "", "C" }, menu.Items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => i.Text).ToArray());

            // With nothing available, nothing is changed.
            a.Available = c.Available = false;
            // When no ordinary item is available, the leading separator made available here is
            // left as it is.
            menu.Items[0].Available = true;
            Dialogs.HideDummySeparators(menu.Items);
            Assert.True(menu.Items[0].Available);
            menu.Dispose();
        }

        [Fact]
        public void NodeSorterPutsFieldsBeforePropertiesAndUntaggedNodesFirst()
        {
            string file;
            var ids = NewSampleModel(out file);
            Model model = Model.OpenModel(file);
            // The node texts go against the expected order, so the comparison must come from the
            // tagged element's kind, not from the text.
            var field = new TreeNode("Z") { Tag = model.FindElement(ids["Name"]) };
            var property = new TreeNode("A") { Tag = model.FindElement(ids["Active"]) };
            var folder = new TreeNode("References");
            var type = new TreeNode("B") { Tag = model.FindElement(ids["Customer"]) };
            var sorter = new ModelViewNodeSorter();
            Assert.True(sorter.Compare(field, property) < 0);
            Assert.True(sorter.Compare(property, field) > 0);
            // An untagged node such as the References folder sorts before any tagged node, and a
            // type sorts after a property.
            Assert.True(sorter.Compare(folder, type) < 0);
            Assert.True(sorter.Compare(type, property) > 0);
        }

        [Fact]
        public void SearchIgnoresCaseAndSpacesAndABlankSearchClearsTheHits()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                var view = form.modelViewControl1;
                // Leading and trailing spaces are trimmed and case is ignored; the two searches
                // find one node each.
                Assert.Equal(2, view.SearchNodes("  premiumCUSTOMER ") + view.SearchNodes("name"));
                Assert.Equal(System.Drawing.SystemColors.HotTrack, Tree(form).GetAllNodes().Single(n => n.Text == "Name").ForeColor);
                // A blank search finds nothing and returns every node to the tree's own fore
                // colour.
                Assert.Equal(0, view.SearchNodes(" "));
                Assert.All(Tree(form).GetAllNodes(), node => Assert.Equal(Tree(form).ForeColor, node.ForeColor));
            }
            finally { form.Dispose(); }
        }
    }
}
