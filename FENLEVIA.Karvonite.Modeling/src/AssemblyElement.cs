/*
 * Models one assembly file: its path, a map from platform id to an alternative file path, and the
 * reflection data loaded from the file. A new element checks its path, gives every supported
 * platform an empty entry, sets Path and calls Reload; an element read from XML calls Reload once
 * the base constructor has finished. Reload reuses a cached reflection result or reflects the file
 * in a temporary AppDomain, which it then unloads. ValidateCore reads the path, the platform map
 * and the loaded data. Setting Path drops the old cache entry, updates the default platform entry
 * and reloads the whole model.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents an assembly in the Karvonite assembly model.
    /// </summary>
    [DisplayName("Assembly")]
    public sealed class AssemblyElement : ModelElement
    {
        #region "Construction"

        internal AssemblyElement(Model model, string path)
            : base(model) //*Isolated child element
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (path.Length == 0)
            {
                throw new ArgumentException("Empty path.", "path");
            }
            // The comparison ignores case, so "MSCORLIB.dll" is refused too, but only the bare
            // file name matches: a path such as a folder followed by mscorlib.dll passes this
            // check.
            if (string.Compare(path, "mscorlib.dll", true) == 0)
            {
                throw new ArgumentException("The assembly 'mscorlib.dll' is not allowed.");
            }
            // A second element may not point at a path the model already resolves to an assembly
            // element.
            if (model.FindAssembly(path) != null)
            {
                throw new ArgumentException("An assembly already exists.", "path");
            }

            // A placeholder name built from the id, e.g. id 7 gives "Assembly7"; the visible Name
            // still comes from DisplayName, which uses the file name of Path.
            string defaultName = "Assembly" + Id.ToString();
            InitializeName(defaultName);

            // Every supported platform starts with a null path, so validation reports an undefined
            // path for each non-default platform until AddPlatformPath fills it in.
            foreach (TargetPlatform platform in model.SupportedPlatforms)
            {
                this.AddPlatformPath(platform.PlatformId, null);
            }

            // Assigning through the property rather than the field repeats the duplicate check,
            // writes the default platform entry and asks the model to reload; Reload then loads
            // this element's own reflection data.
            this.Path = path;
            this.Reload();
        }

        internal AssemblyElement(Model model, XmlNode node)
            : base(model, null, node)
        {
            // The element's path has to be in place before this call, since Reload resolves the
            // file from it.
            this.Reload();
        }

        #endregion  //Construction


        #region "Private members"
        /// <summary>
        /// Empty until a path is assigned or read; ValidateCore reports AssemblyUndefinedPath for
        /// it and DisplayName shows "?".
        /// </summary>
        private string path = string.Empty;
        /// <summary>
        /// Keyed by platform id. Values may be null, and the default platform's entry is kept equal
        /// to Path by the Path setter.
        /// </summary>
        private readonly Dictionary<int, string> platformAssemblyPaths =
            new Dictionary<int, string>();
        /// <summary>
        /// Filled only when reflection actually runs. After a cache hit or a missing file it keeps
        /// the text from the previous attempt, and ValidateCore puts that text into the
        /// AssemblyNotLoaded message.
        /// </summary>
        private string reflectionExceptionMessage;

        /// <summary>
        /// Null when the file is not found or reflection returned nothing; ValidateCore treats null
        /// as a fatal load error.
        /// </summary>
        private IReflectedAssembly reflectedAssembly;

        /// <summary>
        /// Both the domain and its application are named after the path, and the domain gets the
        /// current domain's evidence, so the file is loaded in a domain that Reload can unload
        /// afterwards.
        /// </summary>
        private AppDomain CreateAppDomain()
        {
            AppDomainSetup appDomainSetup = new AppDomainSetup();
            //The name of the application is the full path of the assembly.
            appDomainSetup.ApplicationName = this.Path;
            return AppDomain.CreateDomain(this.Path,
                AppDomain.CurrentDomain.Evidence, appDomainSetup);
        }

        /// <summary>
        /// The type name passed here is fixed text and must stay equal to the reflector class's
        /// full name, or the cast and creation fail.
        /// </summary>
        private AssemblyReflector CreateAssemblyReflector(AppDomain domain)
        {
            return (AssemblyReflector)domain.CreateInstanceAndUnwrap(
                typeof(AssemblyReflector).Assembly.FullName,
                "FENLEVIA.Karvonite.Modeling.AssemblyReflector");
        }

        #endregion //Private members


        #region "Overriden members"

        /// <summary>
        /// Gets the value indicating whether the element can be renamed.
        /// </summary>
        protected override bool CanRename
        {
            // The name is always derived from the file path, so it cannot be edited.
            get { return false; }
        }

        protected override void OnRead(XmlNode node)
        {
            base.OnRead(node);

            // The path goes straight into the field, skipping the setter's checks, the cache
            // eviction and the model reload.
            this.path = node.Attributes["Path"].Value;
            XmlNode elements = node["Namespaces"];
            // Each child node is passed to a NamespaceElement constructor together with this
            // element as parent; the object is not kept here.
            foreach (XmlNode child in elements)
            {
                new NamespaceElement(this.Model, this, child);
            }

            int platformId;
            string pathPlatform;
            elements = node["PlatformAssemblyPaths"];
            foreach (XmlNode child in elements)
            {
                platformId = XmlConvert.ToInt32(child.Attributes["PlatformId"].Value);
                pathPlatform = child.Attributes["Path"].Value;
                // Add throws on a repeated PlatformId in the XML, unlike AddPlatformPath, which
                // overwrites.
                this.platformAssemblyPaths.Add(platformId, pathPlatform);
            }
        }

        protected override void OnWrite(XmlWriter writer)
        {
            base.OnWrite(writer);
            // The written layout mirrors OnRead: a Path attribute, a Namespaces section, then one
            // PlatformAssemblyPath entry per map pair.
            writer.WriteAttributeString("Path", this.Path);

            writer.WriteStartElement("Namespaces");
            foreach (NamespaceElement e in this.Elements.GetItems(typeof(NamespaceElement)))
            {
                e.Write(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("PlatformAssemblyPaths");
            foreach (KeyValuePair<int, string> platformAssemblyPath in this.platformAssemblyPaths)
            {
                writer.WriteStartElement("PlatformAssemblyPath");
                writer.WriteAttributeString("PlatformId",
                    XmlConvert.ToString(platformAssemblyPath.Key));
                // A null platform path is written as an empty attribute, so it is read back as ""
                // rather than null; validation treats both the same way.
                writer.WriteAttributeString("Path", platformAssemblyPath.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Checks run from the most basic to the most specific, and each fatal check returns. Only
        /// the first fatal problem is reported; for example, a missing file stops validation before
        /// the load and reference checks.
        /// </summary>
        protected override void ValidateCore()
        {
            string error;
            if (string.IsNullOrEmpty(this.Path))
            {
                error = string.Format("'{0}': undefined path.", this.NameKey);
                this.AddError(ModelElementError.AssemblyUndefinedPath, error,
                    ErrorLevel.FatalError);
                return;
            }
            string realPath;
            // FileExists gives back the resolved path, and the error message shows it so the user
            // can see where the file was looked for.
            if (!this.Model.FileExists(this.Path, out realPath))
            {
                error = string.Format("Could not locate the assembly '{0}'. " +
                    "Check to make sure the assembly '{1}' exists on disk.",
                    this.NameKey, realPath);
                this.AddError(ModelElementError.AssemblyFileNotFound, error,
                    ErrorLevel.FatalError);
                return;
            }
            // The file exists, so a null result here means reflection failed. The stored exception
            // text explains why.
            if (this.reflectedAssembly == null)
            {
                error = string.Format("Could not load the assembly '{0}'. {1}",
                    this.NameKey, this.reflectionExceptionMessage);
                this.AddError(ModelElementError.AssemblyNotLoaded, error,
                    ErrorLevel.FatalError);
                return;
            }
            if (this.reflectedAssembly.HasUnresolvedReferences)
            {
                error = string.Format("'{0}': could not resolve one or more assembly references. " +
                    "Try to add reference paths and make sure the referenced assembly files exist on disk.",
                    this.NameKey);
                this.AddError(ModelElementError.AssemblyUnresolvedReferences,
                    error, ErrorLevel.FatalError);
                return;
            }

            //the other platform assemblies are not required if the platform is the
            //default target platform
            //they can be different, being only necessary with the corresponding target platform
            //so, they are reported with level Error
            foreach (KeyValuePair<int, string> platformAssemblyPath in this.platformAssemblyPaths)
            {
                // The default platform is skipped because its entry equals Path, which was already
                // checked above. With the default entry plus one other entry holding null, this
                // loop adds exactly one AssemblyUndefinedPathPlatform error.
                if (platformAssemblyPath.Key != this.Model.DefaultPlatformId)
                {
                    if (string.IsNullOrEmpty(platformAssemblyPath.Value))
                    {
                        error = string.Format("'{0}': undefined path for platform '{1}'.",
                            this.NameKey, TargetPlatform.GetPlatform(platformAssemblyPath.Key));
                        this.AddError(ModelElementError.AssemblyUndefinedPathPlatform,
                            error, ErrorLevel.Error);
                        // An undefined path has no file to look for, so the existence check is
                        // skipped for that platform.
                        continue;
                    }
                    // These problems use ErrorLevel.Error, not FatalError, because a platform
                    // assembly is needed only when building for that platform.
                    if (!this.Model.FileExists(platformAssemblyPath.Value, out realPath))
                    {
                        error = string.Format("Could not locate the assembly '{0}' for platform '{1}'. " +
                            "Check to make sure the assembly '{2}' exists on disk.", this.NameKey,
                            TargetPlatform.GetPlatform(platformAssemblyPath.Key), realPath);
                        this.AddError(ModelElementError.AssemblyFileNotFoundPlatform,
                            error, ErrorLevel.Error);
                    }
                }
            }
        }

        #endregion  //Overriden members


        #region "Public members"

        /// <summary>
        /// Adds a platform path to this assembly.
        /// </summary>
        /// <param name="platformId">The platform identifier (see TargetPlatform).</param>
        /// <param name="path"></param>
        public void AddPlatformPath(int platformId, string path)
        {
            // The indexer adds a new entry or replaces an existing one, and a null path is
            // accepted.
            this.platformAssemblyPaths[platformId] = path;
        }

        /// <summary>
        /// Adds a type element to this element.
        /// </summary>
        /// <param name="reflectedType">The reflected type.</param>
        /// <returns>The type of the ModelElement added. </returns>
        public TypeElement AddType(IReflectedType reflectedType)
        {
            // The namespace element is found by the reflected namespace name, and the model
            // creates it when it is missing.
            NamespaceElement ne = this.Elements.Find<NamespaceElement>(reflectedType.Namespace);
            if (ne == null)
            {
                ne = this.Model.AddNewNamespace(this, reflectedType.Namespace);
            }
            // Value types become structure elements and classes become class elements. The
            // value-type test runs first, and a type that passes neither test throws.
            if (reflectedType.IsValueType)
            {
                return this.Model.AddNewStructure(ne, reflectedType.Name);
            }
            if (reflectedType.IsClass)
            {
                return this.Model.AddNewClass(ne, reflectedType.Name);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the name of the assembly.
        /// </summary>
        public string AssemblyName
        {
            get
            {
                if (this.reflectedAssembly == null)
                {
                    return string.Empty;
                }
                // Empty until the assembly has been reflected.
                return this.reflectedAssembly.AssemblyName.ToString();
            }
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
            // Only namespace elements can be direct children of an assembly.
            return type == typeof(NamespaceElement);
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // The file-name part of the path, e.g. a path ending in "\\lib\\Data.dll" gives
                // "Data.dll". An empty path, or one ending in a separator, gives "" and is shown
                // as "?".
                string displayName = System.IO.Path.GetFileName(this.Path);
                if (displayName.Trim().Length == 0)
                {
                    displayName = "?";
                }
                return displayName;
            }
        }

        /// <summary>
        /// Finds the Type element with the specified full name.
        /// </summary>
        /// <param name="typeName">The full type name in the form
        /// namespace_name + '.' + type_name</param>
        /// <returns>
        /// The type element if found, otherwise null.
        /// </returns>
        public TypeElement FindTypeElement(string typeName)
        {
            // A linear scan over every namespace and its types. Names are joined as namespace +
            // "." + key and compared with case-sensitive equality, e.g. namespace "A.B" and key
            // "C" match "A.B.C".
            foreach (NamespaceElement nameSpaceElement in this.Elements.GetItems(typeof(NamespaceElement)))
            {
                foreach (TypeElement typeElement in nameSpaceElement.Elements.GetItems(typeof(TypeElement)))
                {
                    string fullName = typeElement.Namespace.Name + "." + typeElement.NameKey;
                    if (fullName == typeName)
                    {
                        return typeElement;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the path of the assembly file elements for the specified platform identifier.
        /// </summary>
        /// <param name="platformId">It is a value specified in TargetPlatform.</param>
        /// <returns>The path for the specified platform. If it could not identify the path
        /// the return value is null.</returns>
        public string GetPlatformPath(int platformId)
        {
            string path;
            // TryGetValue leaves null when the id has no entry, so a missing entry and an entry
            // stored as null look the same to callers.
            this.platformAssemblyPaths.TryGetValue(platformId, out path);
            return path;
        }

        /// <summary>
        /// Gets the name of this element key.
        /// </summary>
        [ReadOnly(true)]
        public override string Name
        {
            // The name follows the file name in Path, so it changes whenever Path does.
            get { return this.DisplayName; }
        }

        /// <summary>
        /// Gets or sets the path of this assembly element.
        /// </summary>   
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public string Path
        {
            get { return this.path; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // A path that is only whitespace is refused along with an empty one.
                if (value.Trim().Length == 0)
                {
                    throw new ArgumentException("value");
                }
                AssemblyElement ae = this.Model.FindAssembly(value);
                // Finding this same element is allowed, so assigning the current path again still
                // goes through.
                if (ae != this && ae != null)
                {
                    throw new ArgumentException("An assembly with the specified path already exists.", "value");
                }
                // The cache entry for the old path is removed before the path changes, so later
                // reflection is not served from it.
                ReflectedAssemblyCache.Remove(this.path);
                // The property-change bracket covers both the field and the default platform
                // entry, so both change together as one Path change.
                this.BeginPropertyChange("Path");
                this.path = value;
                this.AddPlatformPath(this.Model.DefaultPlatformId, value);
                this.EndPropertyChange();
                // The whole model reloads, because other elements may depend on the types this
                // assembly provides.
                this.Model.Reload();
            }
        }

        /// <summary>
        /// Gets the reflected assembly associated with this element.
        /// </summary>
        public IReflectedAssembly ReflectedAssembly
        {
            get { return this.reflectedAssembly; }
        }

        /// <summary>
        /// Re-reads the reflected assembly from an assembly elements.
        /// </summary>
        public void Reload()
        {
            string realPath;
            // If the file cannot be resolved, the reflection data is cleared. ValidateCore then
            // reports the missing file before it ever checks the load.
            if (!this.Model.FileExists(this.Path, out realPath))
            {
                this.reflectedAssembly = null;
                return;
            }           
            // Cache lookups use the resolved path, so a hit skips creating an AppDomain.
            this.reflectedAssembly = ReflectedAssemblyCache.GetReflectedAssembly(realPath);
            if (this.reflectedAssembly == null)
            {
                AppDomain appDomain = null;
                try
                {
                    appDomain = this.CreateAppDomain();
                    AssemblyReflector reflector = this.CreateAssemblyReflector(appDomain);
                    // The model's search paths, member display format and language are passed
                    // along, and any failure text comes back through the out field.
                    this.reflectedAssembly = reflector.Reflect(realPath,
                        this.Model.GetAssemblySearchPaths(), out this.reflectionExceptionMessage,
                        this.Model.MemberDisplayFormat, this.Model.Language);
                    // Only successful results are cached, so a failed load is tried again on the
                    // next Reload.
                    if (this.reflectedAssembly != null)
                    {
                        ReflectedAssemblyCache.Add(realPath, this.reflectedAssembly);
                    }
                }
                finally
                {
                    // The temporary domain is unloaded whether reflection returned or threw.
                    if (appDomain != null)
                    {
                        AppDomain.Unload(appDomain);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the platform path from this assembly.
        /// </summary>
        /// <param name="platformId">It is a value specified in TargetPlatform.</param>
        public void RemovePlatformPath(int platformId)
        {
            // Removing an id that has no entry does nothing. Removing the default platform's entry
            // leaves Path unchanged, but GetPlatformPath then returns null for that platform.
            this.platformAssemblyPaths.Remove(platformId);
        }

        #endregion  //Public members
    }
}
