using System.Collections.Generic;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	// This class supports the infrastructure.
	// Allows application code to work with this type but does not guarantee future compatibility.
	sealed class TrackedObjectSlot
	{
		// Fields
		private readonly IList<PersistentDataMember> changedDataMembers;
		private ObjectSlot slot;
		private Snapshot snapshot;
		private ObjectState state;

		// Constructors
		internal TrackedObjectSlot(ObjectSlot slot, ObjectState state, bool trackChangedDataMembers)
		{
			this.slot = slot;
			this.state = state;

			// Create a collection for changed data members
			if(trackChangedDataMembers)
			{
				this.changedDataMembers = new List<PersistentDataMember>();
			}

			// Create snapshot only for unchanged objects. New objects cannot be compared.
			if(state == ObjectState.Unchanged)
			{
				this.CreateSnapshot();
			}
		}

		// Methods
		private void CreateSnapshot()
		{
			this.snapshot = new Snapshot(this.slot);
		}

		internal void EnsureModified()
		{
			if(this.state == ObjectState.Unchanged)
			{
				this.state = ObjectState.Modified;
			}
		}

		// Public interface
		internal void AcceptChanges()
		{
			if(this.changedDataMembers != null)
			{
				this.changedDataMembers.Clear();
			}

			// New and modified objects become unchanged, and their snapshot is captured or re-read
			// so that later comparisons start from the current values.
			if(this.State == ObjectState.Modified || this.State == ObjectState.New)
			{
				// Accepted changes equal to unchanged
				this.state = ObjectState.Unchanged;

				// Create snapshot if needed
				if(this.snapshot == null)
				{
					this.CreateSnapshot();
				}
				else
				{
					// The existing snapshot was lazy. Reevaluate.
					this.snapshot.ReadValuesFromInstance();
				}
			}

			// A deleted entry gives up its slot, so Identity throws after this point. The owning
			// service removes the entry afterwards.
			if(this.State == ObjectState.Deleted)
			{
				// Release the slot and the snapshot of deleted objects
				this.slot = null;
				this.snapshot = null;
			}
		}

		internal IList<PersistentDataMember> ChangedDataMembers
		{
			get
			{
				return this.changedDataMembers;
			}
		}

		internal void Delete()
		{
			this.state = ObjectState.Deleted;
			this.snapshot = null;
		}

		/// <summary>
		/// This requires changed-member tracking. When tracking is off, changedDataMembers is null
		/// and the foreach throws.
		/// </summary>
		internal PersistentDataMember GetChangedDataMember(int dataMemberId)
		{
			foreach(PersistentDataMember dataMember in this.changedDataMembers)
			{
				if(dataMember.Id == dataMemberId)
				{
					return dataMember;
				}
			}
			return null;
		}

		internal int Identity
		{
			get
			{
				return this.slot.Identity;
			}
		}

		internal void RefreshSnapshot()
		{
			// Only unchanged objects take the refreshed values as their baseline. If called for other states simply ignore.
			if(this.state == ObjectState.Unchanged)
			{
				this.snapshot.ReadValuesFromInstance();
			}
		}

		internal ObjectSlot Slot
		{
			get
			{
				return this.slot;
			}
		}

		internal ObjectState State
		{
			get
			{
				return this.state;
			}
		}

		internal ObjectState UpdateState()
		{
			// No need to check if the object was deleted because it is excluded from ChangeTrackingService.
			// Also if the object is new compare would be cheaper and more reliable.

			// Compare unchanged and modified objects, so the changed members are collected again after each edit
			if(this.state == ObjectState.Unchanged || this.state == ObjectState.Modified)
			{
				// Only these objects have a snapshot to compare against. A mismatch moves it
				// to Modified, and that state does not revert until AcceptChanges.
				if(this.snapshot.GetState(this.changedDataMembers) == SnapshotState.DoesNotMatchSource)
				{
					this.EnsureModified();
				}
			}
			return this.state;
		}
	}
}
