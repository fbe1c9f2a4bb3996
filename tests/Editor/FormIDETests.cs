/*
 * Tests the main window end to end, through formIDE and its model view. The state these tests
 * share is static: formIDE.Model, IDE.RecentModels and IDE.Args. A test that changes one of them
 * resets it, and every window is disposed in a finally block so the next test starts clean.
 * Controls the designer keeps private are reached through EditorFixture.Field or by reflection.
 * Sample models come from NewSampleModel, which returns element ids by name so that tests can
 * select elements directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PersistenceModelEditor;
using PersistenceModelEditor.Controls;
using Tests.Modeling;
using Xunit;
using static Tests.Editor.EditorFixture;

namespace Tests.Editor
{
    /// <summary>
    /// One test a job of the main window, through formIDE and the model view as the program
    /// joins them. File dialogs and message boxes are left out (they are modal).
    /// </summary>
    public class FormIDETests
    {
        [Fact]
        public void StartRestoresBoundsAndRecentListAndOpensTheModelNamedOnTheCommandLine()
        {
            string file = NewModelFile();
            // The first window sets its bounds and a recent list; closing it is what saves both.
            var first = ShowEditor();
            first.Bounds = new Rectangle(40, 30, 700, 500);
            IDE.RecentModels.Clear();
            IDE.RecentModels.Add("other.kvtmodel");
            IDE.RecentModels.Add(file);
            first.Close();

            // The in-memory list is cleared before the second start, so the list shown afterwards
            // must be read back from the saved settings.
            IDE.RecentModels.Clear();
            // The command line names the model, so the second window opens it at start.
            IDE.Args = new[] { file };
            var second = ShowEditor();
            try
            {
                Assert.Equal(new Rectangle(40, 30, 700, 500), second.Bounds);
                Assert.Equal(new[] { file, "other.kvtmodel" }, IDE.RecentModels.GetFileNames());
                // The Recent menu gets one item for each remembered file.
                Assert.Equal(2, second.tsmiRecent.DropDownItems.Count);
                Assert.Equal(file, formIDE.Model.FileName);
                // The title is the model's file name followed by the application name.
                Assert.Equal("m.kvtmodel - Persistence Model Editor", second.Text);
            }
            finally
            {
                // Args is static and would make every later window open this file, so it is reset
                // here.
                IDE.Args = null;
                second.Dispose();
            }
        }

        [Fact]
        public void NewMakesTheModelFileAndEnablesTheModelCommands()
        {
            string file = Path.Combine(Samples.NewFolder(), "new.kvtmodel");
            var form = ShowEditor();
            try
            {
                // With no model open, Save is disabled.
                Assert.False(form.tsmiSave.Enabled);
                // NewModel creates the file on disk right away, not on the first save.
                form.NewModel(file);
                Assert.True(File.Exists(file));
                Assert.Equal("new.kvtmodel - Persistence Model Editor", form.Text);
                Assert.True(form.tsmiSave.Enabled && form.tsmiAddAssembly.Enabled);
                Assert.Equal("Persistence Model", Tree(form).Nodes[0].Text);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void RecentMenuOpensTheModel()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor();
            try
            {
                // The file just added is at the front, so the first Recent item opens it.
                IDE.RecentModels.Add(file);
                form.tsmiRecent.DropDownItems[0].PerformClick();
                Assert.Equal(file, formIDE.Model.FileName);
                Assert.Contains("PremiumCustomer", NodeTexts(form));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SaveAndSaveAsWriteTheFileAndDropTheMark()
        {
            string file = NewModelFile();
            var form = ShowEditor(file);
            try
            {
                formIDE.Model.AddNewAssembly(Path.Combine(formIDE.Model.Path, "SampleLibrary.dll"));
                // An unsaved change adds * after the file name in the title.
                Assert.Equal("m.kvtmodel* - Persistence Model Editor", form.Text);
                form.tsmiSave.PerformClick();
                Assert.Equal("m.kvtmodel - Persistence Model Editor", form.Text);
                Assert.Contains("SampleLibrary.dll", File.ReadAllText(file));

                string copy = Path.Combine(Path.GetDirectoryName(file), "copy.kvtmodel");
                // Another change, then SaveAs writes it to the copy, moves the copy to the front
                // of the recent list and retitles the window.
                formIDE.Model.AddNewNamespace(formIDE.Model.Assemblies.First(), "Extra");
                form.SaveModelAs(copy);
                Assert.Contains("Extra", File.ReadAllText(copy));
                Assert.Equal(copy, IDE.RecentModels.GetFileNames()[0]);
                Assert.Equal("copy.kvtmodel - Persistence Model Editor", form.Text);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void UndoAndRedoAfterAddingAnAssembly()
        {
            var form = ShowEditor(NewModelFile());
            try
            {
                // A freshly opened model has nothing to undo.
                Assert.False(form.tsmiUndo.Enabled);
                formIDE.Model.AddNewAssembly(Path.Combine(formIDE.Model.Path, "SampleLibrary.dll"));
                // The Undo and Redo texts are set when the Edit menu opens, so it is opened and
                // closed before the text is read.
                form.tsmiEdit.ShowDropDown();
                form.tsmiEdit.HideDropDown();
                Assert.Equal("&Undo Add Assembly 'SampleLibrary.dll'", form.tsmiUndo.Text);

                form.tsmiUndo.PerformClick();
                // Undo removes the assembly node from the tree root.
                Assert.Empty(Tree(form).Nodes[0].Nodes);
                Assert.Equal("&Redo Add Assembly 'SampleLibrary.dll'", form.tsmiRedo.Text);

                form.tsmiRedo.PerformClick();
                Assert.Single(Tree(form).Nodes[0].Nodes);
                // After the only step is redone there is nothing left to redo.
                Assert.False(form.tsmiRedo.Enabled);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void AnAssemblyThatCameBackGetsItsReferencesAndReloadFindsIt()
        {
            string file;
            NewSampleModel(out file);
            string library = Path.Combine(Path.GetDirectoryName(file), "SampleLibrary.dll");
            // The library is deleted before the model opens, so loading it reports errors.
            File.Delete(library);
            var form = ShowEditor(file);
            try
            {
                var errors = Field<ListView>(Field<ErrorListControl>(form.modelViewControl1, "errorListControl1"), "lvErrors");
                Assert.NotEmpty(errors.Items);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "Library", "SampleLibrary.dll"), library);
                // A refresh short of a reload puts the References folder back before the types.
                Field<ComboBox>(form.modelViewControl1, "comboLanguage").SelectedIndex = 1;
                // The first child of the root is the sample assembly node.
                TreeNode assembly = Tree(form).Nodes[0].Nodes[0];
                Assert.Equal(new[] { "References", "SampleLibrary" }, assembly.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Contains("SampleReference", assembly.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Contains("PremiumCustomer", NodeTexts(form));
                // Reloading finds the library again, and the error list empties.
                form.tsmiReloadAssemblies.PerformClick();
                Assert.Empty(errors.Items);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void LanguageAndDisplayFormatRenameTheMembers()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                // Showing the display name with its type gives "Name : Type" node texts.
                Field<RadioButton>(form.modelViewControl1, "rbViewDisplayNameAndType").PerformClick();
                Assert.Contains("Active : Boolean", NodeTexts(form));
                // Language index 1 switches the texts to the "Name As Type" form.
                Field<ComboBox>(form.modelViewControl1, "comboLanguage").SelectedIndex = 1;
                Assert.Contains("Active As Boolean", NodeTexts(form));
                Assert.Contains("Age As Int32", NodeTexts(form));
            }
            finally { form.Dispose(); }
        }

        static void Search(formIDE form, string text)
        {
            form.tscbSearch.Text = text;
            // Search starts from the private KeyDown handler, reached by reflection and given an
            // Enter key, as if the user had pressed Enter in the box.
            typeof(formIDE).GetMethod("tscbSearch_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { form.tscbSearch, new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void SearchFindsStepsThroughAndClears()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                var view = form.modelViewControl1;
                // The spaces are trimmed and case is ignored; the first hit is selected straight
                // away.
                Search(form, " CUSTOMER ");
                string first = view.SelectedElement.Name;
                form.tsbSearchNext.PerformClick();
                string second = view.SelectedElement.Name;
                Assert.Equal(new[] { "Customer", "PremiumCustomer" }, new[] { first, second });
                // Next past the last hit wraps to the first, and Previous from the first wraps to
                // the last.
                form.tsbSearchNext.PerformClick();
                Assert.Equal(first, view.SelectedElement.Name);
                form.tsbSearchPrevious.PerformClick();
                Assert.Equal(second, view.SelectedElement.Name);

                // Clear empties the box, disables Next and returns every node to the tree's own
                // colour.
                form.tsbClearSearch.PerformClick();
                Assert.Equal("", form.tscbSearch.Text);
                Assert.False(form.tsbSearchNext.Enabled);
                Assert.All(Tree(form).GetAllNodes(), node => Assert.Equal(Tree(form).ForeColor, node.ForeColor));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SearchStepsThroughTheHitsUnderAReferencesFolder()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                Search(form, "reference");
                var visited = new List<TreeNode>();
                for (int i = 0; i < 3; i++)
                {
                    // Each selected node must still belong to the tree, so the stored hits cannot
                    // point at nodes that have left the tree.
                    Assert.Same(Tree(form), Tree(form).SelectedNode.TreeView);
                    visited.Add(Tree(form).SelectedNode);
                    form.tsbSearchNext.PerformClick();
                }
                // "reference" matches the References folder and SampleReference; the third step
                // wraps back to the folder.
                Assert.Equal(new[] { "References", "SampleReference", "References" }, visited.Select(node => node.Text));
                Assert.Equal(SystemColors.HotTrack, visited[1].ForeColor);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void SearchStepsThroughTheHitsAfterTheTreeIsRebuilt()
        {
            string file;
            NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                Search(form, "customer");
                // Changing the display format rebuilds the tree while the earlier hits are still
                // stored.
                Field<RadioButton>(form.modelViewControl1, "rbViewDisplayNameAndType").PerformClick();
                form.tsbSearchNext.PerformClick();
                form.tsbSearchPrevious.PerformClick();
                Assert.Same(Tree(form), Tree(form).SelectedNode.TreeView);
                // Stepping must land on a node of the rebuilt tree; its text now carries the type
                // suffix, so only Contains is checked.
                Assert.Contains("Customer", Tree(form).SelectedNode.Text);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void TasksAndViewOptionsAreOffWithNoModel()
        {
            var form = ShowEditor();
            try
            {
                var view = form.modelViewControl1;
                // These task links and view options need a model, so they must follow the open and
                // close state.
                Control[] controls = { Field<LinkLabel>(view, "llAddAnAssembly"), Field<LinkLabel>(view, "llAddTypesAndMembers"),
                    Field<LinkLabel>(view, "llReloadAssemblies"), Field<ComboBox>(view, "comboLanguage"), Field<RadioButton>(view, "rbViewDisplayNameAndType") };
                Assert.All(controls, control => Assert.False(control.Enabled));
                form.OpenModel(NewModelFile());
                Assert.All(controls, control => Assert.True(control.Enabled));
                form.tsmiClose.PerformClick();
                Assert.All(controls, control => Assert.False(control.Enabled));
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void CloseEmptiesTheErrorList()
        {
            string file;
            // The extra argument gives a model whose error list is not empty.
            NewSampleModel(out file, true);
            var form = ShowEditor(file);
            try
            {
                var rows = Field<ListView>(Field<ErrorListControl>(form.modelViewControl1, "errorListControl1"), "lvErrors").Items;
                Assert.NotEmpty(rows);
                form.tsmiClose.PerformClick();
                // Closing clears the static model and empties the error list that was filled on
                // open.
                Assert.Null(formIDE.Model);
                Assert.Empty(rows);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void BackAndForwardMoveThroughTheSelections()
        {
            string file;
            var ids = NewSampleModel(out file);
            var form = ShowEditor(file);
            try
            {
                var view = form.modelViewControl1;
                view.Select(ids["Customer"]);
                view.Select(ids["Name"]);
                // Selecting Name twice in a row is recorded once, so two Back steps reach
                // Customer.
                view.Select(ids["Name"]);
                view.Select(ids["Active"]);

                form.tsbBack.PerformClick();
                Assert.Equal(ids["Name"], view.SelectedElement.Id);
                form.tsbBack.PerformClick();
                Assert.Equal(ids["Customer"], view.SelectedElement.Id);
                form.tsbForward.PerformClick();
                form.tsbForward.PerformClick();
                Assert.Equal(ids["Active"], view.SelectedElement.Id);
                // Forward is disabled once the newest selection is current again.
                Assert.False(form.tsbForward.Enabled);
            }
            finally { form.Dispose(); }
        }

        [Fact]
        public void ErrorListShowsTheErrorAndSelectsItsElement()
        {
            string file;
            // The model is built so that its one error belongs to the element with id "Missing".
            var ids = NewSampleModel(out file, true);
            var form = ShowEditor(file);
            try
            {
                var view = form.modelViewControl1;
                var list = Field<ErrorListControl>(view, "errorListControl1");
                var rows = Field<ListView>(list, "lvErrors").Items;
                Assert.Single(rows);
                // The row text is the error level, and column 1 holds the error number.
                Assert.Equal(new[] { "FatalError", "6000" }, new[] { rows[0].Text, rows[0].SubItems[1].Text });

                // Selecting the element selects its error row; the row's command selects the element.
                view.Select(ids["Missing"]);
                Assert.True(rows[0].Selected);
                view.Select(ids["Name"]);
                // This command selects on the model view the element of the selected error row,
                // moving the selection back from Name to Missing.
                Field<ToolStripMenuItem>(list, "tsmiSelectOnModelView").PerformClick();
                Assert.Equal(ids["Missing"], view.SelectedElement.Id);
            }
            finally { form.Dispose(); }
        }
    }
}
