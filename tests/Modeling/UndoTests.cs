/*
 * Checks the undo engine shared by the model: a scope groups several additions into one step, and
 * undo and redo both raise Undone with the scope's name. Undo also raises the model's Changed
 * event.
 */
using System.Collections.Generic;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.UndoSystem;
using Xunit;

namespace Tests.Modeling
{
	public class UndoTests
	{
		[Fact]
		public void EachScopeIsOneStepAndUndoAndRedoRaiseUndone()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			UndoEngine engine = model.UndoEngine;
			List<string> undone = new List<string>();
			// Collects the action name of every Undone event; the final assertion expects "Add
			// Address" twice, once from Undo and once from Redo.
			engine.Undone += (sender, e) => undone.Add(e.ActionName);
			int steps = engine.GetUndoActionNames().Length;

			engine.BeginUndoScope("Add Address");
			ClassElement address = model.AddNewClass(model.AddNewNamespace(assembly, "SampleLibrary"), "Address");
			model.AddNewField(address, "City");
			engine.EndUndoScope();
			Assert.Equal(steps + 1, engine.GetUndoActionNames().Length);

			bool changed = false;
			model.Changed += delegate { changed = true; };
			engine.Undo();
			Assert.Null(model.FindElement(address.Id));
			Assert.Empty(model.FindElement(assembly.Id).Elements);
			Assert.True(changed);
			Assert.Equal("Add Address", engine.RedoActionName);

			engine.Redo();
			Assert.Equal("City", model.FindElement(address.Id).Elements[0].Name);
			// After redoing the only undone step, nothing is left to redo.
			Assert.False(engine.CanRedo);
			Assert.Equal(new[] { "Add Address", "Add Address" }, undone);
		}
	}
}
