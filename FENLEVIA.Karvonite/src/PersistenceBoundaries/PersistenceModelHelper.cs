namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Reflection;

    #endregion

    #region PersistenceModelHelper Class

    /// <summary>
    /// Provides helper methods to manage persistent model elements.
    /// </summary>
    internal static class PersistenceModelHelper
    {
        #region Private Static Fields

        /// <summary>
        /// Represents the binding flags used when inspecting properties and fields firstly defined at
        /// the specified type.
        /// </summary>
        private const BindingFlags bindingFlagsForDeclaredDataMember = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Represents an array of types that explicitly indicates an empty set of arguments.
        /// </summary>
        private static readonly Type[] emptyTypes = new Type[0];

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Creates a persistence model from an embedded resource and returns it.
        /// </summary>
        /// <param name="persistenceModelName">The full name of the persistence model to load (including extension).</param>
        /// <param name="assemblyName">The name of the assembly where the persistence model is located.</param>
        /// <returns>A representative instance of the persistent model.</returns>
        internal static PersistenceModel CreatePersistenceModel(string persistenceModelName, string assemblyName)
        {
            // Load assembly.
            var assembly = Assembly.Load(assemblyName);

            // Obtain embedded resource.
            string model = null;
            // The flag lets a second match be detected.
            bool found = false;

            // Search embedded resource.
            var resources = assembly.GetManifestResourceNames();
            for (int i = 0; i < resources.Length; i++)
            {
                // Matching is done by name suffix, because resource names carry the default
                // namespace and folder path as a prefix.
                if (resources[i].EndsWith(persistenceModelName, StringComparison.Ordinal))
                {
                    if (found)
                    {
                        // Two resources with the same suffix would make the choice ambiguous, so
                        // this throws instead of picking one.
                        throw new InvalidOperationException("There are multiple embedded resources that match the supplied persistence model name.");
                    }
                    else
                    {
                        model = resources[i];
                        found = true;
                    }
                }
            }

            if (!found)
            {
                throw new InvalidOperationException("Could not find an embedded resource that matches the specified persistence model name.");
            }

            // Read embedded resource.
            PersistenceModel result;
            using (var stream = assembly.GetManifestResourceStream(model))
            {
                // The stream is disposed once the model has been built, so the constructor must
                // read it fully.
                result = new PersistenceModel(stream);
            }

            // Return created instance.
            return result;
        }

        /// <summary>
        /// Gets the representative object of the specified class' field.
        /// </summary>
        /// <param name="type">The class to search the field.</param>
        /// <param name="fieldName">The name of the field to retrieve.</param>
        /// <returns>An instance of FieldInfo which corresponds to the specified field.</returns>
        internal static FieldInfo GetDeclaredField(Type type, string fieldName)
        {
            // DeclaredOnly excludes inherited members, which are looked up on their own declaring
            // types.
            return type.GetField(fieldName, bindingFlagsForDeclaredDataMember);
        }

        /// <summary>
        /// Gets the representative objects of all fields defined within the specified type.
        /// </summary>
        /// <param name="type">The type whose declared field will be retrieved.</param>
        /// <returns>An array of class <see cref="FieldInfo"/> that represents the fields firstly defined at the specified type.</returns>
        internal static FieldInfo[] GetDeclaredFields(Type type)
        {
            return type.GetFields(bindingFlagsForDeclaredDataMember);
        }

        /// <summary>
        /// Gets the representative object of the specified class' property.
        /// </summary>
        /// <param name="type">The class to search the property.</param>
        /// <param name="propertyName">The name of the property to retrieve.</param>
        /// <returns>An instance of PropertyInfo which corresponds to the specified property.</returns>
        internal static PropertyInfo GetDeclaredProperty(Type type, string propertyName)
        {
            return type.GetProperty(propertyName, bindingFlagsForDeclaredDataMember);
        }

        /// <summary>
        /// Gets the representative objects of all properties defined within the specified type.
        /// </summary>
        /// <param name="type">The type whose declared property will be retrieved.</param>
        /// <returns>An array of class <see cref="PropertyInfo"/> that represents the properties firstly defined at the specified type.</returns>
        internal static PropertyInfo[] GetDeclaredProperties(Type type)
        {
            return type.GetProperties(bindingFlagsForDeclaredDataMember);
        }

        /// <summary>
        /// Gets the default constructor of the specified type.
        /// </summary>
        /// <param name="type">The type where the constructor is defined.</param>
        /// <returns>An object PersistentPropertyInfo that represents the default constructor of the specified type.</returns>
        internal static ConstructorInfo GetDefaultConstructor(Type type)
        {
            // Matches a parameterless constructor of any visibility; returns null if there is
            // none.
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, PersistenceModelHelper.emptyTypes, null);
        }

        /// <summary>
        /// Gets the type that corresponds to an interface implemented by the specified source type. The source type may
        /// actually implement multiple interfaces that match up type name and assembly so the type to search must be
        /// retrieved from another type.
        /// </summary>
        /// <param name="sourceType">The type whose implemented interface will be retrieved.</param>
        /// <param name="interfaceTypeToSearch">The interface type to retrieve its corresponding implemented instance.</param>
        /// <returns>The instance of Type that corresponds to the interface.</returns>
        internal static Type GetInterface(Type sourceType, Type interfaceTypeToSearch)
        {
            foreach (var typeInterface in sourceType.GetInterfaces())
            {
                // The name is compared as namespace plus name, not FullName, because a constructed
                // generic interface's FullName includes its type arguments.
                if (typeInterface.Assembly == interfaceTypeToSearch.Assembly
                    && typeInterface.Namespace + "." + typeInterface.Name == interfaceTypeToSearch.FullName)
                {
                    return typeInterface;
                }
            }

            // Returns null when nothing matches.
            return null;
        }

        #endregion
    }

    #endregion
}
