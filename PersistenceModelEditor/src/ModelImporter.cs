/*
 * Fills a Model from an XML description by walking Assembly, Namespace, Structure and Class
 * elements and adding a matching model element for each, then adding fields and properties by
 * name. Each level passes the element it just created as the owner of its children. Paths and
 * names come from required attributes; a missing attribute makes .Value throw.
 */
using System.Xml;
using System.Xml.Linq;
using FENLEVIA.Karvonite.Modeling;

namespace PersistenceModelEditor {
	internal static class ModelImporter {
		private static void ImportDataMembers(Model model, TypeElement typeElement, XElement typeNode) {
			// Descendants searches at any depth, so Field and Property elements nested further
			// down are also added to this type.
			foreach (var node in typeNode.Descendants("Field"))
				model.AddNewField(typeElement, node.Attribute("Name").Value);
			foreach (var node in typeNode.Descendants("Property"))
				model.AddNewProperty(typeElement, node.Attribute("Name").Value);
		}
		internal static void Import(Model model, string fileName) {
			using (var xmlReader = XmlReader.Create(fileName)) {
				var xDoc = XDocument.Load(xmlReader);
				foreach (var assemblyNode in xDoc.Descendants(XName.Get("Assembly"))) {
					var assemblyElement = model.AddNewAssembly(assemblyNode.Attribute("Path").Value);
					foreach (var namespaceNode in assemblyNode.Descendants(XName.Get("Namespace"))) {
						var namespaceElement = model.AddNewNamespace(assemblyElement, namespaceNode.Attribute("Name").Value);
						// Within each namespace, all structures are added before any class.
						foreach (var structureNode in namespaceNode.Descendants(XName.Get("Structure"))) {
							var structureElement = model.AddNewStructure(namespaceElement, structureNode.Attribute("Name").Value);
							ImportDataMembers(model, structureElement, structureNode);
						}
						foreach (var classNode in namespaceNode.Descendants(XName.Get("Class"))) {
							var classElement = model.AddNewClass(namespaceElement, classNode.Attribute("Name").Value);
							ImportDataMembers(model, classElement, classNode);
						}
					}
				}
			}
		}
	}
}
