using FENLEVIA.UndoSystem;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite.Modeling
{
	/// <summary>
	/// Represents a model.
	/// </summary>
	[DisplayName("Model")]
	public sealed class Model : IUndoService
	{
		/// <summary>
		/// The <see cref="String"/> representing the default
		/// <see cref="Model"/> file extension.
		/// </summary>
		public static readonly string DefaultExtension = "kvtmodel";

		/// <summary>
		/// The <see cref="String"/> presenting the supported
		/// <see cref="Model"/> file version.
		/// </summary>
		public static readonly string Version = "4.0";

		#region sealed class UndoBlock
		private sealed class UndoBlock : global::FENLEVIA.UndoSystem.UndoBlock
		{
			private readonly Model model;
			private readonly MemoryStream data = new MemoryStream();

			internal UndoBlock(Model model, string actionName) : base(model.UndoEngine, actionName)
			{
				this.model = model;
				// leaveOpen is true so that disposing the deflate stream flushes the compressed
				// data but keeps the memory stream usable for Execute.
				using (System.IO.Compression.DeflateStream stream = new System.IO.Compression.DeflateStream(data, System.IO.Compression.CompressionMode.Compress, true))
				{
					using (XmlWriter writer = XmlWriter.Create(stream))
					{
						// The snapshot is written with HasErrors false; Read does not use that
						// attribute, so the value has no effect on restore.
						model.Write(writer, false);
						writer.Flush();
					}
				}
			}

			public override void Dispose()
			{
				if (data != null)
					data.Close();

				base.Dispose();
			}

			public override bool IsEmpty
			{
				get { return data == null; }
			}

			/// <summary>
			/// Restoring replaces every element through Load, so element instances held by callers
			/// no longer belong to the model afterwards.
			/// </summary>
			public override void Execute()
			{
				// Rewind first; the stream position is at the end after the snapshot was written
				// or after an earlier Execute.
				data.Position = 0;
				using (System.IO.Compression.DeflateStream stream = new System.IO.Compression.DeflateStream(data, System.IO.Compression.CompressionMode.Decompress, true))
					model.Load(stream);
			}
		}
		#endregion sealed class UndoBlock

		#region Creation and Destruction
		/// <summary>
		/// New-model path. DefaultPlatformId is set while undoEngine is still null, so no undo
		/// scope is opened. AddPlatform records it as the first supported platform.
		/// </summary>
		private Model(string fileName, int defaultPlatformId)
		{
			this.DefaultPlatformId = defaultPlatformId;
            this.MemberDisplayFormat = MemberDisplayFormat.Name;

			InitializeUndoEngine();
			// The file is written at once. FileMode.Create overwrites any existing file with that
			// name.
			Save(fileName);
		}

		/// <summary>
		/// Open path. Load runs before the undo engine exists, and loading suppresses OnChanged, so
		/// a freshly opened model is not marked as modified.
		/// </summary>
		private Model(string fileName)
		{
			Load(fileName);
			InitializeUndoEngine();
			UpdateReflectionData();
		}

		/// <summary>
		/// Refreshes the reflection data of every type and member element.
		/// </summary>
		private void UpdateReflectionData()
		{
			// Reflection data is refreshed by kind in this fixed order: classes, structures,
			// fields, then properties. Types come before their members.
			foreach (ClassElement classElement in GetElements(typeof(ClassElement)))
				classElement.UpdateReflectionData();

			foreach (StructElement structureElement in GetElements(typeof(StructElement)))
				structureElement.UpdateReflectionData();

			foreach (FieldElement fieldElement in GetElements(typeof(FieldElement)))
				fieldElement.UpdateReflectionData();

			foreach (PropertyElement propertyElement in GetElements(typeof(PropertyElement)))
				propertyElement.UpdateReflectionData();
		}
		#endregion Creation and Destruction

		#region IUndoService Implementation
		global::FENLEVIA.UndoSystem.UndoBlock IUndoService.CreateUndoBlock(UndoEngine undoEngine, string name)
		{
			return new UndoBlock(this, name);
		}
		#endregion IUndoService Implementation

		#region Public API
		/// <summary>
		/// Creates a new <see cref="Model"/>.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specifies the file name for the model.
		/// </param>
		/// <param name="defaultPlatformId">
		/// A <see cref="Int32"/> that specifies the platform id of the default
		/// platform for the model.
		/// </param>
		/// <returns>
		/// A new <see cref="Model"/> that references the file.
		/// </returns>
		public static Model CreateModel(string fileName, int defaultPlatformId)
		{
			return new Model(fileName, defaultPlatformId);
		}

		/// <summary>
		/// Opens an existing <see cref="Model"/>.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specified the file name for the model.
		/// </param>
		/// <returns>
		/// A new <see cref="Model"/> that references the file.
		/// </returns>
		public static Model OpenModel(string fileName)
		{
			return new Model(fileName);
		}

		/// <summary>
		/// Gets the <see cref="Guid"/> of the <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// A <see cref="Guid"/> that represents the model's id.
		/// </value>
		public Guid Guid
		{
			get { return guid; }
		}

		/// <summary>
		/// Gets or sets the default platform id of the <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// A <see cref="Int32"/> that represents the id of the default platform.
		/// </value>
		public int DefaultPlatformId
		{
			get { return defaultPlatformId; }
			// The id is validated before any state changes, so an unknown id throws and leaves the
			// model untouched.
			set
			{
				TargetPlatform platform = TargetPlatform.GetPlatform(value);
				if (platform == null)
					throw new ArgumentException("Invalid platform id.", "value");

				// One scope groups the new default and the platform it adds, so a single undo
				// reverts both.
				if (undoEngine != null)
					undoEngine.BeginUndoScope(string.Format("Set Default Platform '{0}'", platform));

				defaultPlatformId = value;
				AddPlatform(defaultPlatformId);

				if (undoEngine != null)
					undoEngine.EndUndoScope();
			}
		}

		/// <summary>
		/// Gets or sets the default <see cref="Language"/> for the
		/// <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// One of the <see cref="Language"/> values.
		/// </value>
		public Language Language { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="MemberDisplayFormat"/> for the
		/// <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// One of the <see cref="MemberDisplayFormat"/> values.
		/// </value>
		public MemberDisplayFormat MemberDisplayFormat { get; set; }

		/// <summary>
		/// Determines whether the <see cref="Model"/> has been modified since it
		/// was last persisted.
		/// </summary>
		public bool Modified
		{
			get { return modified; }
		}

		/// <summary>
		/// Determines whether the <see cref="Model"/> references elements defined in an
		/// assembly than may need references paths.
		/// </summary>
		public bool NeedReferencePaths
		{
			get { return needReferencePaths; }
		}

		/// <summary>
		/// Adds a platform to the model.
		/// </summary>
		/// <param name="platformId">
		/// A <see cref="Int32"/> that specifies the platform id.
		/// </param>
		public void AddPlatform(int platformId)
		{
			TargetPlatform platform = TargetPlatform.GetPlatform(platformId);
			if (platform == null)
				throw new ArgumentException("Invalid platform id.", "platformId");

			// Adding an id that is already present is a no-op apart from the Changed notification
			// below.
			if (!platformIds.Contains(platformId))
			{
				if (undoEngine != null)
					undoEngine.BeginUndoScope(string.Format("Add Platform '{0}'", platform));

				platformIds.Add(platformId);

				// add the platform to all assemblies
				foreach (AssemblyElement assemblyElement in Assemblies)
					assemblyElement.AddPlatformPath(platformId, null);

				if (undoEngine != null)
					undoEngine.EndUndoScope();
			}

			// This runs even when the platform was already supported.
			OnChanged();
		}

		/// <summary>
		/// Adds a new <see cref="AssemblyElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specifies the file name of an assembly to add.
		/// </param>
		/// <returns>
		/// A new <see cref="AssemblyElement"/> to the <see cref="Model"/>.
		/// </returns>
		public AssemblyElement AddNewAssembly(string fileName)
		{
			// undoEngine is always set once a constructor has finished, so these AddNew methods
			// need no null check.
			undoEngine.BeginUndoScope(string.Format("Add Assembly '{0}'", System.IO.Path.GetFileName(fileName)));
			AssemblyElement assemblyElement = new AssemblyElement(this, fileName);
			undoEngine.EndUndoScope();
			return assemblyElement;
		}

		/// <summary>
		/// Adds a new <see cref="ClassElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="namespaceElement">
		/// A <see cref="NamespaceElement"/> that specifies the parent namespace of a
		/// class to add.
		/// </param>
		/// <param name="name">
		/// A <see cref="String"/> that specifies the name of the class to add.
		/// </param>
		/// <returns>
		/// A new <see cref="ClassElement"/> to the <see cref="Model"/>.
		/// </returns>
		public ClassElement AddNewClass(NamespaceElement namespaceElement, string name)
		{
			undoEngine.BeginUndoScope(string.Format("Add Class '{0}'", name));
			ClassElement classElement = new ClassElement(namespaceElement);
			// The name is set inside the scope, so one undo removes the element together with its
			// name.
			classElement.Name = name;
			undoEngine.EndUndoScope();
			return classElement;
		}

		/// <summary>
		/// Adds a new <see cref="FieldElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="typeElement">
		/// A <see cref="TypeElement"/> that specifies the parent class or structure of a
		/// field to add.
		/// </param>
		/// <param name="name">
		/// A <see cref="String"/> that specifies the name of the field to add.
		/// </param>
		/// <returns>
		/// A new <see cref="FieldElement"/> to the <see cref="Model"/>.
		/// </returns>
		public FieldElement AddNewField(TypeElement typeElement, string name)
		{
			undoEngine.BeginUndoScope(string.Format("Add Field '{0}'", name));
			FieldElement fieldElement = new FieldElement(typeElement);
			fieldElement.Name = name;
			undoEngine.EndUndoScope();
			return fieldElement;
		}

		/// <summary>
		/// Adds a new <see cref="NamespaceElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="assemblyElement">
		/// A <see cref="AssemblyElement"/> that specifies the parent assembly of a
		/// namespace to add.
		/// </param>
		/// <param name="name">
		/// A <see cref="String"/> that specifies the name of the namespace to add.
		/// </param>
		/// <returns>
		/// A new <see cref="NamespaceElement"/> to the <see cref="Model"/>.
		/// </returns>
		public NamespaceElement AddNewNamespace(AssemblyElement assemblyElement, string name)
		{
			undoEngine.BeginUndoScope(string.Format("Add Namespace '{0}'", name));
			NamespaceElement namespaceElement = new NamespaceElement(assemblyElement);
			namespaceElement.Name = name;
			undoEngine.EndUndoScope();
			return namespaceElement;
		}

		/// <summary>
		/// Adds a new <see cref="PropertyElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="typeElement">
		/// A <see cref="TypeElement"/> that specifies the parent class or structure of a
		/// property to add.
		/// </param>
		/// <param name="name">
		/// A <see cref="String"/> that specifies the name of the property to add.
		/// </param>
		/// <returns>
		/// A new <see cref="PropertyElement"/> to the <see cref="Model"/>.
		/// </returns>
		public PropertyElement AddNewProperty(TypeElement typeElement, string name)
		{
			undoEngine.BeginUndoScope(string.Format("Add Property '{0}'", name));
			PropertyElement propertyElement = new PropertyElement(typeElement);
			propertyElement.Name = name;
			undoEngine.EndUndoScope();
			return propertyElement;
		}

		/// <summary>
		/// Adds a new <see cref="StructElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="namespaceElement">
		/// A <see cref="NamespaceElement"/> that specifies the parent namespace of a
		/// structure to add.
		/// </param>
		/// <param name="name">
		/// A <see cref="String"/> that specifies the name of the structure to add.
		/// </param>
		/// <returns>
		/// A new <see cref="StructElement"/> to the <see cref="Model"/>.
		/// </returns>
		public StructElement AddNewStructure(NamespaceElement namespaceElement, string name)
		{
			undoEngine.BeginUndoScope(string.Format("Add Structure '{0}'", name));
			StructElement structureElement = new StructElement(namespaceElement);
			structureElement.Name = name;
			undoEngine.EndUndoScope();
			return structureElement;
		}

		/// <summary>
		/// Enumerates the <see cref="AssemblyElement"/> instances of the <see cref="Model"/>.
		/// </summary>
		/// <returns>
		/// An <see cref="IEnumerator{AssemblyElement}"/> implementation.
		/// </returns>
		public IEnumerable<AssemblyElement> Assemblies { get {
			// Lazy. Each enumeration takes a fresh array snapshot from GetElements, so removing
			// elements during the loop does not break it.
			foreach (AssemblyElement assemblyElement in GetElements(typeof(AssemblyElement)))
				yield return assemblyElement; } }

		/// <summary>
		/// A <see cref="EventHandler"/> that represents the method
		/// that will handle the <see cref="Changed"/> event of the
		/// <see cref="Model"/>.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Determines the file existence of on a path taking
		/// into account the reference paths.
		/// </summary>
		/// <param name="path">
		/// A <see cref="String"/> that specifies the path of the file to find.
		/// </param>
		/// <returns>
		/// A <see cref="Boolean"/> that indicates whether the file exists.
		/// </returns>
		public bool FileExists(string path)
		{
			string resolvedPath;
			return FileExists(path, out resolvedPath);
		}

		/// <summary>
		/// Determines the file existence of on a path taking
		/// into account the reference paths.
		/// </summary>
		/// <param name="path">
		/// A <see cref="String"/> that specifies the path of the file to find.
		/// </param>
		/// <param name="resolvedPath">
		/// A <see cref="String"/> that receives the resolved path of the file if it
		/// exists.
		/// </param>
		/// <returns>
		/// A <see cref="Boolean"/> that indicates whether the file exists.
		/// </returns>
		public bool FileExists(string path, out string resolvedPath)
		{
			resolvedPath = path;

			// Relative paths are resolved against the model file's directory. A trailing separator
			// is appended so the directory itself is tested.
			string directory = System.IO.Path.GetDirectoryName(FileName) + "\\";
			if (!Directory.Exists(directory))
				return false;

			// This changes the process-wide current directory, and it stays changed after the call
			// returns.
			Directory.SetCurrentDirectory(directory);

			string fullPath = System.IO.Path.GetFullPath(path);
			if (string.IsNullOrEmpty(fullPath) || !File.Exists(fullPath))
				return false;

			// resolvedPath is only replaced on success; on failure it keeps the input path.
			resolvedPath = fullPath;
			return true;
		}

		/// <summary>
		/// Gets the file name for the <see cref="Model"/>, including the path.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// Finds the <see cref="AssemblyElement"/> with the specified path.
		/// </summary>
		/// <param name="path">
		/// A <see cref="String"/> that specified the path of the
		/// <see cref="AssemblyElement"/> to find.
		/// </param>
		/// <returns>
		/// A <see cref="AssemblyElement"/> representing the <see cref="AssemblyElement"/>
		/// with the specified path; <b>null</b> if none is found.
		/// </returns>
		public AssemblyElement FindAssembly(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.Length == 0)
				throw new ArgumentException("Path is empty.", "path");

			// Matching uses only the file name, ignoring case and directory. For example,
			// "C:\a\Lib.dll" matches an assembly named "lib.dll" stored anywhere.
			string fileName = System.IO.Path.GetFileName(path);
			foreach (AssemblyElement assemblyElement in Assemblies)
				if (string.Compare(assemblyElement.Name, fileName, StringComparison.OrdinalIgnoreCase) == 0)
					return assemblyElement;

			return null;
		}

		/// <summary>
		/// Finds the <see cref="TypeElement"/> for an instance of <see cref="IReflectedType"/>.
		/// </summary>
		/// <param name="reflectedType">
		/// A <see cref="IReflectedType"/> that specifies a type for which to find a
		/// <see cref="TypeElement"/>.
		/// </param>
		/// <returns>
		/// A <see cref="TypeElement"/> representing the model element of the specified <see cref="IReflectedType"/>;
		/// <b>null</b> if none is found.
		/// </returns>
		public TypeElement FindTypeElement(IReflectedType reflectedType)
		{
			return FindTypeElement(reflectedType.FullName, reflectedType.AssemblyName);
		}

		/// <summary>
		/// Finds the <see cref="TypeElement"/> with the specified name.
		/// </summary>
		/// <param name="fullTypeName">
		/// A <see cref="String"/> that specifies the full name of the type element to find.
		/// </param>
		/// <param name="assemblyName">
		/// A <see cref="String"/> that specifies the assembly name of the type element to find.
		/// </param>
		/// <returns>
		/// A <see cref="TypeElement"/> representing the <see cref="TypeElement"/> with the
		/// specified full type name and assembly name; <b>null</b> if none is found.
		/// </returns>
		public TypeElement FindTypeElement(string fullTypeName, string assemblyName)
		{
			foreach (AssemblyElement assemblyElement in Assemblies)
			{
				// The assembly name must match exactly. Assemblies that were not resolved by
				// reflection are skipped.
				if (assemblyElement.ReflectedAssembly != null && assemblyElement.ReflectedAssembly.Name == assemblyName)
				{
					IReflectedType reflectedType = assemblyElement.ReflectedAssembly.GetType(fullTypeName);
					if (reflectedType != null)
						return assemblyElement.FindTypeElement(reflectedType.FullName);
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the model element with the specified id.
		/// </summary>
		/// <param name="id">
		/// A <see cref="Int32"/> that specifies the id of the model element to find.
		/// </param>
		/// <returns>
		/// A <see cref="ModelElement"/> representing the model element with the
		/// specified id; <b>null</b> if none was found.
		/// </returns>
		public ModelElement FindElement(int id)
		{
			ModelElement element;
			// An unknown id returns null instead of throwing.
			elements.TryGetValue(id, out element);
			return element;
		}

		/// <summary>
		/// Gets the paths used in assembly resolution.
		/// </summary>
		/// <returns>
		/// An array of <see cref="System.String"/> instances, each of which represents a path.
		/// </returns>
		public string[] GetAssemblySearchPaths()
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(ReferencePaths);
			// The model's own directory is always searched first, ahead of the configured
			// reference paths.
			list.Insert(0, System.IO.Path.GetDirectoryName(FileName));
			return list.ToArray();
		}

		/// <summary>
		/// Gets all of the <see cref="ModelElement"/> instances of the <see cref="Model"/>
		/// of a specific <see cref="Type"/>.
		/// </summary>
		/// <param name="type">
		/// A <see cref="Type"/> that specifies the type of element to find.
		/// </param>
		/// <returns>
		/// An array of <see cref="ModelElement"/> instances; or an empty array.
		/// </returns>
		public ModelElement[] GetElements(Type type)
		{
			System.Collections.Generic.List<ModelElement> list = new System.Collections.Generic.List<ModelElement>();
			foreach (ModelElement element in elements.Values)
			{
				// Only exact types match; instances of subclasses of the requested type are not
				// returned.
				if (element.GetType() == type)
					list.Add(element);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Gets the relative path for an absolute path.
		/// </summary>
		/// <param name="path">
		/// A <see cref="String"/> that specifies a path.
		/// </param>
		/// <returns>
		/// A <see cref="String"/> that represents the relative path.
		/// </returns>
		/// <remarks>
		/// The path must be in the context in the <see cref="Model"/>.  Otherwise,
		/// the absolute path will be returned.
		/// </remarks>
		public string GetRelativePath(string path)
		{
			// Example: with Path "C:\m" and path "C:\m\lib\a.dll", the result is "lib\a.dll". The
			// +1 skips the separator.
			if (path.StartsWith(Path))
				return path.Substring(Path.Length + 1);

			return path;
		}

		/// <summary>
		/// Gets the API version of a model file.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specifies the file name of the model.
		/// </param>
		/// <returns>
		/// A <see cref="String"/> that represents the API version number.
		/// </returns>
		public static string GetVersion(string fileName)
		{
			// Any failure (missing file, bad XML, no Version attribute) yields an empty string
			// instead of an exception.
			try
			{
				XDocument document = XDocument.Load(fileName);
				return document.Root.Attribute("Version").Value;
			}
			catch
			{
				// default in case of error
				return string.Empty;
			}
		}

		/// <summary>
		/// Determines whether multiple platforms are supported.
		/// </summary>
		public bool HasPlatforms { get { return platformIds.Count > 1; } }

		/// <summary>
		/// Enumerates the errors of the <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// A sequence of <see cref="ModelElementError"/> instances contained
		/// by the <see cref="Model"/>.
		/// </value>
		public IEnumerable<ModelElementError> Errors
		{
			get
			{
				// Validation runs on every enumeration, lazily at the first MoveNext, so the
				// errors reflect the current state.
				Validate();
				foreach (ModelElement modelElement in RootElements )
					foreach (ModelElementError error in GetErrors(modelElement))
						yield return error;
			}
		}

		/// <summary>
		/// Determines the <see cref="IEnumerator{ModelElementError}"/> instances for a
		/// <see cref="ModelElement"/>.
		/// </summary>
		/// <param name="element">
		/// A <see cref="ModelElement"/> that specifies the model element in context.
		/// </param>
		/// <returns>
		/// An <see cref="IEnumerator{ModelElementError}"/> implementation.
		/// </returns>
		private IEnumerable<ModelElementError> GetErrors(ModelElement element)
		{
			foreach (ModelElementError error in element.Errors)
				yield return error;

			// Depth-first: an element's own errors come before those of its descendants.
			foreach (ModelElement childElement in element.Elements)
			{
				foreach (ModelElementError error in GetErrors(childElement))
					yield return error;
			}
		}

		/// <summary>
		/// Determines whether a specific platform is supported by the <see cref="Model"/>.
		/// </summary>
		/// <param name="platformId">
		/// A <see cref="Int32"/> that specifies the platform id.
		/// </param>
		/// <returns>
		/// A <see cref="Boolean"/> that indicates whether the platform is supported.
		/// </returns>
		public bool IsSupportedPlatform(int platformId)
		{
			return platformIds.Contains(platformId);
		}

		/// <summary>
		/// Gets the path of the <see cref="Model"/>.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> that represents the
		/// path of the <see cref="Model"/>.
		/// </value>
		public string Path
		{
			get { return System.IO.Path.GetDirectoryName(fileName); }
		}

		/// <summary>
		/// Promotes a <see cref="PropertyElement"/> to a <see cref="FieldElement"/>.
		/// </summary>
		/// <param name="fieldName">
		/// A <see cref="String"/> that specifies the new name of the element.
		/// </param>
		public FieldElement PromoteToField(PropertyElement property, string fieldName)
		{
			TypeElement typeElement = property.TypeElement;
			// The id is kept so that anything referring to the element by id still finds the
			// replacement.
			int id = property.Id;

			// Removal must come first, because the elements dictionary rejects a duplicate id when
			// the new element registers.
			RemoveElement(property);

			return new FieldElement(typeElement, id, fieldName);
		}

		/// <summary>
		/// Promotes a <see cref="FieldElement"/> to a <see cref="PropertyElement"/>.
		/// </summary>
		/// <param name="propertyName">
		/// A <see cref="String"/> that specifies the new name of the element.
		/// </param>
		public PropertyElement PromoteToProperty(FieldElement field, string propertyName)
		{
			TypeElement typeElement = field.TypeElement;
			int id = field.Id;

			RemoveElement(field);

			return new PropertyElement(typeElement, id, propertyName);
		}

		/// <summary>
		/// Updates the model with the reflection data from the actual
		/// assemblies on disk.
		/// </summary>
		public void Reload()
		{
			// The cache is cleared first so that every assembly is read again from disk rather
			// than from earlier results.
			ReflectedAssemblyCache.Clear();
			foreach (AssemblyElement element in Assemblies)
				element.Reload();
			UpdateReflectionData();
		}

		/// <summary>
		/// Remove a platform from the model.
		/// </summary>
		/// <param name="platformId">
		/// A <see cref="Int32"/> that specifies the platform id.
		/// </param>
		public void RemovePlatform(int platformId)
		{
			TargetPlatform platform = TargetPlatform.GetPlatform(platformId);
			if (platform == null)
				throw new ArgumentException("Invalid platform id.", "platformId");

			// The default platform must always stay supported.
			if (platformId == defaultPlatformId)
				throw new InvalidOperationException("The default platform cannot be removed.");

			undoEngine.BeginUndoScope(string.Format("Remove Platform '{0}'", platform));
			// An id that is valid but not supported removes nothing; the assemblies are still
			// visited and Changed still fires.
			platformIds.Remove(platformId);

			// remove the platform from all assemblies
			foreach(AssemblyElement assemblyElement in Assemblies)
				assemblyElement.RemovePlatformPath(platformId);

			undoEngine.EndUndoScope();
			OnChanged();
		}

		/// <summary>
		/// Enumerates the root elements of the model.
		/// </summary>
		public IEnumerable<ModelElement> RootElements
		{
			get
			{
				foreach (ModelElement element in elements.Values)
					if (element.Parent == null)
						yield return element;
			}
		}

		/// <summary>
		/// Saves the <see cref="Model"/>.
		/// </summary>
		public void Save()
		{
			Save(FileName);
		}

		/// <summary>
		/// Saves to a file.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specifies the file name.
		/// </param>
		public void Save(string fileName)
		{
			Validate();

			bool errorFree = true;
			// Once one element has errors or fatal errors, the flag becomes false and stays false
			// for the rest of the loop; the file records whether any element has errors.
			foreach (ModelElement element in elements.Values)
			{
				if (errorFree)
					errorFree = !element.Errors.HasErrors && !element.Errors.HasFatalErrors;
			}

			using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				using (XmlWriter writer = XmlWriter.Create(stream, xmlWriterSettings))
				{
					Write(writer, !errorFree);
					writer.Flush();
				}
			}

			// The file name and the clean state are updated only after a successful write, so a
			// failed save keeps the previous file name.
			this.fileName = fileName;
			this.modified = false;
		}

		/// <summary>
		/// Gets the sequence of paths used to resolve references.
		/// </summary>
		public ReadOnlyCollection<string> ReferencePaths
		{
			get { return referencePaths; }
		}

		/// <summary>
		/// Gets the <see cref="FENLEVIA.UndoSystem.UndoEngine"/> for the <see cref="FENLEVIA.Karvonite.Modeling.Model"/>.
		/// </summary>
		public UndoEngine UndoEngine
		{ 
			get { return undoEngine; }
		}

		/// <summary>
		/// Sets the sequence of paths used to resolve references.
		/// </summary>
		/// <param name="list">
		/// A <see cref="String"/> that specifies the sequence of paths.
		/// </param>
		public void UpdateReferencePaths(IList<string> list)
		{
			// This compares references only. An equal list that is a different instance still
			// creates an undo scope and reloads.
			if (list != ReferencePaths)
			{
				UndoEngine.BeginUndoScope("Update 'Reference Paths'");
				this.referencePaths = new ReadOnlyCollection<string>(list);

				// Reload runs inside the scope, so its changes belong to the same undo action.
				Reload();

				UndoEngine.EndUndoScope();
				OnChanged();
			}
		}
		#endregion Public API
		
		#region Implementation
		/// <summary>
		/// Initializes the undo engine of the <see cref="Model"/>.
		/// </summary>
		private void InitializeUndoEngine()
		{
			// The engine is created once. The handler below is attached on every call, so each
			// extra call would make undo notify twice.
			if (this.undoEngine == null)
				undoEngine = new UndoEngine(this);

			undoEngine.Undone += new EventHandler<UndoneEventArgs>
				(delegate(object sender, UndoneEventArgs e)
				 {
					 OnChanged();
					 // Undo restores the reference paths from the snapshot, but reflection data
					 // must be rebuilt separately. The match depends on the scope name used in
					 // UpdateReferencePaths.
					 if (e.ActionName.Contains("Reference Paths"))
						 Reload();	
				 }
				);
		}


		/// <summary>
		/// Adds a <see cref="ModelElement"/> to the <see cref="Model"/>.
		/// </summary>
		/// <param name="element">
		/// A <see cref="ModelElement"/> to add to the <see cref="Model"/>.
		/// </param>
		internal void AddElement(ModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// Dictionary.Add throws on a duplicate id, so every element must get a unique id
			// before it registers.
			this.elements.Add(element.Id, element);
			OnChanged();
		}

		/// <summary>
		/// Notifies the <see cref="Model"/> that it has been modified.
		/// </summary>
		internal void OnChanged()
		{
			// Reading a file or restoring a snapshot must not mark the model modified or raise
			// Changed.
			if (loading)
				return;

			if (!modified)
				modified = true;

			// The handler is copied to a local so that an unsubscribe between the test and the
			// call cannot cause a null invocation.
			EventHandler handler = Changed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// A member type is accepted when it is an enumeration or primitive, or a type modelled
		/// here. A collection checks its item type. A dictionary checks both its key and value
		/// types, which are expected to be non-null.
		/// </summary>
		private bool IsValidDataMemberType(IReflectedType dataMemberType)
		{
			switch (dataMemberType.PersistableTypeKind)
			{
				case TypeKind.None:
					return false;

				case TypeKind.Collection:
					IReflectedType itemType = dataMemberType.CollectionItemType;
					if (itemType != null)
					{
						if (itemType.PersistableTypeKind == TypeKind.Enumeration || itemType.PersistableTypeKind == TypeKind.PredefinedType)
							return true;

						return (FindTypeElement(itemType) != null);
					}
					// A collection with no known item type is rejected.
					return false;

				case TypeKind.Dictionary:
					IReflectedType keyType = dataMemberType.DictionaryKeyType;
					IReflectedType valueType = dataMemberType.DictionaryValueType;

					bool keyTypeValid = keyType.PersistableTypeKind == TypeKind.Enumeration || keyType.PersistableTypeKind == TypeKind.PredefinedType;
					if (!keyTypeValid)
						keyTypeValid = FindTypeElement(keyType) != null;

					bool valueTypeValid = valueType.PersistableTypeKind == TypeKind.Enumeration || valueType.PersistableTypeKind == TypeKind.PredefinedType;
					if (!valueTypeValid)
						valueTypeValid = FindTypeElement(valueType) != null;

					return keyTypeValid && valueTypeValid;
				
				default:
					if (dataMemberType.PersistableTypeKind == TypeKind.Enumeration || dataMemberType.PersistableTypeKind == TypeKind.PredefinedType)
						return true;

					return (FindTypeElement(dataMemberType) != null);
			}
		}

		/// <summary>
		/// Determines whether a field type is supported.
		/// </summary>
		internal bool IsValidFieldType(IReflectedField reflectedField)
		{
			return IsValidDataMemberType(reflectedField.FieldType);
		}

		/// <summary>
		/// Determines whether a property type is supported.
		/// </summary>
		internal bool IsValidPropertyType(IReflectedProperty reflectedProperty)
		{
			return IsValidDataMemberType(reflectedProperty.PropertyType);
		}

		/// <summary>
		/// Gets whether the <see cref="Model"/> is currently loading.
		/// </summary>
		internal bool Loading
		{ 
			get { return loading; }
		}

		/// <summary>
		/// Loads a <see cref="Model"/>.
		/// </summary>
		/// <param name="fileName">
		/// A <see cref="String"/> that specified the file name of the <see cref="Model"/>.
		/// </param>
		private void Load(string fileName)
		{
			this.fileName = fileName;
			// The file name is stored before opening, so it is set even when the file cannot be
			// read.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				// An empty file is not parsed; the model keeps its default guid, platforms and
				// paths.
				if (stream.Length > 0)
					Load(stream);
			}
		}

		/// <summary>
		/// Loads a <see cref="Model"/>.
		/// </summary>
		/// <param name="input">
		/// A <see cref="Stream"/> that specifies the source of the model definition.
		/// </param>
		private void Load(Stream input)
		{
			loading = true;
			try
			{
				// Elements are cleared before parsing, so a document that fails to parse leaves
				// the model with no elements.
				this.elements.Clear();
				XmlDocument document = new XmlDocument();
				// With no resolver, external entities and DTDs referenced by the file are not
				// fetched.
				document.XmlResolver = null;
				document.Load(input);
				Read(document);
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// Reads the <see cref="Model"/> from an <see cref="XmlDocument"/>.
		/// </summary>
		/// <param name="document">
		/// A <see cref="XmlDocument"/> that specifies the model document.
		/// </param>
		private void Read(XmlDocument document)
		{
			// Model

			XmlNode model = document["Model"];
			// Each of these attributes is required. If one is missing, reading .Value on the null
			// attribute throws NullReferenceException.
			this.guid = XmlConvert.ToGuid(model.Attributes["Guid"].Value);
			this.idGenerator = XmlConvert.ToInt32(model.Attributes["IdGenerator"].Value);
			this.defaultPlatformId = XmlConvert.ToInt32(model.Attributes["DefaultPlatformId"].Value);
			// Write stores enums as integers; Enum.Parse accepts numeric strings as well as names.
			this.Language = (Language)Enum.Parse(typeof(Language), model.Attributes["LanguageId"].Value);
			this.MemberDisplayFormat = (MemberDisplayFormat)Enum.Parse(typeof(MemberDisplayFormat), model.Attributes["MemberDisplayFormatId"].Value);

			// Platform Ids

			platformIds.Clear();
			// Example: "1,3" gives [1, 3]. An empty attribute makes int.Parse throw a
			// FormatException.
			string[] ids = model.Attributes["PlatformIds"].Value.Split(',');
			foreach (string id in ids)
				platformIds.Add(int.Parse(id));

			// Reference Paths

			XmlNode referencePathsNode = model["ReferencePaths"];
			// Without a ReferencePaths node, the paths already held are kept.
			if (referencePathsNode != null)
			{
				List<string> list = new List<string>();
				foreach (XmlNode referencePathNode in referencePathsNode.ChildNodes)
					list.Add(referencePathNode.Attributes["Path"].Value);
				this.referencePaths = new ReadOnlyCollection<string>(list);
			}

			// Assemblies

			model = model["Assemblies"];

			// Each assembly node is turned into an AssemblyElement bound to this model; the
			// returned object is not stored here.
			foreach (XmlNode assemblyNode in model.ChildNodes)
				new AssemblyElement(this, assemblyNode);
		}

		/// <summary>
		/// Removes a <see cref="ModelElement"/> from the <see cref="Model"/>.
		/// </summary>
		/// <param name="element">
		/// A <see cref="ModelElement"/> that specifies the element to remove.
		/// </param>
		internal void RemoveElement(ModelElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			// Removing an element that is already gone, or was never added, does nothing and
			// creates no undo scope.
			if (!elements.ContainsKey(element.Id))
				return;

			bool createBlock = undoEngine != null;
			if (createBlock)
				undoEngine.BeginUndoScope(string.Format("Remove {0} '{1}'", element.Kind, element.Name));

			// Children are copied first, because the recursive calls remove them from
			// element.Elements, and changing a collection while enumerating it throws.
			ModelElement[] childElements = new ModelElement[element.Elements.Count];
			element.Elements.CopyTo(childElements, 0);

			foreach (ModelElement childElement in childElements)
				RemoveElement(childElement);

			// The element is detached from its parent before it leaves the id index.
			if (element.Parent != null)
				element.Parent.Elements.Remove(element);

			elements.Remove(element.Id);

			OnChanged();

			if (createBlock)
				undoEngine.EndUndoScope();
		}

		/// <summary>
		/// Gets the next element id for the <see cref="Model"/>.
		/// </summary>
		internal int GetNewId()
		{
			// Pre-increment, so a new model's first id is 1. The counter is saved with the file,
			// so ids are not reused after reopening.
			idGenerator++;
			return idGenerator;
		}

		/// <summary>
		/// Validates the model.
		/// </summary>
		private void Validate()
		{
			// The flag is reset on each run and set again only if an assembly still reports
			// unresolved references.
			needReferencePaths = false;

			foreach (AssemblyElement assembly in Assemblies)
			{
				ValidateElement(assembly);
				if (assembly.Errors.GetError(ModelElementError.AssemblyUnresolvedReferences) != null)
					needReferencePaths = true;
			}
		}

		/// <summary>
		/// Validates an element and, unless it has fatal errors, all of its
		/// child elements.
		/// </summary>
		/// <param name="element">
		/// A <see cref="ModelElement"/> that specified the element to validate.
		/// </param>
		private void ValidateElement(ModelElement element)
		{
			element.Validate();

			// Descendants of an element with fatal errors are not validated, so their previous
			// error lists remain.
			if (!element.Errors.HasFatalErrors)
			{
				foreach (ModelElement childElement in element.Elements)
					ValidateElement(childElement);
			}
		}

		/// <summary>
		/// Writes the <see cref="Model"/> to an <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">
		/// A <see cref="XmlWriter"/> that specifies the XML writer.
		/// </param>
		/// <param name="hasErrors">
		/// A <see cref="Boolean"/> that is written as the HasErrors attribute.
		/// </param>
		private void Write(XmlWriter writer, bool hasErrors)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("Model");
			writer.WriteAttributeString("Version", Model.Version);
			writer.WriteAttributeString("Guid", XmlConvert.ToString(this.Guid));
			writer.WriteAttributeString("IdGenerator", XmlConvert.ToString(idGenerator));
			// Save passes the flag from its loop; undo snapshots pass false.
			writer.WriteAttributeString("HasErrors", XmlConvert.ToString(hasErrors));
			writer.WriteAttributeString("DefaultPlatformId", XmlConvert.ToString(this.DefaultPlatformId));
			writer.WriteAttributeString("LanguageId", XmlConvert.ToString((int)this.Language));
			writer.WriteAttributeString("MemberDisplayFormatId", XmlConvert.ToString((int)this.MemberDisplayFormat));

			// Platforms
			string[] list = new string[platformIds.Count];
			for (int iPlatform = 0; iPlatform < list.Length; iPlatform++)
				list[iPlatform] = platformIds[iPlatform].ToString();
			// Example: platforms [1, 3] are written as "1,3", the form Read splits on commas.
			writer.WriteAttributeString("PlatformIds", string.Join(",", list));

			// Reference Paths
			writer.WriteStartElement("ReferencePaths");
			foreach (string path in this.referencePaths)
			{
				writer.WriteStartElement("ReferencePath");
				writer.WriteAttributeString("Path", path);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Assemblies
			writer.WriteStartElement("Assemblies");
			foreach (AssemblyElement assembly in Assemblies)
				assembly.Write(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		// static
		private static readonly XmlReaderSettings xmlReaderSettings = new XmlReaderSettings() { IgnoreComments = true, IgnoreWhitespace = true };
		private static readonly XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() { Indent = true };

		/// <summary>
		/// Enumerates the supported <see cref="TargetPlatform"/> instances for the
		/// <see cref="Model"/>.
		/// </summary>
		/// <returns>
		/// A collection of <see cref="TargetPlatform"/> instances.
		/// </returns>
		internal IEnumerable<TargetPlatform> SupportedPlatforms
		{
			get
			{
				// Results follow the order of TargetPlatform.GetPlatforms, not the order in which
				// platforms were added.
				foreach(TargetPlatform platform in TargetPlatform.GetPlatforms())
					if(IsSupportedPlatform(platform.PlatformId))
						yield return platform;
			}
		}

		/// <summary>
		/// Contains all instances of <see cref="ModelElement"/> in the <see cref="Model"/> context.
		/// </summary>
		/// <remarks>
		/// Each instance of <see cref="ModelElement"/> has a unique id value.
		/// </remarks>
		private Dictionary<int, ModelElement> elements = new Dictionary<int, ModelElement>();
		/// <summary>
		/// Contains the default platform id.
		/// </summary>
		private int defaultPlatformId;
		/// <summary>
		/// Contains the file name for the <see cref="Model"/>.
		/// </summary>
		private string fileName;
		/// <summary>
		/// Contains a <see cref="Guid"/> that specifies the id of the <see cref="Model"/>.
		/// </summary>
		private Guid guid = Guid.NewGuid();
		/// <summary>
		/// Contains an <see cref="Int32"/> that represents the current maximum nonzero
		/// identifier value used for unique <see cref="ModelElement"/> instances.
		/// </summary>
		private int idGenerator;
		/// <summary>
		/// Contains a <see cref="Boolean"/> that indicates whethe the <see cref="Model"/> is
		/// currently loading.
		/// </summary>
		private bool loading;
		/// <summary>
		/// Contains a <see cref="String"/> that specifies the paths for
		/// paths used to resolve references.
		/// </summary>
		private ReadOnlyCollection<string> referencePaths = new ReadOnlyCollection<string>(new string[] { });
		/// <summary>
		/// Contains a <see cref="Boolean"/> that indicates whether the <see cref="Model"/>
		/// has been modified since it was last persisted.
		/// </summary>
		private bool modified;
		/// <summary>
		/// Contains a list of <see cref="TargetPlatform"/> ids supported by the model.
		/// </summary>
		private readonly List<int> platformIds = new List<int>();

		/// <summary>
		/// Contains a <see cref="Boolean"/> that indicates whether the <see cref="Model"/>
		/// refrences elements in an assembly that may need reference paths.
		/// </summary>
		private bool needReferencePaths;

		/// <summary>
		/// Contains a <see cref="UndoEngine"/> that is used to maintain undo
		/// and redo stacks.
		/// </summary>
		private UndoEngine undoEngine;
		#endregion Implementation
	}
}
