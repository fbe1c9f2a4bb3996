using System.Collections.Generic;


namespace FENLEVIA.Karvonite.Modeling {

	// Caches reflected assemblies because GetReflectedAssembly is used a lot and references can't be stored
	// in the model file, as a model file uses multiple assemblies for the platforms.

    internal static class ReflectedAssemblyCache {
        /// <summary>
        /// Adding a path that is already cached replaces the earlier entry instead of throwing.
        /// </summary>
        internal static void Add(string path, IReflectedAssembly reflectedAssembly) {
            reflectedAssemblies[path] = reflectedAssembly;
        }

        internal static void Clear() {
            reflectedAssemblies.Clear();
        }

        /// <summary>
        /// Returns null when the path was never added or has been removed, so callers must check
        /// for null.
        /// </summary>
        internal static IReflectedAssembly GetReflectedAssembly(string path) {
            IReflectedAssembly reflectedAssembly;

            reflectedAssemblies.TryGetValue(path, out reflectedAssembly);
            return reflectedAssembly;
        }

        internal static void Remove(string path) {
            reflectedAssemblies.Remove(path);
        }

        private static readonly Dictionary<string, IReflectedAssembly> reflectedAssemblies = new Dictionary<string, IReflectedAssembly>();
    }
}
