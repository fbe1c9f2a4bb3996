/*
 * Binds a model element to a type in a compiled assembly and keeps derived reflection data (the
 * reflected type, model base type, interface list and base name) alongside the element's own name
 * and children. UpdateReflectionDataCore resolves the type through the parent namespace's
 * assembly; ModelElement.Validate calls it before ValidateCore, which here refreshes again and
 * then runs ordered checks. OnRead, run from the base read constructor, rebuilds field and
 * property children from XML, and OnWrite writes reflection attributes only after a type has been
 * resolved, followed by Fields and Properties sections. Display name, full name and rename results
 * prefer reflected values once a type is found.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using FENLEVIA.Karvonite.PersistenceBoundaries;
namespace FENLEVIA.Karvonite.Modeling {
    public abstract class TypeElement : ModelElement {
        private TypeElement baseType;
        private string implements;
        private string inherits;
        private IReflectedType reflectedType;

        /// <summary>
        /// The base constructor gets a new id from the model, adds this element to the parent's
        /// Elements and registers it with the model.
        /// </summary>
        protected TypeElement(NamespaceElement parent): base(parent) {
        }

        /// <summary>
        /// The base constructor reads Id, Name, Expanded and Selected, then calls OnRead, so child
        /// fields and properties exist before this element is added to the model.
        /// </summary>
        protected TypeElement(Model model, NamespaceElement parent, XmlNode node) : base(model, parent, node) {
        }

        /// <summary>
        /// An id of 0 makes the base constructor take a new id from the model.
        /// </summary>
        protected TypeElement(ModelElement parent, int id, string name) : base(parent, id, name) {
        }

        /// <summary>
        /// Gets the assembly this class/structure element is bound to.
        /// </summary>
        public AssemblyElement Assembly {
            // Null when the parent is not a NamespaceElement, or when the namespace itself has no
            // assembly.
            get {
                NamespaceElement parentNamespace = this.Namespace;

                if(parentNamespace != null) {
                    return parentNamespace.Assembly;
                }

                return null;
            }
        }

        /// <summary>
        /// Interface and base names are reset to empty strings, not null, so the Implements and
        /// Inherits getters return empty text.
        /// </summary>
        private void ClearReflectionData() {
            this.baseType = null;
            this.reflectedType = null;
            this.implements = string.Empty;
            this.inherits = string.Empty;
        }

        /// <summary>
        /// Type equality is exact, so types derived from FieldElement or PropertyElement are
        /// refused.
        /// </summary>
        public override bool CanParent(Type type) {
            return type == typeof(FieldElement) || type == typeof(PropertyElement);
        }


        public override string DisplayName {
            get {
                if(this.reflectedType == null) {
                    return base.DisplayName;
                }

                return this.reflectedType.DisplayName;
            }
        }

        /// <summary>
        /// With a parent and no reflected type the name is built by hand, e.g. namespace
        /// "Shop.Data" and name "Order" give "Shop.Data.Order"; once resolved, the reflected full
        /// display name is used.
        /// </summary>
        public string FullName {
            get {
                if(this.Model == null || this.Parent == null) {
                    return this.Name;
                }

                if(this.reflectedType == null) {
                    return this.Parent.Name + "." + this.Name;
                }

                return this.reflectedType.FullDisplayName;
            }
        }

        /// <summary>
        /// Returns null unless the assembly, its reflected assembly and the namespace are all
        /// available; the lookup key is namespace name, a dot, then the given name.
        /// </summary>
        private IReflectedType GetReflectedType(string name) {
            if(this.Assembly == null || this.Assembly.ReflectedAssembly == null || this.Namespace == null) {
                return null;
            }

            return this.Assembly.ReflectedAssembly.GetType(this.Namespace.Name + "." + name);
        }

        public string Implements {
            get {
                return this.implements;
            }
        }

        public string Inherits {
            get {
                return this.inherits;
            }
        }

        /// <summary>
        /// Called after the name of this model element is changed allowing it to rename
        /// other model elements based on the name change.
        /// This method is optional.
        /// </summary>
        /// <param name="name">The new name.</param>
        protected override string OnRename(string name) {
            // Runs inside the Name setter's undo scope; when the new name resolves in the
            // assembly, the reflected type's Name is what gets stored, otherwise the typed name is
            // kept.
            IReflectedType reflectedType = this.GetReflectedType(name);

            if(reflectedType == null) {
                return name;
            }

            return reflectedType.Name;
        }

        /// <summary>
        /// Called to read any additional data for this model element.
        /// </summary>
        protected override void OnRead(XmlNode node) {
            base.OnRead(node);

            // Fields is optional on read; each child node becomes a FieldElement that joins this
            // element's Elements through its parent argument.
            if(node["Fields"] != null) {
                foreach(XmlNode fieldNode in node["Fields"]) {
                    new FieldElement(this.Model, this, fieldNode);
                }
            }

            foreach(XmlNode propertyNode in node["Properties"]) {
                new PropertyElement(this.Model, this, propertyNode);
            }
        }

        /// <summary>
        /// Updates the reflection data of this type element from the reflected assembly.
        /// </summary>
        protected override void UpdateReflectionDataCore() {
            // Looks up by NameKey, which derived types may override, rather than by the display
            // name.
            this.reflectedType = this.GetReflectedType(this.NameKey);

            // Clearing here drops base type and interface data left from an earlier successful
            // lookup.
            if(this.reflectedType == null) {
                this.ClearReflectionData();
                return;
            }

            string[] interfaces = new string[this.reflectedType.Interfaces.Length];

            for(int i = 0; i < this.reflectedType.Interfaces.Length; i++) {
                interfaces[i] = this.reflectedType.Interfaces[i].FullDisplayName;
            }

            // Two interfaces give "A, B"; none gives an empty string.
            this.implements = string.Join(", ", interfaces);

            // When the base type is null, baseType and inherits are cleared, so a base type found
            // by an earlier refresh does not remain.
            if(this.reflectedType.BaseType != null) {
                // OnWrite writes BaseClassId 0 when this lookup leaves baseType null.
                this.baseType = this.Model.FindTypeElement(this.reflectedType.BaseType);
                this.inherits = this.reflectedType.BaseType.FullDisplayName;
            }
            else {
                this.baseType = null;
                this.inherits = string.Empty;
            }
        }

        /// <summary>
        /// Called to have this model element write its data to the output stream.
        /// </summary>
        protected override void OnWrite(XmlWriter writer) {
            base.OnWrite(writer);
            // Without a resolved type only the common attributes and the Fields and Properties
            // sections are written.
            if(this.reflectedType != null) {
                writer.WriteAttributeString("BaseClassId", XmlConvert.ToString(this.baseType == null ? 0 : this.baseType.Id));

                // Writes one attribute per platform whose assembly file exists on disk, named
                // "Type" plus the platform id, holding the type's full name and the assembly's
                // display name.
                foreach(TargetPlatform platform in TargetPlatform.GetPlatforms()) {
                    string path = this.Assembly.GetPlatformPath(platform.PlatformId);

                    if(File.Exists(path)) {
                        string attributeName = string.Format("Type{0}", platform.PlatformId);
                        string attributeValue = this.reflectedType.FullName + ", " + AssemblyName.GetAssemblyName(path).ToString();

                        writer.WriteAttributeString(attributeName, attributeValue);
                    }
                }

                writer.WriteAttributeString("IsAbstract", XmlConvert.ToString(reflectedType.IsAbstract));
            }

            // Both sections are always written, even when empty.
            writer.WriteStartElement("Fields");
            foreach(FieldElement fieldElement in this.Elements.GetItems(typeof(FieldElement))) {
                fieldElement.Write(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Properties");
            foreach(PropertyElement propertyElement in this.Elements.GetItems(typeof(PropertyElement))) {
                propertyElement.Write(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Called to perform any additional validation. 
        /// </summary>
        protected override void ValidateCore() {
            // Type elements without a parent (such as system types created from a type) are not validated.
            this.UpdateReflectionData();

            if(this.Parent == null) {
                return;
            }

            // A fatal error here makes Validate skip any child validated later, because Validate
            // checks every ancestor for fatal errors.
            if(this.reflectedType == null) {
                string errorMessage = string.Format("The type '{0}' could not be found in the assembly.", this.FullName);
                AddError(ModelElementError.TypeNotFound, errorMessage, ErrorLevel.FatalError);
                return;
            }

            // Only concrete classes need a default constructor. Abstract classes and value types
            // are exempt. This comes before the rules check, which also refuses such a class.
            if(this.reflectedType.IsClass && this.reflectedType.IsAbstract == false && this.reflectedType.HasDefaultConstructor == false) {
                string errorMessage = string.Format("The type '{0}' has no default constructor.", this.reflectedType.FullDisplayName);
                AddError(ModelElementError.TypeHasNoDefaultConstructor, errorMessage);
                return;
            }

            if(this.reflectedType.CompliesPersistenceRules == false) {
                string errorMessage = string.Format("The type '{0}' does not comply with the Karvonite persistence rules [{1}].", this.FullName, this.reflectedType.RejectReason);
                AddError(ModelElementError.TypeNotSupported, errorMessage);
                return;
            }

            // A ClassElement must map to a reference type and a StructElement to a value type; a
            // mismatch is an ordinary error, not a fatal one.
            if(this is ClassElement && reflectedType.IsValueType == true) {
                string errorMessage = string.Format("'{0}': the type is a class in the persistence model but it is a structure in the compiled assembly.", this.reflectedType.FullDisplayName);
                AddError(ModelElementError.TypeClassMapsToStruct, errorMessage);
                return;
            }
            else if(this is StructElement && reflectedType.IsValueType == false) {
                string errorMessage = string.Format("'{0}': the type is a structure in the persistence model but it is a class in the compiled assembly.", this.reflectedType.FullDisplayName);
                AddError(ModelElementError.TypeStructMapsToClass, errorMessage);
                return;
            }

            // detect struct with no data members (no fields and no properties)
            if(reflectedType.IsValueType && Elements.Count == 0) {
                string errorMessage = string.Format("'{0}': must have at least one field or property.", reflectedType.FullDisplayName);
                AddError(
                    ModelElementError.TypeStructHasNoDataMembers,
                    errorMessage,
                    ErrorLevel.Warning
                );
                return;
            }
        }

        /// <summary>
        /// Null when the parent is not a NamespaceElement, which the constructor taking any
        /// ModelElement parent allows.
        /// </summary>
        public NamespaceElement Namespace {
            get {
                return this.Parent as NamespaceElement;
            }
        }

        public IReflectedType ReflectedType {
            get {
                return this.reflectedType;
            }
        }

        /// <summary>
        /// Returns the qualified name, so lists and debuggers show the same text as FullName.
        /// </summary>
        public override string ToString() {
            return this.FullName;
        }

    }
}
