using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml.Linq;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// Persistent type for a class; its members include every field and property declared along its
	/// persistent base chain.
	/// </summary>
	internal sealed class PersistentClass : PersistentType
	{
		// Cached properties
		private ReadOnlyCollection<PersistentDataMember> allMembersCollection;
		private readonly Dictionary<int, PersistentDataMember> allMembers = new Dictionary<int, PersistentDataMember>();
		private PersistentClass baseClass;
		private readonly ConstructorInfo defaultConstructorInfo;
		private bool hasPersistentClasses;

		// Populated during initialization
		private PersistentFieldCollection fields;
		private PersistentPropertyCollection properties;

		/// <summary>
		/// Non-abstract classes must have a default constructor, otherwise the model is rejected
		/// here. The base class and the member lists are resolved later through the model's events.
		/// </summary>
		internal PersistentClass(PersistenceModel persistenceModel, XElement element)
			: base(persistenceModel, element, PersistentTypeKind.Class)
		{
			// Identify special constructors
			if(!this.SystemType.IsAbstract)
			{
				// If the class is not abstract, it must define a default constructor (private or public)
				this.defaultConstructorInfo = PersistenceModelHelper.GetDefaultConstructor(this.SystemType);
				if(this.defaultConstructorInfo == null)
				{
					PersistenceModel.ThrowInvalidModelException();
				}
			}

			// Get notified when the owning persistence model is about to finish its initialization process
			persistenceModel.InitializingPersistentTypes += ((object sender, EventArgs args) =>
			{
				// The base class is looked up only once all persistent types exist, so the lookup
				// can find a base declared after this class. It stays null when the base type is
				// not persistent, which ends the inheritance walks.
				this.baseClass = this.PersistenceModel.Classes.Find(this.SystemType.BaseType);
			});
			persistenceModel.InitializedPersistentTypes += ((object sender, EventArgs args) =>
			{
				// The member collections depend on baseClass, so they are built in the later
				// event, after every class has resolved its base.
				this.OnInitialized();
			});
		}

		private void InitializeFields()
		{
			// Walk the inheritance chain to find out all declared fields
			List<PersistentField> list = new List<PersistentField>();
			// Each class's fields are inserted at the front, last field first, so base-class fields
			// come first and each class's fields keep the order they were declared in.
			for (PersistentClass currentClass = this; currentClass != null; currentClass = currentClass.baseClass)
			{
				int count = currentClass.DeclaredFields.Count;
				for(int i = count - 1; i >= 0; i--)
				{
					list.Insert(0, currentClass.DeclaredFields[i]);
				}
			}

			// Populate the fields
			this.fields = new PersistentFieldCollection(list);
		}

		private void InitializeProperties()
		{
			// Walk the inheritance chain to find out all declared properties
			List<PersistentProperty> list = new List<PersistentProperty>();
			// Properties use the same front-insertion order as fields, so base-class properties
			// come first.
			for (PersistentClass currentClass = this; currentClass != null; currentClass = currentClass.baseClass)
			{
				int count = currentClass.DeclaredProperties.Count;
				for(int i = count - 1; i >= 0; i--)
				{
					list.Insert(0, currentClass.DeclaredProperties[i]);
				}
			}

			// Populate the properties
			this.properties = new PersistentPropertyCollection(list);
		}

		/// <summary>
		/// The fields come before the properties in AllMembers. Dictionary.Add throws if a field
		/// and a property, or members of two classes in the chain, share an Id.
		/// </summary>
		private void OnInitialized()
		{
			// Initialize declared fields and properties
			this.InitializeFields();
			this.InitializeProperties();

			// Find all data members
			this.allMembers.Clear();
			List<PersistentDataMember> list = new List<PersistentDataMember>();
			int fieldCount = this.fields.Count;
			for(int i = 0; i < fieldCount; i++)
			{
				this.allMembers.Add(this.fields[i].Id, this.fields[i]);
				list.Add(this.fields[i]);
			}

			int propertyCount = this.properties.Count;
			for(int i = 0; i < propertyCount; i++)
			{
				this.allMembers.Add(this.properties[i].Id, this.properties[i]);
				list.Add(this.properties[i]);
			}

			this.allMembersCollection = new ReadOnlyCollection<PersistentDataMember>(list);

			// Check if any member is persistent class
			foreach(PersistentDataMember member in this.allMembers.Values)
			{
				// This is true when any member holds a persistent class directly, as a collection
				// item, as a dictionary key or value, or may hold one inside a structure, also one
				// held as an item, key or value (the item kinds with a persistent type). The loop
				// stops at the first such member.
				this.hasPersistentClasses = member.TypeKind == CompliantTypeKind.Class || member.TypeKind == CompliantTypeKind.Structure ||
					(member.TypeKind == CompliantTypeKind.Collection && member.CollectionItemInfo[0].PersistentType != null) ||
					(member.TypeKind == CompliantTypeKind.Dictionary && (member.CollectionItemInfo[0].PersistentType != null || member.CollectionItemInfo[1].PersistentType != null));
				if(this.hasPersistentClasses)
				{
					break;
				}
			}
		}

		internal override ReadOnlyCollection<PersistentDataMember> AllMembers
		{
			get
			{
				// Return a collection with all declared fields and properties
				return this.allMembersCollection;
			}
		}

		/// <summary>
		/// Only non-abstract classes have a constructor cached. On an abstract class
		/// defaultConstructorInfo is null, so this throws.
		/// </summary>
		internal override object CreateInstance()
		{
			// Create an uninitialized instance
			return this.defaultConstructorInfo.Invoke(null);
		}

		internal PersistentFieldCollection Fields
		{
			get
			{
				return this.fields;
			}
		}

		/// <summary>
		/// Returns null for an unknown id rather than throwing.
		/// </summary>
		internal override PersistentDataMember GetMember(int id)
		{
			PersistentDataMember member;
			this.allMembers.TryGetValue(id, out member);
			return member;
		}

		internal bool HasPersistentClasses
		{
			get
			{
				return this.hasPersistentClasses;
			}
		}

		internal PersistentPropertyCollection Properties
		{
			get
			{
				return this.properties;
			}
		}
	}
}
