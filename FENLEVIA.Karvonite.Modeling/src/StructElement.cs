using System.Xml;
using System.ComponentModel;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a Structure in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Structure")]
    public sealed class StructElement : TypeElement
    {
        /// <summary>
        /// A structure always sits directly under a namespace; the data members it holds come from
        /// TypeElement.
        /// </summary>
        internal StructElement(NamespaceElement parent)
            : base(parent)
        {
        }

        internal StructElement(Model model, NamespaceElement parent, XmlNode node)
            : base(model, parent, node)
        {
        }
    }
}
