/*
 * Exercises adding an assembly to a model: how its references resolve, which error a missing
 * reference path raises and clears, and which paths AddNewAssembly refuses. Each test builds a
 * fresh model through Samples, so no state is shared between tests. The second test builds its
 * model with Model.CreateModel directly, and there SampleReference stays unresolved until a
 * reference path is supplied.
 */
using System;
using System.IO;
using System.Linq;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using Xunit;

namespace Tests.Modeling
{
	public class AssemblyTests
	{
		[Fact]
		public void ReferencesResolveFromTheGacAndFromReferencePaths()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);

			Assert.Empty(model.Errors);
			Assert.Equal("SampleLibrary.dll", assembly.Name);
			AssemblyReference[] references = assembly.ReflectedAssembly.References.ToArray();
			// mscorlib reports the literal "(Global Assembly Cache)" as its path instead of a
			// folder, while SampleReference reports the folder it was found in.
			Assert.Equal("(Global Assembly Cache)", references.Single(r => r.AssemblyName.Name == "mscorlib").Path);
			Assert.Equal(Samples.ReferenceFolder, references.Single(r => r.AssemblyName.Name == "SampleReference").Path);
			Assert.Contains("SampleLibrary", assembly.ReflectedAssembly.Namespaces);
		}

		[Fact]
		public void AnUnresolvedReferenceGives1030UntilAReferencePathIsAddedAndUndoRevertsThePaths()
		{
			Model model = Model.CreateModel(Path.Combine(Samples.NewFolder(), "m.kvtmodel"), TargetPlatform.NETFramework40Id);
			AssemblyElement assembly = Samples.AddLibrary(model);

			ModelElementError error = model.Errors.Single();
			Assert.Equal(ModelElementError.AssemblyUnresolvedReferences, error.ErrorNumber);
			Assert.Equal(ErrorLevel.FatalError, error.ErrorLevel);
			Assert.Equal(assembly.Id, error.ElementId);
			Assert.True(model.NeedReferencePaths);

			model.UpdateReferencePaths(new[] { Samples.ReferenceFolder });
			Assert.Empty(model.Errors);
			Assert.False(model.NeedReferencePaths);

			// UpdateReferencePaths is recorded as one undo step, so undoing it empties
			// ReferencePaths and brings the unresolved-reference error back.
			model.UndoEngine.Undo();
			Assert.Empty(model.ReferencePaths);
			Assert.Equal(ModelElementError.AssemblyUnresolvedReferences, model.Errors.Single().ErrorNumber);
		}

		[Fact]
		public void MscorlibAndASecondCopyOfAnAssemblyAreRefused()
		{
			Model model = Samples.NewModel();
			Samples.AddLibrary(model);

			Assert.Throws<ArgumentException>(() => model.AddNewAssembly("mscorlib.dll"));
			// The upper-case path reached through ".." is expected to match the library already
			// added and is refused like mscorlib.dll, both with ArgumentException.
			Assert.Throws<ArgumentException>(() => model.AddNewAssembly(Path.Combine(Samples.ReferenceFolder, "..", "SAMPLELIBRARY.DLL")));
		}
	}
}
