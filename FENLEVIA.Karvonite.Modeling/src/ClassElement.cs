using System.Xml;
using System.ComponentModel;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a Class in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Class")]
    public sealed class ClassElement : TypeElement
    {
        /// <summary>
        /// A class always sits directly under a namespace; its members come from TypeElement.
        /// </summary>
        internal ClassElement(NamespaceElement parent)
            : base(parent)
        {
        }

        internal ClassElement(Model model, NamespaceElement parent, XmlNode node)
            : base(model, parent, node)
        {
        }
    }
}
