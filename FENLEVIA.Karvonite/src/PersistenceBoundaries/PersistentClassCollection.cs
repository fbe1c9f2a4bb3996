using System;
using System.Collections.Generic;


namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    
    /// <summary>
    /// Represents a read-only collection of <c>PersistentClass</c> objects.
    /// </summary>
    internal sealed class PersistentClassCollection : PersistenceModelMemberCollection<PersistentClass> {

        /// <summary>
        /// Keyed by system type; a duplicate type in the list makes Add throw during construction.
        /// </summary>
        private readonly Dictionary<Type, PersistentClass> itemsByType = new Dictionary<Type, PersistentClass>();


        internal PersistentClassCollection(IList<PersistentClass> list): base(list) {

            for (int i = 0; i < list.Count; i++) {
                itemsByType.Add(list[i].SystemType, list[i]);
            }
        }

        internal bool Contains(Type persistentType) {

            if (persistentType == null)
                throw new ArgumentNullException("persistentType");

            return itemsByType.ContainsKey(persistentType);
        }

        /// <summary>
        /// Gets the persistent class that matches the specified type. If not found, return <c>null</c>.
        /// </summary>
        internal PersistentClass Find(Type persistentType) {

            PersistentClass persistentClass = null;
            itemsByType.TryGetValue(persistentType, out persistentClass);

            return persistentClass;
        }
    }
}
