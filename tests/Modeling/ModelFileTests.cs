/*
 * Saves models to disk and opens them again. The tests check that the guid, default platform,
 * language, reference paths and element ids survive the round trip, and that the root HasErrors
 * attribute follows the model's error state. The first test creates its own temporary folder; the
 * second saves beside the sample model under a new name.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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

		[Fact]
		public void SaveAsWritesHasErrorsAndReopensWithReflectionData()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement point = Samples.AddType(assembly, "Point");
			model.AddNewField(point, "X");
			Assert.True(model.Modified);

			string file = Path.Combine(model.Path, "copy.kvtmodel");
			model.Save(file);
			// Saving under a new name switches FileName to that file and clears Modified.
			Assert.Equal(file, model.FileName);
			Assert.False(model.Modified);
			Assert.Equal("false", XDocument.Load(file).Root.Attribute("HasErrors").Value);

			Model reopened = Model.OpenModel(file);
			TypeElement type = reopened.FindTypeElement("SampleLibrary.Point", "SampleLibrary");
			Assert.Equal(point.Id, type.Id);
			Assert.NotNull(type.ReflectedType);
			Assert.Equal("X", type.Elements.Single().Name);
			Assert.Equal(new[] { Samples.ReferenceFolder }, reopened.ReferencePaths);
			Assert.False(reopened.Modified);

			// A field the type lacks makes the model invalid, so the parameterless Save writes to
			// copy.kvtmodel with HasErrors "true".
			model.AddNewField(point, "Missing");
			model.Save();
			Assert.Equal("true", XDocument.Load(file).Root.Attribute("HasErrors").Value);
		}
	}
}
