/*
 * Tests Model.Reload, which rereads assemblies from disk. Moving the file away and back shows
 * reflection data being dropped and then restored. A theory checks that display names after a
 * reload follow the chosen language and member display format.
 */
using System.IO;
using System.Linq;
using FENLEVIA.Karvonite.Modeling;
using Xunit;

namespace Tests.Modeling
{
	public class ReloadTests
	{
		[Fact]
		public void ReloadReadsTheAssemblyFromDiskAndRefreshesTheTypes()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement customer = Samples.AddType(assembly, "Customer");
			// The file is moved rather than deleted, so the second Reload can find it again.
			string file = assembly.Path, moved = file + ".moved";

			File.Move(file, moved);
			model.Reload();
			// With the file gone, Reload clears ReflectedAssembly and ReflectedType and reports
			// AssemblyFileNotFound.
			Assert.Null(assembly.ReflectedAssembly);
			Assert.Null(customer.ReflectedType);
			Assert.Equal(ModelElementError.AssemblyFileNotFound, model.Errors.Single().ErrorNumber);

			File.Move(moved, file);
			model.Reload();
			Assert.NotNull(customer.ReflectedType);
			Assert.Equal("System.Object", customer.Inherits);
		}

		/// <summary>
		/// Each row gives the expected field, property and field-type display names. Only CSharp
		/// with FullSignature adds the accessors, as in "Since { get; set; } : DateTime".
		/// </summary>
		[Theory]
		[InlineData(Language.CSharp, MemberDisplayFormat.Name, "Phones", "Since", "List<String>")]
		[InlineData(Language.CSharp, MemberDisplayFormat.NameAndType, "Phones : List<String>", "Since : DateTime", "List<String>")]
		[InlineData(Language.CSharp, MemberDisplayFormat.FullSignature, "Phones : List<String>", "Since { get; set; } : DateTime", "List<String>")]
		[InlineData(Language.VisualBasic, MemberDisplayFormat.Name, "Phones", "Since", "List(Of String)")]
		[InlineData(Language.VisualBasic, MemberDisplayFormat.NameAndType, "Phones As List(Of String)", "Since As DateTime", "List(Of String)")]
		[InlineData(Language.VisualBasic, MemberDisplayFormat.FullSignature, "Phones As List(Of String)", "Since As DateTime", "List(Of String)")]
		public void MemberNamesFollowTheLanguageAndDisplayFormatAfterReload(Language language, MemberDisplayFormat format, string field, string property, string fieldType)
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement phones = model.AddNewField(customer, "Phones");
			PropertyElement since = model.AddNewProperty(customer, "Since");

			model.Language = language;
			model.MemberDisplayFormat = format;
			// Reload follows both settings, so the names read below are built with this language
			// and format.
			model.Reload();

			Assert.Equal(field, phones.ReflectedField.DisplayName);
			Assert.Equal(property, since.ReflectedProperty.DisplayName);
			Assert.Equal(fieldType, phones.ReflectedField.FieldType.DisplayName);
		}
	}
}
