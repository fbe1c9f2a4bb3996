using System;
using System.Collections.Generic;

namespace FENLEVIA.Karvonite
{
	// Object slot collection with two indexes, one by identity and another by instance.
	// This class is not thread safe.
	sealed class ObjectSlotContainer
	{
		// Slot indexes
		private readonly Dictionary<int, ObjectSlot> slotsByIdentity;
		/// <summary>
		/// The instance index is built only when OptimizeInstanceSearch is on. While it is null,
		/// lookups by instance scan every slot.
		/// </summary>
		private Dictionary<object, ObjectSlot> slotsByInstance;

		// Constructors
		internal ObjectSlotContainer(int capacity)
		{
			this.slotsByIdentity = new Dictionary<int, ObjectSlot>(capacity);
		}

		// Methods
		// Adds an object slot to all indexes
		internal void Add(ObjectSlot slot)
		{
			this.slotsByIdentity.Add(slot.Identity, slot);
			if(this.slotsByInstance != null)
			{
				// Adding a second slot for the same instance throws here only while the instance
				// index exists.
				this.slotsByInstance.Add(slot.Instance, slot);
			}
		}

		// Clears all indexes
		internal void Clear()
		{
			this.slotsByIdentity.Clear();
			if(this.slotsByInstance != null)
			{
				this.slotsByInstance.Clear();
			}
			// Clearing also drops the instance index, so optimization has to be turned on again
			// after a clear.
			this.OptimizeInstanceSearch = false;
		}

		// Determines whether the slot with the specified identity is tracked
		internal bool Contains(int identity)
		{
			return this.slotsByIdentity.ContainsKey(identity);
		}

		// Returns the number of object slots
		internal int Count
		{
			get
			{
				return this.slotsByIdentity.Count;
			}
		}

		// Returns the slot with the specified identity
		internal ObjectSlot GetSlot(int identity)
		{
			ObjectSlot slot;
			this.slotsByIdentity.TryGetValue(identity, out slot);
			return slot;
		}

		// Returns the slot associated with the specified instance
		internal ObjectSlot GetSlot(object instance)
		{
			// Find the slot using the hastable if exists
			if(this.slotsByInstance != null)
			{
				ObjectSlot slot;
				this.slotsByInstance.TryGetValue(instance, out slot);
				return slot;
			}

			// If the index is not present do enumeration search
			foreach(ObjectSlot candidate in this.slotsByIdentity.Values)
			{
				// Reference equality is used, matching the dictionary index only when the instance
				// types keep default equality.
				if(candidate.HasInstance && candidate.Instance == instance)
				{
					return candidate;
				}
			}

			// Slot not found
			return null;
		}

		// Gets or sets a value that indicates whether the container has hashtable to optimize search by instance
		internal bool OptimizeInstanceSearch
		{
			get
			{
				return this.slotsByInstance != null;
			}

			set
			{
				if(value != this.OptimizeInstanceSearch)
				{
					if(value)
					{
						// On new slot adds the slot will be updated
						this.slotsByInstance = new Dictionary<object,ObjectSlot>(this.slotsByIdentity.Count);

						// Build the hashtable
						foreach(ObjectSlot slot in this.slotsByIdentity.Values)
						{
							// This requires every slot to have an instance. A slot without one
							// would throw or index null.
							this.slotsByInstance.Add(slot.Instance, slot);
						}
					}
					else
					{
						this.slotsByInstance.Clear();
						this.slotsByInstance = null;
					}
				}
			}
		}

		// Removes the object slot with the specified identity
		internal void Remove(int identity)
		{
			ObjectSlot slot = this.GetSlot(identity);
			if(slot != null)
			{
				this.Remove(slot);
			}
		}

		internal void Remove(ObjectSlot slot)
		{
			// Remove the slot based on its identity
			this.slotsByIdentity.Remove(slot.Identity);

			// Remove the slot from the instance mapper if exists
			if(this.slotsByInstance != null && slot.HasInstance)
			{
				this.slotsByInstance.Remove(slot.Instance);
			}
		}

		// Returns the object slots held by this container
		internal IEnumerable<ObjectSlot> Slots
		{
			get
			{
				return this.slotsByIdentity.Values;
			}
		}
	}
}
