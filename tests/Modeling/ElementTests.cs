/*
 * Builds element trees under a sample assembly and checks several behaviours: how AddType and the
 * AddNew methods place namespaces, types and members, how renames are checked against siblings,
 * and how Remove, moves and promotions show in the undo history and error list. Every test starts
 * from Samples.NewModel and Samples.AddLibrary and then works through Model methods.
 * model.UndoEngine is read to confirm that each compound operation is recorded as one named step.
 */
using System;
using System.Linq;
using FENLEVIA.Karvonite.Modeling;
using Xunit;

namespace Tests.Modeling
{
	public class ElementTests
	{
		[Fact]
		public void AddTypeMakesItsNamespaceOnceAndAClassOrAStructure()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);

			TypeElement customer = Samples.AddType(assembly, "Customer");
			TypeElement point = Samples.AddType(assembly, "Point");

			// Customer becomes a ClassElement and Point a StructElement, and both calls share one
			// namespace element, so the assembly holds a single child.
			Assert.IsType<ClassElement>(customer);
			Assert.IsType<StructElement>(point);
			NamespaceElement ns = (NamespaceElement)assembly.Elements.Single();
			Assert.Equal("SampleLibrary", ns.Name);
			Assert.Same(ns, point.Namespace);
			Assert.Same(customer, model.FindTypeElement("SampleLibrary.Customer", "SampleLibrary"));
			Assert.Equal("SampleLibrary.Customer", customer.FullName);
		}

		[Fact]
		public void AddNewElementsBuildTheTree()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);

			NamespaceElement ns = model.AddNewNamespace(assembly, "SampleLibrary");
			ClassElement address = model.AddNewClass(ns, "Address");
			StructElement point = model.AddNewStructure(ns, "Point");
			FieldElement city = model.AddNewField(address, "City");
			PropertyElement x = model.AddNewProperty(point, "X");

			Assert.Same(address, city.TypeElement);
			Assert.Same(point, x.TypeElement);
			// ns.Elements keeps insertion order, Address before Point.
			Assert.Equal(new ModelElement[] { address, point }, ns.Elements);
			Assert.Same(x, model.FindElement(x.Id));
		}

		[Fact]
		public void RenameRefusesASiblingsName()
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement name = model.AddNewField(customer, "Name");
			model.AddNewField(customer, "Age");

			// NameExists checks siblings only, so the element's own current name returns false.
			Assert.True(name.NameExists("Age"));
			Assert.False(name.NameExists("Name"));
			Assert.Throws<ArgumentException>(() => name.Name = "Age");
			// Surrounding spaces do not get past the check: " Age " is still refused.
			Assert.Throws<ArgumentException>(() => name.Name = " Age ");
			name.Name = "Phones";
			Assert.Equal("Phones", name.Name);
			Assert.Equal("Rename Field 'Name' to 'Phones'", model.UndoEngine.UndoActionName);
			ModelElement assembly = customer.Assembly;
			// Renaming the assembly element is refused with InvalidOperationException, unlike the
			// ArgumentException for a clashing member name.
			Assert.Throws<InvalidOperationException>(() => assembly.Name = "Other.dll");
		}

		[Fact]
		public void RemoveTakesTheChildrenAlongInOneUndoStep()
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement name = model.AddNewField(customer, "Name");
			NamespaceElement ns = customer.Namespace;
			// Step count taken before Remove, so the check below proves that removing a class
			// together with its field adds exactly one undo step.
			int count = model.UndoEngine.GetUndoActionNames().Length;

			customer.Remove();

			Assert.Null(model.FindElement(customer.Id));
			Assert.Null(model.FindElement(name.Id));
			Assert.Empty(ns.Elements);
			Assert.Equal(count + 1, model.UndoEngine.GetUndoActionNames().Length);
			Assert.Equal("Remove Class 'Customer'", model.UndoEngine.UndoActionName);
		}

		[Fact]
		public void AnElementMovesToAnotherParentInsideAnUndoScope()
		{
			Model model = Samples.NewModel();
			AssemblyElement assembly = Samples.AddLibrary(model);
			TypeElement customer = Samples.AddType(assembly, "Customer");
			TypeElement premium = Samples.AddType(assembly, "PremiumCustomer");
			FieldElement age = model.AddNewField(premium, "Age");

			// Removing from one parent and adding to another are two collection edits, and the
			// scope makes them a single undo step, so one Undo puts Age back under
			// PremiumCustomer.
			model.UndoEngine.BeginUndoScope("Move");
			premium.Elements.Remove(age);
			customer.Elements.Add(age);
			model.UndoEngine.EndUndoScope();

			Assert.Same(customer, age.Parent);
			Assert.Empty(premium.Elements);
			Assert.Empty(model.Errors);

			model.UndoEngine.Undo();
			// The element is fetched again by id and its parent is compared by id after the undo.
			Assert.Equal(premium.Id, model.FindElement(age.Id).Parent.Id);
		}

		[Fact]
		public void PromoteToPropertyAndBackKeepsTheId()
		{
			Model model = Samples.NewModel();
			TypeElement customer = Samples.AddType(Samples.AddLibrary(model), "Customer");
			FieldElement field = model.AddNewField(customer, "Active");

			PropertyElement property = model.PromoteToProperty(field, "Active");
			Assert.Equal(field.Id, property.Id);
			Assert.Same(customer, property.TypeElement);
			Assert.Same(property, model.FindElement(field.Id));
			Assert.Empty(model.Errors);

			// Demoting keeps the id but takes the new name "Name", and the field replaces the
			// property as the type's only child.
			FieldElement back = model.PromoteToField(property, "Name");
			Assert.Equal(field.Id, back.Id);
			Assert.Equal("Name", back.Name);
			Assert.Same(back, customer.Elements.Single());
			Assert.Empty(model.Errors);
		}
	}
}
