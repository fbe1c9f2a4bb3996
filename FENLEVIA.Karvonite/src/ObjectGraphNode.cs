/*
 * Two immutable holders. ObjectGraphNode ties an object to its PersistentClass and to a parent
 * object. SerializationContext pairs an object with its identity number and PersistentType. All
 * fields are readonly and set only in the constructors.
 */
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	internal sealed class ObjectGraphNode
	{
		internal readonly object Instance;
		internal readonly object Parent;
		internal readonly PersistentClass PersistentClass;

		internal ObjectGraphNode(object instance, PersistentClass persistentClass, object parent)
		{
			Instance = instance;
			PersistentClass = persistentClass;
			Parent = parent;
		}
	}

	internal struct SerializationContext
	{
		internal readonly object Instance;
		internal readonly int ObjectIdentity;
		internal readonly PersistentType PersistentType;

		internal SerializationContext(int objectIdentity, object instance, PersistentType persistentType)
		{
			ObjectIdentity = objectIdentity;
			Instance = instance;
			PersistentType = persistentType;
		}
	}
}
