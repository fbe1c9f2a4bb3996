/*
 * Describes the saved properties of a persistent type and sorts each one's type into a kind:
 * enumeration, built-in, structure, class, dictionary or collection. Each member subscribes to the
 * model's InitializingDataMembers event when it is built, and the handler does the sorting.
 * SetType must therefore be called before the model raises that event; otherwise memberType is
 * still null and the handler throws a NullReferenceException. A property finds its PropertyInfo by
 * name, passes the persistence rules and sets its type, all inside its constructor. Structures are
 * indexed by system type so they can be looked up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// A saved field or property. Its type kind is worked out only when the model raises
	/// InitializingDataMembers, after SetType has given it a type.
	/// </summary>
	internal abstract class PersistentDataMember : PersistenceModelMember
	{
		/// <summary>
		/// Set only when the kind is Dictionary or Collection, together with collectionItemInfo;
		/// for every other kind both fields stay null.
		/// </summary>
		private ConstructorInfo collectionConstructorInfo;
		private CollectionItemInfo[] collectionItemInfo;
		private static readonly Type genericCollectionType = typeof(ICollection<>);
		private static readonly Type genericDictionaryType = typeof(IDictionary<,>);
		private readonly PersistentType persistentType;

		/// <summary>
		/// Holds the built-in id for predefined types, which is negative (Int32 gives -9), 0 for
		/// enumerations, and otherwise the id passed back by the model's structure or class check.
		/// </summary>
		private int memberPersistableTypeId;
		private PersistentType memberPersistentType;
		private PredefinedType memberPredefinedType;
		private Type memberType;

		private CompliantTypeKind typeKind;

		internal abstract object GetValue(object instance);
		internal abstract void SetValue(object instance, object value);

		internal PersistentDataMember(PersistentType persistentType, XElement element) : base(persistentType.PersistenceModel, element)
		{
			this.persistentType = persistentType;
			// The base constructor subscribes before the derived constructor calls SetType. This
			// works because the handler reads memberType only when the event fires, not at
			// subscription.
			persistentType.PersistenceModel.InitializingDataMembers += (sender, args) => OnInitializing();
		}

		private void OnInitializing()
		{
			// Enum members take id 0, and none of their other type info is set.
			if (memberType.IsEnum)
			{
				// enumeration
				typeKind = CompliantTypeKind.Enumeration;
				memberPersistableTypeId = 0;
			}
			else
			{
				// Built-in types are checked before the structure test, so DateTime, Guid and the
				// other built-in types are never treated as structures.
				memberPredefinedType = PredefinedTypes.GetPredefinedType(memberType);
				if (memberPredefinedType != null)
				{
					// predefined type
					typeKind = CompliantTypeKind.PredefinedType;
					memberPersistableTypeId = memberPredefinedType.Id;
				}
				else if (memberType.IsValueType && (memberType.IsGenericType == false) && (memberType.IsArray == false))
				{
					// structure
					memberPersistentType = PersistenceModel.CheckPersistentStructure(memberType, out memberPersistableTypeId);
					typeKind = CompliantTypeKind.Structure;
				}
				else if (memberType.IsClass && (memberType.IsGenericType == false) && (memberType.IsArray == false))
				{
					// class
					memberPersistentType = PersistenceModel.CheckPersistentClass(memberType, out memberPersistableTypeId);
					typeKind = CompliantTypeKind.Class;
				}
				else
				{
					// compliant collection
					Type dictionaryType = PersistenceModelHelper.GetInterface(memberType, genericDictionaryType);
					// Dictionaries are checked before collections, because every IDictionary<K,V>
					// is also an ICollection<KeyValuePair<K,V>>.
					if (dictionaryType != null)
					{
						// The constructor is looked up on the member's own declared type, not on
						// the interface that was found.
						collectionConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(memberType);
						typeKind = CompliantTypeKind.Dictionary;
						// For a member that implements IDictionary<string, int>, itemTypes is
						// [string, int]; slot 0 describes the keys and slot 1 the values.
						Type[] itemTypes = dictionaryType.GetGenericArguments();
						collectionItemInfo = new CollectionItemInfo[2];
						collectionItemInfo[0] = new CollectionItemInfo(PersistenceModel, itemTypes[0]);
						collectionItemInfo[1] = new CollectionItemInfo(PersistenceModel, itemTypes[1]);
					}
					else
					{
						Type collectionType = PersistenceModelHelper.GetInterface(memberType, genericCollectionType);
						if (collectionType != null)
						{
							collectionConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(memberType);
							typeKind = CompliantTypeKind.Collection;
							// ICollection<T> has one generic argument, so slot 0 is the only item
							// description.
							Type itemType = collectionType.GetGenericArguments()[0];
							collectionItemInfo = new CollectionItemInfo[1];
							collectionItemInfo[0] = new CollectionItemInfo(PersistenceModel, itemType);
						}
						else
							PersistenceModel.ThrowInvalidModelException();
					}
				}
			}
		}

		internal ConstructorInfo CollectionConstructorInfo
		{
			get { return collectionConstructorInfo; }
		}

		internal CollectionItemInfo[] CollectionItemInfo
		{
			get { return collectionItemInfo; }
		}

		internal int MemberPersistableTypeId
		{
			get { return memberPersistableTypeId; }
		}

		internal PersistentType MemberPersistentType
		{
			get { return memberPersistentType; }
		}

		internal PredefinedType MemberPredefinedType
		{
			get { return memberPredefinedType; }
		}

		internal Type MemberType
		{
			get { return memberType; }
		}

		internal PersistentType PersistentType
		{
			get { return persistentType; }
		}

		/// <summary>
		/// The type can be set only once; a second call throws.
		/// </summary>
		internal void SetType(Type type)
		{
			// Guards the single assignment that OnInitializing depends on.
			if (memberType != null)
				throw new InvalidOperationException();
			memberType = type;
		}

		internal CompliantTypeKind TypeKind
		{
			get { return typeKind; }
		}
	}

	internal sealed class PersistentProperty : PersistentDataMember
	{
		internal readonly PropertyInfo PropertyInfo;

		internal PersistentProperty(PersistentType declaringType, XElement element) : base(declaringType, element)
		{
			// The model element's Name has to match a property declared on the owning type's
			// system type; a null result means the model names a property that does not exist.
			PropertyInfo = PersistenceModelHelper.GetDeclaredProperty(declaringType.SystemType, Name);
			if (PropertyInfo == null)
				PersistenceModel.ThrowInvalidModelException();

			Type invalidType;
			// Any reject reason other than None makes the whole model invalid.
			if (PersistenceRuleHelper.CanBePersistentProperty(PropertyInfo, out invalidType) != PersistentPropertyRejectReason.None)
				PersistenceModel.ThrowInvalidModelException();

			// The type is set last, so a property that fails either check never gets a type.
			SetType(PropertyInfo.PropertyType);
		}

		internal override object GetValue(object instance)
		{
			return PropertyInfo.GetValue(instance, null);
		}

		internal override void SetValue(object instance, object value)
		{
			// Read-only properties are skipped without any error when values are set.
			if (PropertyInfo.CanWrite)
				PropertyInfo.SetValue(instance, value, null);
		}
	}

	internal sealed class PersistentStructureCollection : PersistenceModelMemberCollection<PersistentStructure>
	{
		/// <summary>
		/// Built once in the constructor and never changed afterwards, so lookups reflect only the
		/// list as it was at construction.
		/// </summary>
		private readonly Dictionary<Type, PersistentStructure> itemsByType = new Dictionary<Type, PersistentStructure>();

		internal PersistentStructureCollection(IList<PersistentStructure> list) : base(list)
		{
			// Dictionary.Add throws if two structures share a system type.
			for (int i = 0; i < list.Count; i++)
				itemsByType.Add(list[i].SystemType, list[i]);
		}

		internal bool Contains(Type persistentType)
		{
			// Contains throws its own ArgumentNullException, which names the parameter.
			if (persistentType == null)
				throw new ArgumentNullException("persistentType");
			return itemsByType.ContainsKey(persistentType);
		}

		internal PersistentStructure Find(Type persistentType)
		{
			PersistentStructure result = null;
			// Unlike Contains, a null type here throws inside TryGetValue.
			itemsByType.TryGetValue(persistentType, out result);
			return result;
		}
	}
}
