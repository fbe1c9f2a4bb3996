/*
 * Tests the model editor's dialogs against models built by the Samples helpers. Each test sets a
 * dialog up through its setter or property, changes its controls as a user would, clicks OK, and
 * then checks the model. Most tests also check that a single Undo takes the whole change back.
 * RenameForm runs a real modal loop, and a Shown handler plays the user inside it. The file-dialog
 * test opens an editor window and answers the platform's open dialog from an Application.Idle
 * handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using PersistenceModelEditor;
using PersistenceModelEditor.Presentation;
using Tests.Modeling;
using Xunit;

namespace Tests.Editor
{
	/// <summary>
	/// The model view's dialogs on models of SampleLibrary, driven through their internal members.
	/// The ones whose OK handler runs are shown modeless.
	/// </summary>
	public class DialogsTests
	{
		/// <summary>
		/// Single throws on zero or several matches, so a missing or duplicated node text fails the
		/// test at the lookup rather than later.
		/// </summary>
		static TreeNode Child(TreeNode parent, string text)
		{
			return parent.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
		}

		[Fact]
		public void AddFormShowsWhatTheModelHoldsAndAddsTheCheckedItemsInOneUndoStep()
		{
			// The model holds only the library, Customer and its Name field, so every other type
			// and member appears in the tree as an unheld, unchecked candidate.
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement customer = Samples.AddType(assembly, "Customer");
			model.AddNewField(customer, "Name");

			using (AddForm form = new AddForm())
			{
				form.SetModel(model, "SampleLibrary.dll\\SampleLibrary\\Customer");
				TreeNode ns = Child(form.tvTypes.Nodes[0], "SampleLibrary");
				TreeNode customerNode = Child(ns, "Customer");
				Assert.True(ns.IsExpanded);
				Assert.Same(customerNode, form.tvTypes.SelectedNode);
				// The namespace's types come out sorted by name, whatever order the assembly
				// declares them in.
				Assert.Equal(new[] { "Address", "Customer", "Order", "Point", "PremiumCustomer" }, ns.Nodes.Cast<TreeNode>().Select(n => n.Text));
				// Image keys tell apart structures, classes and properties with a warning, and
				// public fields; a warning's reason goes in the tooltip.
				Assert.Equal("Structure", Child(ns, "Point").ImageKey);
				Assert.Equal("ClassWarning", Child(ns, "Order").ImageKey);
				Assert.Equal("NoDefaultConstructor", Child(ns, "Order").ToolTipText);
				TreeNode nameLength = Child(customerNode, "NameLength");
				Assert.Equal("PropertyWarning", nameLength.ImageKey);
				Assert.False(string.IsNullOrEmpty(nameLength.ToolTipText));
				Assert.Equal("PublicField", Child(customerNode, "Age").ImageKey);

				// Held by the model: checked, and it stays checked.
				TreeNode name = Child(customerNode, "Name");
				Assert.True(customerNode.Checked && name.Checked);
				// Unchecking an item the model already holds is reverted at once, and held items
				// never count toward CheckedCount.
				name.Checked = false;
				Assert.True(name.Checked);
				Assert.Equal(0, form.CheckedCount);

				// Checking a type checks its members.
				Child(ns, "Address").Checked = true;
				Child(customerNode, "Active").Checked = true;
				Assert.Equal(3, form.CheckedCount);

				int undoSteps = model.UndoEngine.GetUndoActionNames().Length;
				List<int> progress = new List<int>();
				model.UndoEngine.BeginUndoScope("Add Types and Members");
				form.AddNewTypesAndMembers(progress.Add);
				model.UndoEngine.EndUndoScope();

				Assert.Equal(new[] { 1, 2, 3 }, progress);
				Assert.NotNull(model.FindTypeElement("SampleLibrary.Address", "SampleLibrary").Elements.Find<FieldElement>("City"));
				Assert.NotNull(customer.Elements.Find<PropertyElement>("Active"));
				Assert.Equal(undoSteps + 1, model.UndoEngine.GetUndoActionNames().Length);

				// One Undo removes the added type entirely, not just its last member.
				model.UndoEngine.Undo();
				Assert.Null(model.FindTypeElement("SampleLibrary.Address", "SampleLibrary"));
			}
		}

		[Fact]
		public void RenameKeepsTheDialogOpenWhileTheNameIsInUse()
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement name = model.AddNewField(customer, "Name");
			model.AddNewField(customer, "Age");

			// Abort is only a starting value; reading None afterwards proves the first OK click
			// itself left the result at None.
			string shownText = null;
			DialogResult afterTakenName = DialogResult.Abort;
			List<string> tried = new List<string>();
			using (RenameForm form = new RenameForm())
			{
				// Shown fires inside ShowDialog's modal loop, so this handler acts as the user:
				// first a taken name, then a free one.
				form.Shown += delegate
				{
					shownText = form.tbName.Text;
					form.tbName.Text = "Age";
					// The callback below reports "Age" as taken, so this click must leave the
					// dialog open with DialogResult None.
					form.btnOK.PerformClick();
					afterTakenName = form.DialogResult;
					form.tbName.Text = "FullName";
					form.btnOK.PerformClick();
					if (form.DialogResult == DialogResult.None)
						form.DialogResult = DialogResult.Cancel;
				};
				// As the model view's callback: true when taken, otherwise it renames.
				DialogResult result = form.ShowDialog(name.Name, delegate(string newName)
				{
					// The callback renames only when the name is free and returns true for a taken
					// name; "tried" records every name the dialog passed in.
					tried.Add(newName);
					bool taken = name.NameExists(newName);
					if (!taken)
						name.Name = newName;
					return taken;
				});

				Assert.Equal("Name", shownText);
				Assert.Equal(DialogResult.None, afterTakenName);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(new[] { "Age", "FullName" }, tried);
				Assert.Equal("FullName", name.Name);
			}
		}

		[Fact]
		public void GoToADictionaryOffersItsKeyAndValueTypes()
		{
			Model model = Samples.NewModel();
			// The types come from the sample library's reflected assembly, not from the model's
			// elements.
			IReflectedType customer = Samples.AddLibrary(model).ReflectedAssembly.GetType("SampleLibrary.Customer");
			IReflectedType dictionary = customer.GetDeclaredField("Scores").FieldType;
			Assert.Equal(TypeKind.Dictionary, dictionary.PersistableTypeKind);

			using (SelectTypeForm form = new SelectTypeForm())
			{
				// The list shows each type by its full name, in the order given, and the first one
				// starts out selected.
				form.SetTypes(new IReflectedType[] { dictionary.DictionaryKeyType, dictionary.DictionaryValueType });
				Assert.Equal(new[] { "System.String", "System.Int32" }, form.lbTypes.Items.Cast<string>());
				Assert.Same(dictionary.DictionaryKeyType, form.SelectedType);
				form.lbTypes.SelectedIndex = 1;
				Assert.Same(dictionary.DictionaryValueType, form.SelectedType);
				// GotoType refuses both with its mscorlib message.
				Assert.Equal("mscorlib", form.SelectedType.AssemblyName);
			}
		}

		[Fact]
		public void AssemblyLocationSetsAPathPerPlatformInOneUndoStep()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			// Adding a second platform means the form shows one row per supported platform, each
			// tagged with its TargetPlatform.
			model.AddPlatform(TargetPlatform.NETFramework35Id);

			using (AssemblyLocationForm form = new AssemblyLocationForm())
			{
				form.SetAssembly(assembly);
				ListViewItem[] rows = form.lvPaths.Items.Cast<ListViewItem>().ToArray();
				Assert.Equal(2, rows.Length);
				ListViewItem row40 = rows.Single(r => ((TargetPlatform)r.Tag).PlatformId == TargetPlatform.NETFramework40Id);
				ListViewItem row35 = rows.Single(r => ((TargetPlatform)r.Tag).PlatformId == TargetPlatform.NETFramework35Id);
				Assert.Equal(assembly.Path, row40.SubItems[1].Text);
				// Column 1 holds the platform path; the platform that was just added has none yet,
				// so its cell is empty.
				Assert.Equal("", row35.SubItems[1].Text);

				// Editing the cell text directly stands in for the user's in-place edit; the OK
				// handler reads the rows back from these cells.
				row35.SubItems[1].Text = "net35\\SampleLibrary.dll";
				form.Show();
				form.btnOK.PerformClick();
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			// The path is still on the element after the form is disposed, so OK wrote it to the
			// model.
			Assert.Equal("net35\\SampleLibrary.dll", assembly.GetPlatformPath(TargetPlatform.NETFramework35Id));
			model.UndoEngine.Undo();
			// One Undo clears the 3.5 path back to empty, reading the assembly again through the
			// model.
			Assert.Equal("", model.Assemblies.Single().GetPlatformPath(TargetPlatform.NETFramework35Id));
		}

		[Fact]
		public void AnAssemblyIsRelativeOnlyInsideTheModelFolder()
		{
			using (formIDE editor = EditorFixture.ShowEditor(EditorFixture.NewModelFile()))
			{
				// The model folder already holds SampleLibrary.dll, copied there by the fixture,
				// and it is the source of the copy below.
				string inside = Path.Combine(formIDE.Model.Path, "SampleLibrary.dll");
				// The second copy goes in a folder whose path is the model folder's path with Libs
				// appended, so it lies outside the model folder even though its path starts with
				// the model folder's path; Choose must return its full path, while the copy inside
				// comes back as the bare file name.
				string sibling = Path.Combine(formIDE.Model.Path + "Libs", "SampleLibrary.dll");
				Directory.CreateDirectory(Path.GetDirectoryName(sibling));
				File.Copy(inside, sibling);
				string Choose(string file)
				{
					// Mono's file dialog starts in the model folder, and once shown the file name is
					// typed and Open clicked.
					typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", formIDE.Model.Path });
					// The open dialog blocks in its own message loop, which still raises
					// Application.Idle; the handler waits until the dialog's form exists and then
					// unhooks itself so it acts only once.
					EventHandler choose = null;
					choose = delegate
					{
						Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
						if (shown == null)
							return;
						Application.Idle -= choose;
						// The shown form keeps its FileDialog in a private owner field, and the
						// file-name box and Open button are private fields of FileDialog, so they
						// are reached by reflection.
						object dialog = shown.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shown);
						System.Reflection.FieldInfo Control(string name) => typeof(FileDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						((ComboBox)Control("fileNameComboBox").GetValue(dialog)).Text = file;
						((Button)Control("openSaveButton").GetValue(dialog)).PerformClick();
					};
					Application.Idle += choose;
					// Returns whatever path OpenComponentFileDialog makes of the typed file once
					// the Idle handler has clicked Open.
					return Dialogs.OpenComponentFileDialog(formIDE.Model, "Add Assembly");
				}
				Assert.Equal("SampleLibrary.dll", Choose(inside));
				Assert.Equal(sibling, Choose(sibling));
			}
		}

		[Fact]
		public void ReferencePathsResolveAReferenceAndUndoPutsTheOldPathsBack()
		{
			Model model = Model.CreateModel(Path.Combine(Samples.NewFolder(), "m.kvtmodel"), TargetPlatform.NETFramework40Id);
			Samples.AddLibrary(model);
			Assert.Contains(model.Errors, e => e.ErrorNumber == ModelElementError.AssemblyUnresolvedReferences);
			string other = Path.GetTempPath();
			model.UpdateReferencePaths(new List<string> { other });
			// The undo count is taken after the direct update, so only changes made by the dialog
			// are measured.
			int undoSteps = model.UndoEngine.GetUndoActionNames().Length;

			using (ReferencePathsForm form = new ReferencePathsForm())
			{
				form.Model = model;
				form.Show();
				// OK with the list as it was changes nothing.
				form.btnOK.PerformClick();
				// Clicking OK with an unchanged list must add no undo step.
				Assert.Equal(undoSteps, model.UndoEngine.GetUndoActionNames().Length);

				// The reference folder is appended at index 1 and then moved up, so the saved
				// order is reference folder first, temp folder second.
				form.lbPaths.Items.Add(Samples.ReferenceFolder);
				form.lbPaths.SelectedIndex = 1;
				form.btnUp.PerformClick();
				form.btnOK.PerformClick();
			}
			Assert.Equal(new[] { Samples.ReferenceFolder, other }, model.ReferencePaths);
			Assert.DoesNotContain(model.Errors, e => e.ErrorNumber == ModelElementError.AssemblyUnresolvedReferences);

			// A single Undo restores the old one-path list, and the unresolved-reference error
			// comes back with it.
			model.UndoEngine.Undo();
			Assert.Equal(new[] { other }, model.ReferencePaths);
			Assert.Contains(model.Errors, e => e.ErrorNumber == ModelElementError.AssemblyUnresolvedReferences);
		}

		[Fact]
		public void AddDefaultsAddsThePlatformsPathsFromTheShippedFile()
		{
			// The provider reads the file beside the running exe. Under the test host that exe is
			// the host's, so the file the editor ships (copied here by the build) is put beside it.
			string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReferencePaths.xml");
			string besideExe = Path.Combine(Application.StartupPath, "ReferencePaths.xml");
			// When the test host's startup folder is the build output itself, the file is already
			// in place and nothing is copied or deleted.
			bool staged = Path.GetFullPath(besideExe) != Path.GetFullPath(shipped);
			if (staged)
				File.Copy(shipped, besideExe, true);
			Model model = Model.CreateModel(Path.Combine(Samples.NewFolder(), "m.kvtmodel"), TargetPlatform.NETFramework35Id);
			using (ReferencePathsForm form = new ReferencePathsForm())
			{
				form.Model = model;
				form.Show();
				// btnDefaults is private, so EditorFixture.Field fetches it by name.
				EditorFixture.Field<Button>(form, "btnDefaults").PerformClick();
				// The staged copy is removed once the click has read it, so it does not stay next
				// to the host's exe.
				if (staged)
					File.Delete(besideExe);
				string[] paths = form.lbPaths.Items.Cast<string>().ToArray();
				Assert.Equal(3, paths.Length);
				// The defaults arrive with their environment variables expanded, so no raw %...%
				// token survives.
				Assert.All(paths, path => Assert.DoesNotContain("%", path));
				// For a 3.5 model the shipped file gives three paths in this order: 3.5 and 3.0
				// reference assemblies, then the 2.0 framework folder.
				Assert.EndsWith(@"\Reference Assemblies\Microsoft\Framework\v3.5", paths[0]);
				Assert.EndsWith(@"\Reference Assemblies\Microsoft\Framework\v3.0", paths[1]);
				Assert.EndsWith(@"\Microsoft.NET\Framework\v2.0.50727", paths[2]);
			}
		}

		[Fact]
		public void TargetPlatformsKeepTheDefaultAndApplyInOneUndoStep()
		{
			using (formIDE editor = EditorFixture.ShowEditor(EditorFixture.NewModelFile()))
			using (PlatformManagerForm form = new PlatformManagerForm())
			{
				// formIDE.Model is static; the editor opened above makes it the model the platform
				// form edits.
				Model model = formIDE.Model;
				int Index(int id) => form.clbPlatforms.Items.Cast<TargetPlatform>().ToList().FindIndex(p => p.PlatformId == id);
				// A new model supports only .NET 4.0, and that one item is checked.
				Assert.Equal(new[] { Index(TargetPlatform.NETFramework40Id) }, form.clbPlatforms.CheckedIndices.Cast<int>());
				// Unchecking the default platform is refused, so the item stays checked.
				form.clbPlatforms.SetItemChecked(Index(TargetPlatform.NETFramework40Id), false);
				Assert.True(form.clbPlatforms.GetItemChecked(Index(TargetPlatform.NETFramework40Id)));

				form.clbPlatforms.SetItemChecked(Index(TargetPlatform.XNAFramework31WindowsId), true);
				form.cbDefault.SelectedItem = TargetPlatform.GetPlatform(TargetPlatform.NETFramework35Id);
				// Once 4.0 is no longer the default, unchecking it goes through.
				form.clbPlatforms.SetItemChecked(Index(TargetPlatform.NETFramework40Id), false);
				form.Show();
				form.btnOK.PerformClick();
				Assert.Equal(TargetPlatform.NETFramework35Id, model.DefaultPlatformId);
				Assert.Equal(new[] { TargetPlatform.NETFramework35Id, TargetPlatform.XNAFramework31WindowsId },
					model.SupportedPlatforms.Select(p => p.PlatformId).OrderBy(id => id));

				// One Undo restores both the default platform and the supported list.
				model.UndoEngine.Undo();
				Assert.Equal(TargetPlatform.NETFramework40Id, model.DefaultPlatformId);
				Assert.Equal(new[] { TargetPlatform.NETFramework40Id }, model.SupportedPlatforms.Select(p => p.PlatformId));
			}
		}
	}
}
