/*
 * Holds one stored object's identity, persistent class and visibility, together with the processor
 * that owns the slot and an instance that is created on demand. The Instance getter creates the
 * object on first access and asks the processor to fill it, while HasInstance checks for it
 * without triggering that. Equality and hashing use only the identity.
 */
using System;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
    /// <summary>
    /// Represents an object slot.
    /// </summary>
    internal sealed class ObjectSlot : IEquatable<ObjectSlot> {

        #region Variables

        /// <summary>
        /// Null until it is supplied to the constructor or created by the first Instance access.
        /// </summary>
        private object instance;

        internal readonly int Identity;
        internal readonly PersistentClass PersistentClass;
        internal readonly ObjectSlotProcessor Processor;

        #endregion


      
      
        
        #region Constructor

        internal ObjectSlot(ObjectSlotProcessor processor, int identity, PersistentClass persistentClass, 


            ObjectSlotVisibility visibility, object instance) {
            
            Processor = processor;
            Identity = identity;
            PersistentClass = persistentClass;
            Visibility = visibility;
            this.instance = instance;
        }

        #endregion


      
      
        #region Comparing

        public bool Equals(ObjectSlot other) {

            if (other == null)
                return false;

            return other.Identity == Identity;
        }

        internal void EnsureInstance() {

            if (instance == null) {

                // The instance is assigned before DeserializeObject is called, so a re-entrant
                // Instance call during deserialization gets this object instead of starting again.
                instance = PersistentClass.CreateInstance();
                // Get the data.
                Processor.DeserializeObject(this);
            }
        }

        internal bool HasInstance { 
            get { return instance != null; } 
        }

        internal object Instance {
            get { EnsureInstance(); return instance; }
        }

        internal ObjectSlotVisibility Visibility { get; set; }

        #endregion


       
       

        #region Object's overrides

        public override bool Equals(object obj) {

            ObjectSlot objectSlot = obj as ObjectSlot;

            if (objectSlot == null)
                return false;

            return objectSlot.Identity == Identity;
        }

        /// <summary>
        /// Hashing on Identity matches both Equals overloads.
        /// </summary>
        public override int GetHashCode() {
            return Identity;
        }

        #endregion
    }
}
