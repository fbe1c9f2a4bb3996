/*
 * Base class for model members read from XML. The element's Id and Name attributes are read once,
 * at construction. If an attribute is missing, Attribute returns null and the constructor throws.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal abstract class PersistenceModelMember
	{
		internal readonly int Id;
		internal readonly String Name;
		internal readonly PersistenceModel PersistenceModel;

		internal PersistenceModelMember(PersistenceModel persistenceModel, XElement element)
		{
			this.PersistenceModel = persistenceModel;
			Id = XmlConvert.ToInt32(element.Attribute("Id").Value);
			Name = element.Attribute("Name").Value;
		}
	}
}
