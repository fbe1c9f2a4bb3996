/*
 * Checks a model's platform list: an added platform needs a path for each assembly, the default
 * platform cannot be removed, and unknown ids are refused. Changing the default is recorded as one
 * undo step.
 */
using System;
using System.IO;
using System.Linq;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using Xunit;

namespace Tests.Modeling
{
	public class PlatformTests
	{
		[Fact]
		public void AnAddedPlatformNeedsAnAssemblyPathAndTheDefaultOneCannotBeRemoved()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			// For the default platform, GetPlatformPath returns the assembly's own path.
			Assert.Equal(assembly.Path, assembly.GetPlatformPath(TargetPlatform.NETFramework40Id));

			model.AddPlatform(TargetPlatform.NETFramework35Id);
			Assert.True(model.HasPlatforms);
			// A second platform without a path for the assembly gives
			// AssemblyUndefinedPathPlatform at Error level. A path to a file that does not exist
			// then gives AssemblyFileNotFoundPlatform, and reusing the assembly's own file clears
			// both.
			ModelElementError error = model.Errors.Single();
			Assert.Equal(ModelElementError.AssemblyUndefinedPathPlatform, error.ErrorNumber);
			Assert.Equal(ErrorLevel.Error, error.ErrorLevel);

			assembly.AddPlatformPath(TargetPlatform.NETFramework35Id, Path.Combine(model.Path, "Missing.dll"));
			Assert.Equal(ModelElementError.AssemblyFileNotFoundPlatform, model.Errors.Single().ErrorNumber);
			assembly.AddPlatformPath(TargetPlatform.NETFramework35Id, assembly.Path);
			Assert.Empty(model.Errors);

			Assert.Throws<InvalidOperationException>(() => model.RemovePlatform(TargetPlatform.NETFramework40Id));
			Assert.Throws<ArgumentException>(() => model.AddPlatform(42));
			model.RemovePlatform(TargetPlatform.NETFramework35Id);
			Assert.False(model.IsSupportedPlatform(TargetPlatform.NETFramework35Id));
			// Removing a platform also drops the assembly's path for it.
			Assert.Null(assembly.GetPlatformPath(TargetPlatform.NETFramework35Id));
		}

		[Fact]
		public void ANewDefaultPlatformIsAddedInOneUndoStep()
		{
			Model model = Samples.NewModel();

			// Setting a default that is not yet supported adds it as well under one action name,
			// and Undo(2) later reverts both this step and the removal of 4.0.
			model.DefaultPlatformId = TargetPlatform.NETFramework35Id;
			Assert.True(model.IsSupportedPlatform(TargetPlatform.NETFramework35Id));
			Assert.Equal("Set Default Platform '.NET Framework 3.5'", model.UndoEngine.UndoActionName);
			model.RemovePlatform(TargetPlatform.NETFramework40Id);
			Assert.False(model.HasPlatforms);
			Assert.Throws<ArgumentException>(() => model.DefaultPlatformId = 42);

			model.UndoEngine.Undo(2);
			Assert.Equal(TargetPlatform.NETFramework40Id, model.DefaultPlatformId);
			Assert.False(model.IsSupportedPlatform(TargetPlatform.NETFramework35Id));
		}
	}
}
