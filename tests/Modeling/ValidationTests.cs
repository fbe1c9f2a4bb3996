/*
 * Checks the errors the model reports for the sample library's types and members. These cover a
 * missing default constructor, member types that are not persistable, members or types the
 * assembly lacks, and member types outside the model. Numbers turns one element's errors into
 * their numbers for comparison.
 */
using System.Linq;
using FENLEVIA.Karvonite.Modeling;
using Xunit;

namespace Tests.Modeling
{
	public class ValidationTests
	{
		/// <summary>
		/// Enumerates the model-wide Errors list first and discards the result; only then is the
		/// element's own list read.
		/// </summary>
		static int[] Numbers(ModelElement element)
		{
			element.Model.Errors.ToArray();
			return element.Errors.Select(e => e.ErrorNumber).ToArray();
		}

		[Fact]
		public void AClassWithoutDefaultConstructorGives3020()
		{
			Model model = Samples.NewModel();
			TypeElement order = Samples.AddType(Samples.AddLibrary(model), "Order");

			ModelElementError error = model.Errors.Single();
			Assert.Equal(ModelElementError.TypeHasNoDefaultConstructor, error.ErrorNumber);
			Assert.Equal(ErrorLevel.Error, error.ErrorLevel);
			Assert.Equal(order.Id, error.ElementId);
			// The same error object appears both in the model list and in the element's list.
			Assert.Same(error, order.Errors.Single());
		}

		[Fact]
		public void MembersTheRulesRefuseGive6040And7040()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement customer = Samples.AddType(assembly, "Customer");
			Samples.AddType(assembly, "Order");

			// The LastOrder field and the NameLength property each get exactly one not-persistable
			// error.
			Assert.Equal(new[] { ModelElementError.FieldTypeIsNotPersistable }, Numbers(model.AddNewField(customer, "LastOrder")));
			Assert.Equal(new[] { ModelElementError.PropertyTypeIsNotPersistable }, Numbers(model.AddNewProperty(customer, "NameLength")));
		}

		[Fact]
		public void AFieldTheTypeLacksGives6000AsFatal()
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement missing = model.AddNewField(customer, "Missing");
			PropertyElement missing2 = model.AddNewProperty(customer, "Missing2");

			Assert.Equal(new[] { ModelElementError.FieldNotFound }, Numbers(missing));
			// FieldNotFound counts as fatal, so HasFatalErrors is true.
			Assert.True(missing.Errors.HasFatalErrors);
			Assert.Equal(new[] { ModelElementError.PropertyNotFound }, Numbers(missing2));
		}

		[Fact]
		public void AMemberTypeOutsideTheModelGives6030UntilItsTypeIsAdded()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement customer = Samples.AddType(assembly, "Customer");
			FieldElement address = model.AddNewField(customer, "Address");
			FieldElement phones = model.AddNewField(customer, "Phones");
			FieldElement scores = model.AddNewField(customer, "Scores");

			// Only Address gets FieldTypeNotFound, while Phones and Scores have none. Once an
			// Address type is added to the model, the error disappears with no other call.
			Assert.Equal(new[] { ModelElementError.FieldTypeNotFound }, Numbers(address));
			Assert.Empty(Numbers(phones));
			Assert.Empty(Numbers(scores));

			Samples.AddType(assembly, "Address");
			Assert.Empty(Numbers(address));
		}

		[Fact]
		public void ATypeTheAssemblyLacksIsFatalAndItsMembersAreNotChecked()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			ClassElement ghost = model.AddNewClass(model.AddNewNamespace(assembly, "SampleLibrary"), "Ghost");
			model.AddNewField(ghost, "Name");

			// Only TypeNotFound for Ghost is reported, so its Name field produces no error of its
			// own.
			ModelElementError error = model.Errors.Single();
			Assert.Equal(ModelElementError.TypeNotFound, error.ErrorNumber);
			Assert.Equal(ErrorLevel.FatalError, error.ErrorLevel);
		}
	}
}
