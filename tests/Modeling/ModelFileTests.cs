using System;
using System.IO;
using FENLEVIA.Karvonite.Modeling;
using FENLEVIA.Karvonite.PersistenceBoundaries;
using Xunit;

namespace Tests.Modeling
{
	public class ModelFileTests
	{
		[Fact]
		public void CreatedModelReopensWithItsGuidPlatformAndLanguage()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "m.kvtmodel");
			Model model = Model.CreateModel(file, TargetPlatform.NETFramework40Id);
			model.Language = Language.VisualBasic;
			model.Save(file);

			Model reopened = Model.OpenModel(file);
			Assert.Equal(model.Guid, reopened.Guid);
			Assert.Equal(TargetPlatform.NETFramework40Id, reopened.DefaultPlatformId);
			Assert.Equal(Language.VisualBasic, reopened.Language);
			Assert.Equal("4.0", Model.GetVersion(file));
		}
	}
}
