/*
 * Groups the class and structure elements of one assembly under a namespace name. OnRead rebuilds
 * child class elements from the required Classes section and structure elements from the
 * Structures section when it is present. OnWrite always writes both sections, even when empty.
 * ValidateCore reports a fatal error when the loaded assembly does not contain this namespace
 * name.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a Namespace in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Namespace")]
    public sealed class NamespaceElement : ModelElement
    {
        #region "Construction"

        internal NamespaceElement(AssemblyElement parent)
            : base(parent)
        {
        }

        internal NamespaceElement(Model model, AssemblyElement parent, XmlNode node)
            : base(model, parent, node)
        {
        }

        #endregion //Construction


        #region "Overriden members"

        protected override void OnRead(XmlNode node)
        {
            base.OnRead(node);

            // A Classes section is expected in the node.
            XmlNode elements = node["Classes"];
            foreach (XmlNode child in elements)
            {
                new ClassElement(this.Model, this, child);
            }

            elements = node["Structures"];
            // Structures may be absent from the XML and is then skipped, so the namespace reads
            // with classes only.
            if (elements != null)
            {
                foreach (XmlNode child in elements)
                {
                    new StructElement(this.Model, this, child);
                }
            }
        }

        protected override void OnWrite(XmlWriter writer)
        {
            base.OnWrite(writer);

            // Both sections are written even when empty, so output written here always includes
            // Structures.
            writer.WriteStartElement("Classes");
            foreach (ClassElement e in this.Elements.GetItems(typeof(ClassElement)))
            {
                e.Write(writer);
            }
            writer.WriteEndElement();  //Classes
            writer.WriteStartElement("Structures");
            foreach (StructElement e in this.Elements.GetItems(typeof(StructElement)))
            {
                e.Write(writer);
            }
            writer.WriteEndElement();  //Structures
        }

        protected override void ValidateCore()
        {
            // A namespace without a parent is not checked.
            if (this.Parent == null)
            {
                return;
            }
            // If the assembly failed to load, nothing is reported here; the assembly element
            // reports that problem itself.
            if (this.Assembly.ReflectedAssembly != null)
            {
                // The name must match one of the reflected assembly's namespaces exactly.
                if (!this.Assembly.ReflectedAssembly.Namespaces.Contains(this.Name))
                {
                    string error = string.Format("The namespace '{0}' does not exist in the assembly.", this.Name);
                    this.AddError(ModelElementError.NamespaceNotFound,
                        error, ErrorLevel.FatalError);
                }
            }
        }

        #endregion //Overriden members


        #region "Public members"

        /// <summary>
        /// Gets the owner element.
        /// </summary>
        public AssemblyElement Assembly
        {
            get { return this.Parent as AssemblyElement; }
        }

        /// <summary>
        /// Determines whether the specified type can be parent.
        /// </summary>
        /// <param name="type">The type of the child element.</param>
        /// <returns>
        /// true if the specified element type is assignable to ModelElement.
        /// </returns>
        public override bool CanParent(Type type)
        {
            // Any TypeElement or subclass, such as ClassElement or StructElement, can be a child.
            return typeof(TypeElement).IsAssignableFrom(type);
        }

        #endregion //Public members

    }
}
