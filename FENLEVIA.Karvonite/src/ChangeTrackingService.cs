using System.Collections.Generic;
using System.Linq;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	// Tracks changes made to persistent objects.
	// This class is not only reusable, but also reduces the number of references 
	// from indiviual types to ObjectSlotProcessor class.
	sealed class ChangeTrackingService
	{
		// Objects that must be ensured after a specific operation
		readonly Dictionary<object, ObjectSlot> ensuredObjects = new Dictionary<object, ObjectSlot>();

		// Fields
		private bool hasChanges;
		private readonly ObjectSlotProcessor processor;

		// All tracked objects by identity
		readonly Dictionary<int, TrackedObjectSlot> trackedSlots = new Dictionary<int, TrackedObjectSlot>();
		private readonly bool trackChangedDataMembers;

		// Constructors
		internal ChangeTrackingService(ObjectSlotProcessor processor, bool trackChangedDataMembers)
		{
			// Initialize fields
			this.processor = processor;
			this.trackChangedDataMembers = trackChangedDataMembers;
		}

		// Methods
		private IList<ObjectSlot> AddObjectGraph(object item)
		{
			// List of all new object slots
			List<ObjectSlot> slots = new List<ObjectSlot>();

			// It's probable that the graph has been ensured before. Lets not waste time.
			if(this.ensuredObjects.ContainsKey(item))
			{
				return slots;
			}

			// Scan the object graph and add all new objects to the ObjectSlotProcessor
			foreach(ObjectGraphNode node in ObjectGraph.Scan(this.processor.PersistenceModel, item))
			{
				// Match the instance to the slot
				ObjectSlot slot = this.processor.GetSlot(node.Instance);

				// If this instance is not contained in the slot processor register a new one
				if(slot == null)
				{
					// Only the root of the scan becomes publicly visible. Objects reached through
					// references are registered as not visible.
					ObjectSlotVisibility visibility = node.Parent == null ? ObjectSlotVisibility.Public : ObjectSlotVisibility.Private;
					slot = this.processor.RegisterNewObjectSlot(node.PersistentClass, node.Instance, visibility);
					this.Track(slot, ObjectState.New);
					slots.Add(slot);
				}

				// Map the object to the slot
				if(!this.ensuredObjects.ContainsKey(node.Instance))
				{
					this.ensuredObjects.Add(node.Instance, slot);
				}
			}

			return slots;
		}

		private List<TrackedObjectSlot> GetChangesCore()
		{
			// Collect changes
			List<TrackedObjectSlot> changedSlots = new List<TrackedObjectSlot>();
			foreach(TrackedObjectSlot slot in this.trackedSlots.Values)
			{
				slot.UpdateState();
				if(slot.State != ObjectState.Unchanged)
				{
					changedSlots.Add(slot);
				}
			}
			return changedSlots;
		}

		private void StopTracking(int identity)
		{
			this.trackedSlots.Remove(identity);
		}

		// Public interface
		internal void AcceptChanges()
		{
			// Stop tracking deleted slots. Tracking for any new instance has started already.
			List<int> deletedSlots = new List<int>();
			foreach(TrackedObjectSlot tracked in this.trackedSlots.Values)
			{
				if(tracked.State == ObjectState.Deleted)
				{
					deletedSlots.Add(tracked.Identity);
				}
			}

			// Accept the changes of all tracked slots
			foreach(TrackedObjectSlot tracked in this.trackedSlots.Values)
			{
				// This must run before the removals: AcceptChanges on a deleted entry clears its
				// slot, so Identity cannot be read afterwards.
				tracked.AcceptChanges();
			}

			for(int i = 0; i < deletedSlots.Count; i++)
			{
				this.trackedSlots.Remove(deletedSlots[i]);
			}

			// There are no changes any more
			this.hasChanges = false;
		}

		internal void Clear()
		{
			this.ensuredObjects.Clear();
			this.trackedSlots.Clear();

			// There are no changes any more
			this.hasChanges = false;
		}

		// Makes sure all instances referenced from the specified collection of changes are already tracked. 
		// Called before infrastructure tasks that need to know the identities of all data objects and types.
		private void DiscoverAttachedObjects(IEnumerable<TrackedObjectSlot> changes)
		{
			// We'll reuse the mapping process, so clear it
			this.ensuredObjects.Clear();

			// Map all instances with their identities and ensure all referenced instances are attached
			Dictionary<int, object> mappings = new Dictionary<int, object>();
			foreach(TrackedObjectSlot trackedChange in changes)
			{
				// Deleted slots have no outgoing references. Skip them
				if(trackedChange.State != ObjectState.Deleted)
				{
					// Get the object slot
					ObjectSlot objectSlot = this.processor.GetSlot(trackedChange.Identity);

					// Skip already mapped objects and those that contain only value types
					if(!mappings.ContainsKey(objectSlot.Identity) && objectSlot.PersistentClass.HasPersistentClasses)
					{
						// Register all referenced object
						IList<ObjectSlot> newSlots = this.AddObjectGraph(objectSlot.Instance);

						// Add mappings
						for(int j = 0; j < newSlots.Count; j++)
						{
							ObjectSlot newSlot = newSlots[j];
							if(!mappings.ContainsKey(newSlot.Identity))
							{
								mappings.Add(newSlot.Identity, newSlot.Instance);
							}
						}
					}
				}
			}
		}

		internal TrackedObjectSlot GetTrackedSlot(int identity)
		{
			TrackedObjectSlot trackedSlot;
			this.trackedSlots.TryGetValue(identity, out trackedSlot);
			return trackedSlot;
		}

		/// <summary>
		/// Newly referenced objects are only registered during discovery, so the change list is
		/// collected a second time to include them as New.
		/// </summary>
		internal List<TrackedObjectSlot> GetChanges()
		{
			// Initial collection of changes
			List<TrackedObjectSlot> changes = this.GetChangesCore();

			// Check if there are any new instances in the upcoming changes
			if(changes.Count > 0)
			{
				// Make sure all referenced instances are already attached
				this.DiscoverAttachedObjects(changes);
				// Clear the same list
				changes.Clear();
				// Final collection of changes
				changes.AddRange(this.GetChangesCore());
			}

			return changes;
		}

		internal bool HasChanges()
		{
			// If the ObjectSpace has been marked as changed do not do expesive checks.
			if(this.hasChanges)
			{
				return true;
			}

			foreach(TrackedObjectSlot trackedSlot in this.trackedSlots.Values)
			{
				if(trackedSlot.UpdateState() != ObjectState.Unchanged)
				{
					this.hasChanges = true;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This expects the identity to be tracked. An unknown identity gives a null slot, which
		/// throws.
		/// </summary>
		internal bool HasChanges(int identity)
		{
			// Get the tracked slot and update its state
			TrackedObjectSlot trackedSlot = this.GetTrackedSlot(identity);
			trackedSlot.UpdateState();

			// Did the single instance change?
			bool objectChanged = trackedSlot.State != ObjectState.Unchanged;

			// If this instance changed then inspect the upcoming changes and discover references to new instances
			if(objectChanged)
			{
				this.DiscoverAttachedObjects(new[] { trackedSlot });
			}

			return objectChanged;
		}

		internal void StopTracking(ObjectSlot slot)
		{
			this.StopTracking(slot.Identity);
		}

		internal void Track(ObjectSlot slot, ObjectState state)
		{
			// Add the slot if not present
			if(!this.trackedSlots.ContainsKey(slot.Identity))
			{
				this.trackedSlots.Add(slot.Identity, new TrackedObjectSlot(slot, state, this.trackChangedDataMembers));
			}
		}

		internal IEnumerable<TrackedObjectSlot> TrackedSlots
		{
			get
			{
				// Return the tracked object slots
				return this.trackedSlots.Values;
			}
		}

		/// <summary>
		/// The indexer throws KeyNotFoundException when the identity is not tracked.
		/// </summary>
		internal void RefreshSnapshot(int identity)
		{
			this.trackedSlots[identity].RefreshSnapshot();
		}
	}
}
