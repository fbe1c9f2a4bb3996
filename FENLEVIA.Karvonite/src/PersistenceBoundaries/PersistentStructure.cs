using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Collections.ObjectModel;


namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    
    /// <summary>
    /// Represents a persistable type that can only be persisted when a persistable class is persisted.
    /// </summary>
    internal sealed class PersistentStructure : PersistentType {


        /// <summary>
        /// All the declared data members of the structure.
        /// </summary>
        private readonly ReadOnlyCollection<PersistentDataMember> allMembersCollection;
        /// <summary>
        /// Keyed by member id; a duplicate id among fields and properties throws during
        /// construction.
        /// </summary>
        private readonly Dictionary<int, PersistentDataMember> allMembers = new Dictionary<int, PersistentDataMember>();

        #region Constructor

        internal PersistentStructure(PersistenceModel persistenceModel, XElement element)
            : base(persistenceModel, element, PersistentTypeKind.Structure) {

            // Fields come before properties in AllMembers.
            var members = new List<PersistentDataMember>();

            // Add all declared data members.
            for (int i = 0; i < this.DeclaredFields.Count; i++) {

                allMembers.Add(DeclaredFields[i].Id, DeclaredFields[i]);
                members.Add(DeclaredFields[i]);
            }

            for (int i = 0; i < this.DeclaredProperties.Count; i++) {

                allMembers.Add(DeclaredProperties[i].Id, DeclaredProperties[i]);
                members.Add(DeclaredProperties[i]);
            }

            this.allMembersCollection = new ReadOnlyCollection<PersistentDataMember>(members);
        }

        #endregion

        internal override ReadOnlyCollection<PersistentDataMember> AllMembers {
            get { return this.allMembersCollection; }
        }

        /// <summary>
        /// Creates a new instance of the structure.
        /// </summary>
        internal override object CreateInstance() {
            // Requires a public parameterless constructor, or a value type.
            return Activator.CreateInstance(this.SystemType);
        }

        /// <summary>
        /// Returns the specified data member; otherwise, returns a null reference if it isn't found.
        /// </summary>
        internal override PersistentDataMember GetMember(int id) {

            PersistentDataMember member;
            this.allMembers.TryGetValue(id, out member);

            return member;
        }
    }
}
