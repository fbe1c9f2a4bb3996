/*
 * Loads one assembly file in the reflection-only context, resolves its references, and turns its
 * types, fields and properties into serializable description objects for persistence modeling.
 * Reflect first sets the static DisplayManager language and format, because every description
 * object computes its display text once, in its constructor. It then resets the probe folders and
 * the reference table, loads the file and resolves each direct reference. Any later
 * reflection-only dependency load is also routed through the same resolver via the domain event.
 * ReflectedAssembly then builds one full ReflectedType per acceptable type, and each of those
 * builds ReflectedField, ReflectedProperty and leaf ReflectedType objects beneath it.
 * AssemblyReflector derives from MarshalByRefObject and the results are [Serializable], so a
 * caller in another application domain uses the reflector by reference and receives copies of the
 * results.
 */
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System;
using System.IO;
using System.Collections.ObjectModel;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite.Modeling
{		
	/// <summary>
	/// Each instance subscribes in its constructor to the current domain's
	/// ReflectionOnlyAssemblyResolve event. Dependency loads that the runtime cannot satisfy on its
	/// own, such as those GetTypes needs, then pass through ResolveAssemblyReference and are
	/// recorded in the same reference table as the direct references.
	/// </summary>
	public sealed class AssemblyReflector : MarshalByRefObject
	{
		/// <summary>
		/// Folders to probe, in order. Each Reflect call replaces them, and the resolve handler
		/// reads whatever the last call left here.
		/// </summary>
		readonly List<string> pathList = new List<string>();
		/// <summary>
		/// Keyed by assembly full name. Both Reflect's loop and the resolve handler write to it, so
		/// one AssemblyReference exists per full name, and a later resolution of the same name
		/// overwrites its path.
		/// </summary>
		readonly Dictionary<string, AssemblyReference> references = new Dictionary<string, AssemblyReference>();

		public AssemblyReflector()
		{
			AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += new ResolveEventHandler(ReflectionOnlyAssemblyResolveHandler);
		}

		/// <summary>
		/// Returns the loaded assembly or null, and records the outcome on the table entry. The
		/// path becomes the winning probe folder, the Global Assembly Cache marker text, or null
		/// when nothing loaded, which leaves Resolved false.
		/// </summary>
		Assembly ResolveAssemblyReference(AssemblyName assemblyName)
		{
			Assembly rv = null;
			string resolvedDirectory = null;
			AssemblyReference reference;
			
			// Reusing an existing entry means a name requested twice, for example once directly
			// and once through the handler, keeps a single entry whose path reflects the latest
			// attempt.
			if (!this.references.TryGetValue(assemblyName.FullName, out reference))
			{
				reference = new AssemblyReference(assemblyName);
				this.references.Add(assemblyName.FullName, reference);
			}

			// The Global Assembly Cache is tried first. Then folders are probed in the order given;
			// the first folder holding a loadable ".dll", then ".exe", of the simple name wins.
			// Version and public key are not compared against the file found.
			rv = ReflectionOnlyLoad(assemblyName);
			if (rv == null)
			{
				foreach (string path in this.pathList)
				{
					string fileName = Path.Combine(path, assemblyName.Name + ".dll");
					rv = ReflectionOnlyLoadFrom(fileName);

					if (rv == null)
					{
						// Path.ChangeExtension swaps only the last extension, so "My.Lib.dll"
						// becomes "My.Lib.exe" and a dotted simple name survives intact.
						rv = ReflectionOnlyLoadFrom(Path.ChangeExtension(fileName, ".exe"));
					}
					if (rv != null)
					{
						resolvedDirectory = path;
						break;
					}
				}
			}
			if (rv == null)
			{
				// Clears any path set by an earlier successful resolution of the same full name,
				// so Resolved reports only the latest attempt.
				reference.SetPath(null);
			}
			else
			{
				// resolvedDirectory stays null when the Global Assembly Cache supplied the assembly.
				reference.SetPath(resolvedDirectory == null ? "(Global Assembly Cache)" : resolvedDirectory);
			}
			return rv;
		}

		/// <summary>
		/// e.Name is the requested assembly's display name, parsed back into an AssemblyName.
		/// Returning null tells the runtime the assembly could not be supplied.
		/// </summary>
		Assembly ReflectionOnlyAssemblyResolveHandler(object sender, ResolveEventArgs e)
		{
			return this.ResolveAssemblyReference(new AssemblyName(e.Name));
		}

		/// <summary>
		/// Any exception is mapped to null, so a failed cache load simply moves on to folder
		/// probing.
		/// </summary>
		static Assembly ReflectionOnlyLoad(AssemblyName assemblyName)
		{
			try
			{
				return Assembly.ReflectionOnlyLoad(assemblyName.FullName);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Any exception, including a missing file or a bad image, becomes null, so the probe loop
		/// can go on to the next extension or folder.
		/// </summary>
		static Assembly ReflectionOnlyLoadFrom(string assemblyFile)
		{
			try
			{
				return Assembly.ReflectionOnlyLoadFrom(assemblyFile);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null with exceptionMessage set when the main file cannot be loaded; otherwise
		/// the message is empty. The static display settings are set before anything is built,
		/// because every description object fixes its display names at construction.
		/// </summary>
		public IReflectedAssembly Reflect(string assemblyFile, IEnumerable<string> paths, out string exceptionMessage, 
            MemberDisplayFormat memberDisplayFormat, Language language)
		{
            DisplayManager.MemberDisplayFormat = memberDisplayFormat;
            DisplayManager.Language = language;
			Assembly assembly = null;
			exceptionMessage = string.Empty;
			// Clearing both collections keeps references and probe folders from a previous call
			// out of this result.
			this.references.Clear();
			this.pathList.Clear();
			this.pathList.AddRange(paths);

			try
			{
				assembly = Assembly.ReflectionOnlyLoadFrom(assemblyFile);
			}
			catch (Exception ex)
			{
				exceptionMessage = ex.Message;
				return null;
			}
			foreach (AssemblyName assemblyName in assembly.GetReferencedAssemblies())
			{
				// ResolveAssemblyReference both attempts the load and creates or updates the entry
				// for this full name.
				Assembly resolvedAssembly = this.ResolveAssemblyReference(assemblyName);

				if (!this.references.ContainsKey(assemblyName.FullName))
				{
					AssemblyReference reference = new AssemblyReference(assemblyName);

					if (resolvedAssembly != null)
					{
						reference.SetPath(resolvedAssembly.Location);
					}
					this.references.Add(assemblyName.FullName, reference);
				}
			}
			// ReflectedAssembly copies these values into its own list when it is constructed.
			// Entries the handler adds afterwards, including those added while that constructor's
			// GetTypes runs, do not appear in its References.
			return new ReflectedAssembly(assembly, this.references.Values);
		}
	}

	/// <summary>
	/// A serializable snapshot of one loaded assembly. Types and namespaces are filled only when
	/// every recorded reference resolved; otherwise Types yields nothing, Namespaces stays null and
	/// IsSystemAssembly stays false.
	/// </summary>
	[Serializable]
	internal sealed class ReflectedAssembly : IReflectedAssembly
	{
		readonly AssemblyName assemblyName;
        readonly bool hasUnresolvedReferences;
        bool isSystemAssembly;
		readonly string location;
		readonly string name;
      	readonly Dictionary<string, IReflectedType> reflectedTypes = new Dictionary<string, IReflectedType>();
		ReadOnlyCollection<string> namespaces;
        readonly List<AssemblyReference> references;

		internal ReflectedAssembly(Assembly assembly, IEnumerable<AssemblyReference> references)
		{
			this.references = new List<AssemblyReference>(references);
			// The count runs over the caller's collection rather than the copy, but both hold the
			// same entries at this point; a single unresolved entry is enough.
			this.hasUnresolvedReferences = references.Count(reference => !reference.Resolved) > 0;
			this.assemblyName = assembly.GetName();
			this.location = assembly.Location;
			this.name = assembly.FullName.Split(new char[] { ',' })[0];

			if (!this.hasUnresolvedReferences)
			{
                this.isSystemAssembly = PersistenceRuleHelper.IsSystemAssembly(assembly);
				this.PopulateTypes(assembly);
			}
		}

		public AssemblyName AssemblyName
		{
			get {return this.assemblyName;}
		}

		/// <summary>
		/// Looks up by exact Type.FullName, so a nested type is keyed as "Ns.Outer+Inner". Returns
		/// null for a name that is absent or was filtered out by CanPopulateType.
		/// </summary>
		public IReflectedType GetType(string fullName)
		{
			if (fullName == null)
			{
				throw new ArgumentNullException("fullName");
			}
			IReflectedType reflectedType;

			this.reflectedTypes.TryGetValue(fullName, out reflectedType);
			return reflectedType;
		}

		public bool HasUnresolvedReferences
		{
			get {return this.hasUnresolvedReferences;}
		}

        public bool IsSystemAssembly
        {
            get { return this.isSystemAssembly; }
        }

		public string Location
		{
			get {return this.location;}
		}

		public string Name
		{
			get {return this.name;}
		}

		public ReadOnlyCollection<string> Namespaces
		{
			get {return this.namespaces;}
		}

		public IEnumerable<AssemblyReference> References
		{
			get {return this.references;}
		}

		/// <summary>
		/// Iterates the dictionary lazily on each enumeration. The dictionary is filled only in the
		/// constructor, so enumeration never sees it change.
		/// </summary>
		public IEnumerable<IReflectedType> Types
		{
			get 
            {
                foreach (IReflectedType type in this.reflectedTypes.Values)
                {
                    yield return type;
                }
            }
		}

        /// <summary>
        /// Types whose only problem is a missing default constructor are still listed, and their
        /// ReflectedType records that reason. Any other reject reason leaves the type out of Types,
        /// Namespaces and GetType altogether.
        /// </summary>
        static bool CanPopulateType(Type type)
        {
            switch (PersistenceRuleHelper.CanBePersistentType(type))
            {
                case PersistentTypeRejectReason.None:
                case PersistentTypeRejectReason.NoDefaultConstructor:
                    return true;
                
                default:
                    return false;
            }
        }

		/// <summary>
		/// Every type GetTypes returns is checked, including nested and non-public ones. Namespaces
		/// are gathered only from accepted types and then sorted with string.Compare, which uses
		/// the current culture. Types in the global namespace contribute null, and null sorts
		/// before every string, so it becomes the first entry.
		/// </summary>
		void PopulateTypes(Assembly assembly)
		{
			HashSet<string> namespaceSet = new HashSet<string>();
			Type[] types = assembly.GetTypes();

			foreach (Type type in types)
			{
                if (!CanPopulateType(type)) continue;

                this.reflectedTypes.Add(type.FullName, new ReflectedType(type, false));
				if (!namespaceSet.Contains(type.Namespace))
				{
					namespaceSet.Add(type.Namespace);
				}
			}
			List<string> namespaceList = new List<string>(namespaceSet);
			namespaceList.Sort((x,y) => string.Compare(x, y));
			this.namespaces = new ReadOnlyCollection<string>(namespaceList);
		}
	}

	/// <summary>
	/// Describes one type. A non-leaf instance, built for each accepted assembly type, also gets a
	/// leaf for its base type plus leaf descriptions of its interfaces, declared fields and
	/// declared properties. A leaf instance, used for member, base, interface and element types,
	/// leaves those members null. This stops the description from walking the whole type graph.
	/// </summary>
	[Serializable]
	internal class ReflectedType : IReflectedType, IPersistenceRulesCompliance
	{
		string assemblyName;
        string assemblyQualifiedName;
        IReflectedType baseType;
        string[] baseTypes;
		IReflectedType collectionItemType;
        IReflectedField[] declaredFields;
        IReflectedProperty[] declaredProperties;
		IReflectedType dictionaryKeyType;
		IReflectedType dictionaryValueType;
		string displayName;
		bool hasDefaultConstructor;
        IReflectedType[] interfaces;
		InheritanceModifier inheritanceModifier;
		bool isAbstract;
        bool isClass;
		bool isPublic;
		bool isValueType;
		string fullName;
		string fullDisplayName;
        string name;
		string namespace_;
		TypeKind persistableTypeKind;
		string rejectReason;

		/// <summary>
		/// The reject reason is evaluated for leaves too, so a field's type can report its own
		/// compliance.
		/// </summary>
		internal ReflectedType(Type type, bool leaf)
		{
			if (!leaf 
				&& type.BaseType != null)
			{
				this.baseType = new ReflectedType(type.BaseType, true);
			}
            PersistentTypeRejectReason rejectReasonResult = PersistenceRuleHelper.CanBePersistentType(type);
            if (rejectReasonResult != PersistentTypeRejectReason.None)
            {
				this.rejectReason = rejectReasonResult.ToString();
			}
			this.Populate(type, leaf);
		}

		public string AssemblyName
		{
            get { return this.assemblyName; }
		}

        public string AssemblyQualifiedName            
        {
            get { return this.assemblyQualifiedName; }
        }

        public IReflectedType BaseType
        {
            get { return this.baseType; }
        }

        public string[] BaseTypes
        {
            get { return this.baseTypes; }
        }

		public IReflectedType CollectionItemType
		{
			get {return this.collectionItemType;}
		}

		public bool CompliesPersistenceRules
		{
			get {return this.rejectReason == null;}
		}

		public IReflectedField[] DeclaredFields
		{
			get {return this.declaredFields;}
		}

		public IReflectedProperty[] DeclaredProperties
		{
			get { return this.declaredProperties;}
		}

		public IReflectedType DictionaryKeyType
		{
			get {return this.dictionaryKeyType;}
		}

		public IReflectedType DictionaryValueType
		{
			get {return this.dictionaryValueType;}
		}

		public string DisplayName
		{
            get { return this.displayName; }
		}

		public string FullDisplayName
		{
            get { return this.fullDisplayName; }
		}

        public string FullName
        {
            get { return this.fullName; }
        }

		/// <summary>
		/// Linear, case-sensitive search by exact name. Returns null when the name is absent or the
		/// instance is a leaf.
		/// </summary>
		public IReflectedField GetDeclaredField(string name)
		{
			if (this.declaredFields != null)
			{
				foreach (IReflectedField field in this.declaredFields)
				{
					if (field.Name == name)
					{
						return field;
					}
				}
			}
			return null;
		}

		public IReflectedProperty GetDeclaredProperty(string name)
		{
			if (this.declaredProperties != null)
			{
				foreach (IReflectedProperty property in this.declaredProperties)
				{
					if (property.Name == name)
					{
						return property;
					}
				}
			}
			return null;
		}
		public bool HasDefaultConstructor
		{
			get {return this.hasDefaultConstructor;}
		}

		public InheritanceModifier InheritanceModifier
		{
			get {return this.inheritanceModifier;}
		}

		public IReflectedType[] Interfaces
		{
            get { return this.interfaces; }
		}

		public bool IsAbstract
		{
            get { return this.isAbstract; }
		}

		public bool IsClass
		{
            get { return this.isClass; }
		}

		public bool IsPublic
		{
            get { return this.isPublic; }
		}

		public bool IsValueType
		{
            get { return this.isValueType; }
		}

        public string Name
        {
            get { return this.name; }
        }

		public string Namespace
		{
            get { return this.namespace_; }
		}

		public TypeKind PersistableTypeKind
		{
            get { return this.persistableTypeKind; }
		}

		public string RejectReason
		{
            get { return this.rejectReason; }
		}

		/// <summary>
		/// Returns this instance rather than a new one when a collection or dictionary names its
		/// own type as an argument. For example, a class implementing ICollection of itself gets
		/// itself as CollectionItemType instead of recursing without end.
		/// </summary>
		IReflectedType EnsureReflectedType(Type mainType, Type newType)
		{
			if (newType != mainType)
			{
				return new ReflectedType(newType, true);
			}
			else
			{
				return this;
			}
		}

        /// <summary>
        /// Walks from the immediate base up to the root, nearest first, formatting each as
        /// "FullName,SimpleAssemblyName". A class deriving directly from System.Object yields one
        /// entry. Interfaces and System.Object itself yield an empty array.
        /// </summary>
        string[] GetBaseTypes(Type type)
        {
            List<string> baseTypes = new List<string>();

            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                baseTypes.Add(string.Format("{0},{1}", baseType.FullName, baseType.Assembly.GetName().Name));
            }
            return baseTypes.ToArray();
        }

		/// <summary>
		/// The abstract-and-sealed check must come first, because a C# static class is emitted with
		/// both flags and would otherwise be reported as Sealed.
		/// </summary>
		InheritanceModifier GetInheritanceModifier(Type type)
		{
			if(type.IsAbstract && type.IsSealed)
			{
				return InheritanceModifier.Static;
			}
			if(type.IsSealed)
			{
				return InheritanceModifier.Sealed;
			}
			if(type.IsAbstract)
			{
				return InheritanceModifier.Abstract;
			}
			return InheritanceModifier.None;
		}

		/// <summary>
		/// GetInterface matches by the generic definition's name, so the returned type is the
		/// constructed interface, for example IDictionary&lt;String, Int32&gt;, whose arguments are
		/// read below. If a type implements the same generic interface with two different
		/// arguments, GetInterface throws AmbiguousMatchException.
		/// </summary>
		void Populate(Type type, bool leaf)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
            Type dictionaryType = type.GetInterface(typeof(IDictionary<,>).FullName);
            Type collectionType = type.GetInterface(typeof(ICollection<>).FullName);

			this.assemblyName = type.Assembly.GetName().Name;
            this.assemblyQualifiedName = type.AssemblyQualifiedName;
			this.fullName = type.FullName;
            this.name = type.Name;
			this.namespace_ = type.Namespace;
            this.displayName = DisplayManager.GetDisplayName(type, false);
            this.fullDisplayName = DisplayManager.GetDisplayName(type, true);
			// Arrays have no parameterless constructor, so they are counted as constructible on
			// their own.
			this.hasDefaultConstructor = type.IsArray || PersistenceModelHelper.GetDefaultConstructor(type) != null;
            this.isAbstract = type.IsAbstract;
			// Only single-dimension arrays count as collections; an int[,] falls through to the
			// later checks.
			bool isSingleDimensionArray = type.IsArray && type.GetArrayRank() == 1;
            bool isDictionary = dictionaryType != null;
            // A dictionary also implements ICollection of KeyValuePair, so without the dictionary
            // exclusion a Dictionary<String, Int32> would be classified as a collection of pairs.
            bool isCollection = !isSingleDimensionArray && !isDictionary && collectionType != null;
            this.isClass = type.IsClass;
			this.isPublic = type.IsPublic;
            this.isValueType = type.IsValueType;
            // Order decides the kind. Enums are value types, so they must be tested before
            // Structure. Dictionaries must be tested before collections. Interfaces are neither
            // classes nor value types, so one that is not a collection or dictionary ends as None.
            if (type.IsEnum)
            {
                this.persistableTypeKind = TypeKind.Enumeration;
            }
            else if (isDictionary)
            {
                this.persistableTypeKind = TypeKind.Dictionary;
            }
            else if (isSingleDimensionArray || isCollection)
            {
                this.persistableTypeKind = TypeKind.Collection;
            }
            else if (PredefinedTypes.IsPredefinedType(type))
            {
                this.persistableTypeKind = TypeKind.PredefinedType;
            }
            else if (this.isValueType)
            {
                this.persistableTypeKind = TypeKind.Structure;
            }
            else if (this.isClass)
            {
                this.persistableTypeKind = TypeKind.Class;
            }
            else
            {
                this.persistableTypeKind = TypeKind.None;
            }

            // Item, key and value types are set only for these two kinds and stay null otherwise.
            switch (this.persistableTypeKind)
            {
                case TypeKind.Collection:
                    this.collectionItemType = this.EnsureReflectedType(type, collectionType.GetGenericArguments()[0]);
                    break;

                case TypeKind.Dictionary:
                    Type[] dictionaryArgs = dictionaryType.GetGenericArguments();
                    this.dictionaryKeyType = this.EnsureReflectedType(type, dictionaryArgs[0]);
                    this.dictionaryValueType = this.EnsureReflectedType(type, dictionaryArgs[1]);
                    break;
            }

			// Base type names and the inheritance modifier are computed for leaves as well.
			this.baseTypes = this.GetBaseTypes(type);
            this.inheritanceModifier = this.GetInheritanceModifier(type);

			// For leaves these arrays stay null, so DeclaredFields, DeclaredProperties and
			// Interfaces return null, and the GetDeclared lookups return null.
			if(!leaf)
			{
				this.PopulateInterfaces(type);
				this.PopulateDeclaredFields(type);
				this.PopulateDeclaredProperties(type);
			}
		}

		/// <summary>
		/// Each field becomes a ReflectedField, which evaluates its own persistence rules and
		/// builds a leaf description of its type.
		/// </summary>
		void PopulateDeclaredFields(Type type)
		{
			List<IReflectedField> fields = new List<IReflectedField>();

			foreach(FieldInfo field in PersistenceModelHelper.GetDeclaredFields(type))
			{
				fields.Add( new ReflectedField(field) );
			}
			this.declaredFields = fields.ToArray();
		}

		void PopulateDeclaredProperties(Type type)
		{
			List<IReflectedProperty> properties = new List<IReflectedProperty>();

			foreach(PropertyInfo property in PersistenceModelHelper.GetDeclaredProperties(type))
			{
				properties.Add( new ReflectedProperty(property) );
			}
			this.declaredProperties = properties.ToArray();
		}

        /// <summary>
        /// GetInterfaces includes interfaces inherited from base types and other interfaces, not
        /// only those declared directly. Each one becomes a leaf.
        /// </summary>
        void PopulateInterfaces(Type type)
        {
            List<IReflectedType> interfaces = new List<IReflectedType>();

            foreach (Type interfaceType in type.GetInterfaces())
            {
                interfaces.Add( new ReflectedType(interfaceType, true) );
            }
            this.interfaces = interfaces.ToArray();
        }

		/// <summary>
		/// Returns the namespace-qualified display name, in the language set by the last Reflect
		/// call.
		/// </summary>
		public override string ToString()
		{
            return this.fullDisplayName;
		}
	}

	/// <summary>
	/// Describes one field. RejectReason is null when the field complies. For an unsupported type,
	/// item, key or value, it is a label followed by IsTypeSupported's result in parentheses, such
	/// as "Field Type (X)". Any other failure uses the plain enum name.
	/// </summary>
	[Serializable]
	internal sealed class ReflectedField : IReflectedField, IReflectedDataMember, IPersistenceRulesCompliance
	{
        readonly MemberAccessModifier accessModifier;
		readonly string displayName;
		readonly IReflectedType fieldType;
		readonly bool isLiteral;
		readonly string name;
		readonly string rejectReason;
		internal ReflectedField(FieldInfo fieldInfo)
		{
			Type rejectType;
			var rejectReasonResult = PersistenceRuleHelper.CanBePersistentField(fieldInfo, out rejectType);
            if (rejectReasonResult != PersistentFieldRejectReason.None)
			{
				switch (rejectReasonResult)
				{
                    case PersistentFieldRejectReason.UnsupportedCollectionItemType:
						// rejectType is the offending generic argument reported by
						// CanBePersistentField. The UnsupportedType case below uses the field's
						// own type instead.
						this.rejectReason = string.Format("Collection Item Type ({0})", 
				            PersistenceRuleHelper.IsTypeSupported(rejectType, 
                            PersistenceRuleContext.DataMember).ToString());
						break;
                    
                    case PersistentFieldRejectReason.UnsupportedDictionaryKeyType:
                        this.rejectReason = string.Format("Dictionary Key Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(rejectType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;

                    case PersistentFieldRejectReason.UnsupportedDictionaryValueType:
                        this.rejectReason = string.Format("Dictionary Value Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(rejectType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;
                    
                    case PersistentFieldRejectReason.UnsupportedType:
                        this.rejectReason = string.Format("Field Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(fieldInfo.FieldType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;
                    
                    default:
                        this.rejectReason = rejectReasonResult.ToString();
						break;
				}
			}
            // Name and fieldType must be set before GetDisplayName(this), which reads Name and
            // FieldType.DisplayName.
            this.accessModifier = this.GetMemberAccessModifier(fieldInfo);
			this.fieldType = new ReflectedType(fieldInfo.FieldType, true);
			this.isLiteral = fieldInfo.IsLiteral;
			this.name = fieldInfo.Name;
			this.displayName = DisplayManager.GetDisplayName(this);
		}

		/// <summary>
		/// Tests the access flags in turn and maps them onto the modifier enum; anything not
		/// matched ends as Public.
		/// </summary>
		MemberAccessModifier GetMemberAccessModifier(FieldInfo fieldInfo)
		{
			if(fieldInfo.IsFamily)
            {
                return MemberAccessModifier.Protected;
            }
            if(fieldInfo.IsFamilyOrAssembly)
			{
				return MemberAccessModifier.ProtectedInternal;
			}
			if(fieldInfo.IsPrivate)
			{
				return MemberAccessModifier.Private;
			}
			if(fieldInfo.IsAssembly)
			{
				return MemberAccessModifier.Internal;
			}
			return MemberAccessModifier.Public;
		}

		public MemberAccessModifier AccessModifier
		{
			get {return this.accessModifier;}
		}

		public bool CompliesPersistenceRules
		{
			get {return this.rejectReason == null;}
		}

		public string DisplayName
		{
			get {return this.displayName;}
		}

		public IReflectedType FieldType
		{
			get {return this.fieldType;}
		}

		public bool IsLiteral
		{
			get
			{
				return this.isLiteral;
			}
		}

		public string Name
		{
			get {return this.name;}
		}

		public string RejectReason
		{
			get {return this.rejectReason;}
		}
	}

	/// <summary>
	/// Path holds a probe folder, the Global Assembly Cache marker, or null. Resolved only tests
	/// Path for null.
	/// </summary>
	[Serializable]
	public sealed class AssemblyReference
	{
		AssemblyName assemblyName;
		string path;

		public AssemblyReference(AssemblyName assemblyName)
		{
			this.assemblyName = assemblyName;
		}

		internal void SetPath(string path)
		{
			this.path = path;
		}

		public AssemblyName AssemblyName
		{
			get{return this.assemblyName;}
		}

		public string Path
		{
			get{return path;}
		}

		public bool Resolved
		{
			get{return this.path != null;}
		}
	}


	/// <summary>
	/// In this file's implementations, CompliesPersistenceRules is true exactly when RejectReason
	/// is null.
	/// </summary>
	public interface IPersistenceRulesCompliance
	{
		bool CompliesPersistenceRules{get;}

		string RejectReason{get;}
	}

    /// <summary>
    /// Formatting settings shared by everything in the application domain. Each Reflect call
    /// overwrites them, and display names are fixed when an object is built. Objects created
    /// earlier keep their old text, and objects created later follow the new settings.
    /// </summary>
    static class DisplayManager
    {
        public static Language Language { get; set; }
        public static MemberDisplayFormat MemberDisplayFormat { get; set; }

        /// <summary>
        /// Only C# gets an accessor block; every other language gets an empty string, which the
        /// caller trims away. The final branch covers write-only properties.
        /// </summary>
        static string GetAccessorsSignature(IReflectedProperty property)
        {
            if (property.CanRead && property.CanWrite)
            {
                switch (Language)
                {
                    case Language.CSharp:
                        return "{ get; set; }";

                    default:
                        return string.Empty;
                }
            }
            else if (property.CanRead && !property.CanWrite)
            {
                switch (Language)
                {
                    case Language.CSharp:
                        return "{ get; }";

                    default:
                        return string.Empty;
                }
            }
            else
            {
                switch (Language)
                {
                    case Language.CSharp:
                        return "{ set; }";

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Separates a member name from its type. For an Int32 field named Count this gives "Count
        /// : Int32" in C# and "Count As Int32" otherwise. Type display names come from Type.Name,
        /// so they read "Int32", not "int".
        /// </summary>
        static string GetMemberTypeSeparator()
        {
            switch (Language)
            {
                case Language.CSharp:
                    return " : ";

                default:
                    return  " As ";
            }
        }

        static string GetTypeArgumentClosedToken()
        {
            switch (Language)
            {
                case Language.CSharp:
                    return ">";

                default:
                    return ")";
            }
        }

        static string GetTypeArgumentOpenToken()
        {
            switch (Language)
            {
                case Language.CSharp:
                    return "<";

                default:
                    return "(Of ";
            }
        }

        /// <summary>
        /// The Name format shows only the field name; every other format appends the separator and
        /// the type's display name.
        /// </summary>
        public static string GetDisplayName(IReflectedField field)
        {
            switch (MemberDisplayFormat)
            {
                case MemberDisplayFormat.Name:
                    return field.Name;

                default:
                    return field.Name + GetMemberTypeSeparator() + field.FieldType.DisplayName;
            }
        }

        /// <summary>
        /// The default branch adds accessors, giving for example "Items { get; set; } :
        /// List&lt;String&gt;" in C#. In any other language the accessors are empty, and Trim
        /// removes the trailing space, so the result is "Items As List(Of String)".
        /// </summary>
        public static string GetDisplayName(IReflectedProperty property)
        {
            switch (MemberDisplayFormat)
            {
                case MemberDisplayFormat.Name:
                    return property.Name;

                case MemberDisplayFormat.NameAndType:
                    return property.Name + GetMemberTypeSeparator() + property.PropertyType.DisplayName;

                default:
                    string signature = (property.Name + " " + GetAccessorsSignature(property)).Trim();
                    return signature + GetMemberTypeSeparator() + property.PropertyType.DisplayName;
            }
        }

        /// <summary>
        /// Builds a name from Type.Name, prefixed with the namespace when fullName is set. A
        /// global-namespace type then starts with ".", and a nested type shows no declaring type.
        /// Type arguments are formatted recursively. For Dictionary&lt;String, Int32&gt; with
        /// fullName, the C# result is "System.Collections.Generic.Dictionary&lt;System.String,
        /// System.Int32&gt;". In Visual Basic without fullName it is "Dictionary(Of String,
        /// Int32)", and "String[]" becomes "String()".
        /// </summary>
        public static string GetDisplayName(Type type, bool fullName)
        {
            string name = type.Name;

            if (fullName)
            {
                name = type.Namespace + "." + name;
            }
            if (Language == Language.VisualBasic)
            {
                name = name.Replace("[]", "()");
            }
            if (type.IsGenericType)
            {
                // Strips the generic arity suffix from the reflected name, e.g. "Dictionary`2"
                // becomes "Dictionary". A type nested in a generic class may have no suffix.
                name = name.Split('`')[0];
                string typeArgumentOpenToken = GetTypeArgumentOpenToken();
                string typeArgumentClosedToken = GetTypeArgumentClosedToken();
                Type[] genericArguments = type.GetGenericArguments();
                string[] arguments = new string[genericArguments.Length];
                int index = 0;

                foreach (Type typeArgument in genericArguments)
                {
                    arguments[index] = GetDisplayName(typeArgument, fullName);
                    index++;
                }
                return name + typeArgumentOpenToken + string.Join(", ", arguments) + typeArgumentClosedToken;
            }
            return name;
        }

        /// <summary>
        /// In Visual Basic, Static and Sealed both map to NotInheritable, and every other non-None
        /// value maps to MustInherit. Elsewhere the lower-cased enum name is used, such as
        /// "sealed", and None gives an empty string.
        /// </summary>
        public static string GetInheritanceModifier(InheritanceModifier inheritanceModifier)
        {
            switch (Language)
            {
                case Language.VisualBasic:
                    switch (inheritanceModifier)
                    {
                        case InheritanceModifier.None:
                            return string.Empty;

                        case InheritanceModifier.Static:
                        case InheritanceModifier.Sealed:
                            return "NotInheritable";

                        default:
                            return "MustInherit";
                    }

                default:
                    return inheritanceModifier != InheritanceModifier.None ? inheritanceModifier.ToString().ToLower() : string.Empty;
            }
        }

        /// <summary>
        /// Visual Basic renames Internal to "Friend" and ProtectedInternal to "Protected Friend",
        /// keeping other enum names as they are, such as "Private". Elsewhere ProtectedInternal
        /// gets its two-word form, and other names are lower-cased, such as "public".
        /// </summary>
        public static string GetMemberAccessModifier(MemberAccessModifier accessModifier)
        {
            switch (Language)
            {
                case Language.VisualBasic:
                    return accessModifier == MemberAccessModifier.Internal ? "Friend" :
                        accessModifier == MemberAccessModifier.ProtectedInternal ? "Protected Friend" :
                        accessModifier.ToString();

                default:
                    return accessModifier == MemberAccessModifier.ProtectedInternal ? "protected internal" :
                        accessModifier.ToString().ToLower();
            }
        }

        /// <summary>
        /// Only Public and Internal get Visual Basic spellings. Any other value, in any language,
        /// falls through to the lower-cased enum name.
        /// </summary>
        public static string GetTypeAccessModifier(TypeAccessModifier accessModifier)
        {
            switch (Language)
            {
                case Language.VisualBasic:
                    switch (accessModifier)
                    {
                        case TypeAccessModifier.Public:
                            return "Public";

                        case TypeAccessModifier.Internal:
                            return "Friend";
                    }
                    break;
            }
            return accessModifier.ToString().ToLower();
        }

        /// <summary>
        /// Anything that is not a class, including interfaces and enums, is shown as a structure.
        /// </summary>
        public static string GetTypeKind(IReflectedType reflectedType)
        {
            switch(Language)
            {
                case Language.VisualBasic:
                    return reflectedType.IsClass ? "Class" : "Structure";

                default:
                    return reflectedType.IsClass ? "class" : "struct";
            }
        }
    }

    /// <summary>
    /// Describes one property. RejectReason follows the same rules as for fields, with "Property
    /// Type" as the label for the property's own type.
    /// </summary>
    [Serializable]
    internal sealed class ReflectedProperty : IReflectedProperty, IReflectedDataMember, IPersistenceRulesCompliance
    {		
		MemberAccessModifier accessModifier;
        string accessors = string.Empty;
        bool canRead;
        bool canWrite;
		string displayName;
		InheritanceModifier inheritanceModifier;
        string name;
		IReflectedType propertyType;
        readonly string rejectReason;
		internal ReflectedProperty(PropertyInfo propertyInfo)
		{
			Type rejectType;
			var rejectReasonResult = PersistenceRuleHelper.CanBePersistentProperty(propertyInfo, out rejectType);
			if (rejectReasonResult != PersistentPropertyRejectReason.None)
			{
				switch (rejectReasonResult)
				{
                    case PersistentPropertyRejectReason.UnsupportedCollectionItemType:
						this.rejectReason = string.Format("Collection Item Type ({0})", 
				            PersistenceRuleHelper.IsTypeSupported(rejectType, 
                            PersistenceRuleContext.DataMember).ToString());
						break;
                    
                    case PersistentPropertyRejectReason.UnsupportedDictionaryKeyType:
                        this.rejectReason = string.Format("Dictionary Key Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(rejectType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;

                    case PersistentPropertyRejectReason.UnsupportedDictionaryValueType:
                        this.rejectReason = string.Format("Dictionary Value Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(rejectType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;
                    
                    case PersistentPropertyRejectReason.UnsupportedType:
                        this.rejectReason = string.Format("Property Type ({0})",
				            PersistenceRuleHelper.IsTypeSupported(propertyInfo.PropertyType,
                            PersistenceRuleContext.DataMember).ToString());
                        break;

                    default:
                        this.rejectReason = rejectReasonResult.ToString();
						break;
				}
			}
            this.Populate(propertyInfo);
		}

        /// <summary>
        /// Classifies an accessor method. GetGetMethod(true) and GetSetMethod(true) are used by the
        /// caller, so non-public accessors are included.
        /// </summary>
        MemberAccessModifier GetAccessModifier(MethodInfo method)
        {
            if(method.IsFamily)
            {
                return MemberAccessModifier.Protected;
            }
            if(method.IsFamilyOrAssembly)
            {
                return MemberAccessModifier.ProtectedInternal;
            }
            if(method.IsPrivate)
            {
                return MemberAccessModifier.Private;
            }
            if(method.IsAssembly)
            {
                return MemberAccessModifier.Internal;
            }
            return MemberAccessModifier.Public;
        }

		/// <summary>
		/// Static is checked first. A non-virtual method that implements an interface is emitted as
		/// final, so it reports Sealed here.
		/// </summary>
		InheritanceModifier GetInheritanceModifier(MethodInfo method)
		{
			if(method.IsStatic)
			{
				return InheritanceModifier.Static;
			}
			if(method.IsFinal)
			{
				return InheritanceModifier.Sealed;
			}
			if(method.IsAbstract)
            {
                return InheritanceModifier.Abstract;
            }
            return InheritanceModifier.None;
        }

		/// <summary>
		/// canRead, canWrite, name and propertyType are set first, because the branches below and
		/// GetDisplayName(this) read them. A read-write property takes whichever accessor has the
		/// greater MemberAccessModifier enum value, so the result depends on that enum's declared
		/// order. Its inheritance modifier comes from the getter alone.
		/// </summary>
		void Populate(PropertyInfo propertyInfo)
		{
            this.canRead = propertyInfo.CanRead;
            this.canWrite = propertyInfo.CanWrite;
            this.name = propertyInfo.Name;
            this.propertyType = new ReflectedType(propertyInfo.PropertyType, true);
			if (this.CanRead && !this.CanWrite)
			{
				this.accessors = "Read-only";
				this.accessModifier = this.GetAccessModifier(propertyInfo.GetGetMethod(true));
				this.inheritanceModifier = this.GetInheritanceModifier(propertyInfo.GetGetMethod(true));
			}
			else if (!this.CanRead && this.CanWrite)
			{
				this.accessors = "Write-only";
				this.accessModifier = this.GetAccessModifier(propertyInfo.GetSetMethod(true));
				this.inheritanceModifier = this.GetInheritanceModifier(propertyInfo.GetSetMethod(true));
			}
			else
			{
				this.accessors = "Read-Write";
				MemberAccessModifier getAccessModifier = this.GetAccessModifier(propertyInfo.GetGetMethod(true));
				MemberAccessModifier setAccessModifier = this.GetAccessModifier(propertyInfo.GetSetMethod(true));
				if (getAccessModifier >= setAccessModifier)
				{
					this.accessModifier = getAccessModifier;
				}
				else
				{
					this.accessModifier = setAccessModifier;
				}
				this.inheritanceModifier = this.GetInheritanceModifier(propertyInfo.GetGetMethod(true));
			}
			this.displayName = DisplayManager.GetDisplayName(this);
		}

		public MemberAccessModifier AccessModifier
		{
			get {return this.accessModifier;}
		}

        public string Accessors
        {
            get {return this.accessors;}
        }

        public bool CanRead
		{
            get { return this.canRead; }
		}

        public bool CanWrite
		{
            get { return this.canWrite; }
		}

		public bool CompliesPersistenceRules
		{
			get {return this.rejectReason == null;}
		}

		public string DisplayName
		{
			get {return this.displayName;}
		}

		public InheritanceModifier InheritanceModifier
		{
			get {return this.inheritanceModifier;}
		}

		public string Name
		{
			get {return this.name;}
		}

		public IReflectedType PropertyType
		{
			get {return this.propertyType;}
		}

		public string RejectReason
		{
			get {return this.rejectReason;}
		}
	}
}
