namespace FENLEVIA.Karvonite
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FENLEVIA.Karvonite.PersistenceBoundaries;
    using System.IO;

    #endregion

    #region ObjectSlotProcessor Class

    /// <summary>
    /// Manages the objects instantiated from the persistent model associated with a certain object library.
    /// </summary>
    internal sealed class ObjectSlotProcessor
    {
        #region Private Fields

        #region Service Managers

        /// <summary>
        /// Indicates whether changes can be performed over objects associated with the object slot processor.
        /// </summary>
        private readonly bool allowChanges;

        /// <summary>
        /// The change tracking service which allows to track all changes performed over the objects associated
        /// to the object slot processor.
        /// </summary>
        private readonly ChangeTrackingService changeTrackingService;

        /// <summary>
        /// Indicates whether the object slot processor allows concurrent access.
        /// </summary>
        private readonly bool enableConcurrency;

        /// <summary>
        /// The object library that is being handled by the object slot processor.
        /// </summary>
        private readonly ObjectLibrary objectLibrary;

        /// <summary>
        /// The remote change tracking service which allows to track all changes performed over the objects associated
        /// to the object slot processor in concurrency environments.
        /// </summary>
        private readonly RemoteChangeTrackingService remoteChangeTrackingService;

        /// <summary>
        /// The container of object slots.
        /// </summary>
        private readonly ObjectSlotContainer slotContainer;

        #endregion

        #endregion

        #region Internal Fields

        /// <summary>
        /// The object reader which allows to obtain objects from the underlying object library.
        /// </summary>
        internal readonly ObjectReader ObjectReader;

        /// <summary>
        /// The object writer which allows to save objects to the underlying object library.
        /// </summary>
        internal readonly ObjectWriter ObjectWriter;

        /// <summary>
        /// Represents the persistent model that provides information about the persistent-ignorant classes.
        /// </summary>
        internal readonly PersistenceModel PersistenceModel;

        /// <summary>
        /// The undo service which allows to undo all changes performed to an object.
        /// </summary>
        internal readonly UndoService UndoService;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectSlotProcessor"/> class.
        /// </summary>
        /// <param name="persistenceModel">The persistent model that provides information about the persistent-ignorant classes.</param>
        /// <param name="fileName">The name of the file being handled by the object slot processor.</param>
        /// <param name="allowChanges">Indicates whether changes can be performed over objects associated with the object slot processor.</param>
        /// <param name="enableConcurrency">Indicates whether the object slot processor allows concurrent access.</param>
        /// <param name="onProgress">The action to raise when the processor has made some progress.</param>
        internal ObjectSlotProcessor(PersistenceModel persistenceModel, string fileName, bool allowChanges, bool enableConcurrency, Action<int> onProgress)
        {
            // Set fields.
            this.PersistenceModel = persistenceModel;
            // Read-only processors never create the change tracking, undo or writer services, so
            // members that use them must guard on this flag.
            this.allowChanges = allowChanges;
            this.enableConcurrency = enableConcurrency;

            #region Initialize Service Managers

            // Initialize object reader.
            this.ObjectReader = new ObjectReader(this);

            // Initialize change tracking services.
            if (allowChanges)
            {
                // The undo service and writer exist only when changes are allowed; with
                // allowChanges false these stay null.
                this.changeTrackingService = new ChangeTrackingService(this, enableConcurrency);
                this.UndoService = new UndoService(persistenceModel);
                this.ObjectWriter = new ObjectWriter(this);
            }

            // Initialize concurrency services.
            if (enableConcurrency)
            {
                // Created before SynchronizeSlots runs, which clears and fills it when concurrency
                // is on.
                this.remoteChangeTrackingService = new RemoteChangeTrackingService();
            }

            #endregion

            // Create object library.
            this.objectLibrary = new ObjectLibrary(this.PersistenceModel.Guid, fileName);

            // Open the object library.
            this.objectLibrary.AccessMode = allowChanges ? ObjectLibraryAccessMode.ReadWrite : ObjectLibraryAccessMode.ExclusiveRead;
            // Must be open before the slot container is sized from the index entry count and
            // before slots are synchronized.
            this.objectLibrary.Open();

            // Initialize the object slot container.
            this.slotContainer = new ObjectSlotContainer(this.objectLibrary.IndexEntryCount);

            try
            {
                // Synchronize all slots present in the object library index with those in the slot container.
                SynchronizeSlots();

                // Load all public objects into memory.
                LoadPublicObjectSlots(onProgress);
            }
            catch
            {
                // No processor is returned to close the library later.
                this.objectLibrary.Close();
                throw;
            }

            // Close object library.
            if (!allowChanges || enableConcurrency)
            {
                // A read-only or shared library is closed after loading so the file is not held; a
                // private writable library stays open until Close.
                this.objectLibrary.Close();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Raises the <see cref="InvalidOperationException"/> in case the processor does not allow changes.
        /// </summary>
        /// <exception cref="InvalidOperationException">Changes are not allowed.</exception>
        private void CheckAllowChanges()
        {
            if (!this.allowChanges)
            {
                throw new InvalidOperationException("Changes are not allowed.");
            }
        }

        /// <summary>
        /// Populates an object with the data associated to the specified slot.
        /// </summary>
        /// <param name="slot">The object slot which contains the information about the object to be populated.</param>
        /// <param name="refreshMode">The refresh mode to use when populating the object.</param>
        private void DeserializeObject(ObjectSlot slot, RefreshMode refreshMode)
        {
            // Get object identity.
            int identity = slot.Identity;

            // Get data associated with object.
            using (MemoryStream input = this.objectLibrary.GetObjectStream(identity))
            {
                // Deserialize object.
                this.ObjectReader.Read(input, slot, refreshMode);
            }
        }

        /// <summary>
        /// Indicates whether an slot matches the conditions imposed by the specified filter.
        /// </summary>
        /// <param name="slot">The object slot to evaluate against the filter.</param>
        /// <param name="objectSlotFilter">The filter to validate the object slot.</param>
        /// <returns><c>True</c> if the object slot matches the filter; otherwise, <c>false</c>.</returns>
        private static bool DoesSlotMatchFilter(ObjectSlot slot, ObjectSlotFilter objectSlotFilter)
        {
            return objectSlotFilter == ObjectSlotFilter.PublicAndPrivate ||
              (objectSlotFilter == ObjectSlotFilter.PublicOnly && slot.Visibility == ObjectSlotVisibility.Public) ||
              (objectSlotFilter == ObjectSlotFilter.PrivateOnly && slot.Visibility == ObjectSlotVisibility.Private);
        }

        /// <summary>
        /// Enumerates all slots that match the conditions of the specified filter.
        /// </summary>
        /// <param name="objectSlotFilter">The filter to be used to iterate the object slots.</param>
        /// <returns>An enumerable collection of object slots.</returns>
        private IEnumerable<ObjectSlot> EnumerateSlots(ObjectSlotFilter objectSlotFilter)
        {
            foreach (var slot in this.slotContainer.Slots)
            {
                if (DoesSlotMatchFilter(slot, objectSlotFilter))
                {
                    yield return slot;
                }
            }
        }

        #region Identity Generation

        /// <summary>
        /// Gets a new object identity for a specific object.
        /// </summary>
        /// <returns>A new object identity.</returns>
        private int GetNewObjectIdentity()
        {
            // Get new identity.
            var result = this.objectLibrary.GetNewIdentity();

            // Check that no duplicated identity has occurred.
            if (this.slotContainer.Contains(result))
            {
                // A clash means the library's identity counter is behind the identities already
                // present in memory.
                throw new InvalidOperationException("A duplicated identity has been created.");
            }

            // Return new identity.
            return result;
        }

        #endregion

        #region Load Objects

        /// <summary>
        /// Populates all public slots which instances have not been initialized yet.
        /// </summary>
        /// <param name="onProgress">The action to raise when the loader has made some progress.</param>
        private void LoadPublicObjectSlots(Action<int> onProgress)
        {
            #region Define local variables and record opening

            int count = 0;
            EventHandler trackProgress = null;
            #region report progress

            // Check whether progress report is needed.
            if (onProgress != null)
            {
                // Track loading progress.
                trackProgress = delegate
                {
                    // Counts every deserialized object, including referenced private ones, so the
                    // total can pass the slot count; Math.Min caps it at 100.
                    count++;

                    // Report progress.
                    if (onProgress != null)
                    {
                        // Integer percentage, for example 7 * 100 / 20 = 35. This divides by zero
                        // if the container is empty when an object is deserialized.
                        int progress = Math.Min(count * 100 / this.slotContainer.Count, 100);

                        // Reports only multiples of five, and may report the same value more than
                        // once when several objects round to it.
                        if (progress % 5 == 0)
                        {
                            onProgress(progress);
                        }
                    }
                };
                this.ObjectReader.Deserialized += trackProgress;
            }
            #endregion


            #endregion

            #region Load objects

            // Load all public objects of the library into memory.
            foreach (var slot in EnumerateSlots(ObjectSlotFilter.PublicOnly))
            {
                // Loading public objects also loads the private objects they reference, so any
                // slot still without an instance afterwards is unreachable.
                slot.EnsureInstance();
            }

            #region Remove orphan slots

            // Orphans are removed only when the file may be written, because this also deletes
            // their index entries in the library.
            if (this.allowChanges)
            {
                // Instance search optimization is turned off while slots are removed, and turned
                // back on once the container is stable.
                this.slotContainer.OptimizeInstanceSearch = false;

                // Remove orphan slots.
                RemoveOrphanSlots();
                this.slotContainer.OptimizeInstanceSearch = true;

                // Track all slots as unchanged.
                foreach (var slot in this.slotContainer.Slots)
                {
                    // Each surviving slot is given an unchanged baseline, so only later edits
                    // count as changes.
                    this.changeTrackingService.Track(slot, ObjectState.Unchanged);
                }
            }

            #endregion

            #region report progress
            if (onProgress != null)
            {
                // Later deserializations (refreshes) no longer report to this caller.
                this.ObjectReader.Deserialized -= trackProgress;
                onProgress(100);
            }

            #endregion
            #endregion

        }

        #endregion

        #region Remove

        /// <summary>
        /// Effectively remove the slots that have been deleted and the objects associated with them.
        /// </summary>
        private void RemoveDeletedPublicSlots()
        {
            // Obtain all slots corresponding to objects that have been marked as deleted.
            List<ObjectSlot> deletesToRemove = new List<ObjectSlot>();

            foreach (var slot in EnumerateSlots(ObjectSlotFilter.PublicOnly))
            {
                // A public slot whose identity has left the file index was deleted by another
                // process.
                if (!this.objectLibrary.HasIndexEntry(slot.Identity))
                {
                    // Slots are collected first and removed afterwards, because the container
                    // cannot change while it is being enumerated.
                    deletesToRemove.Add(slot);
                }
            }

            // Remove slots to delete.
            foreach (var slot in deletesToRemove)
            {
                // Only public slots are checked and dropped here.
                this.slotContainer.Remove(slot);

                if (this.allowChanges)
                {
                    // Stops tracking the slot so no change record remains for an object that no
                    // longer exists.
                    this.changeTrackingService.StopTracking(slot);
                }
            }
        }

        /// <summary>
        /// Removes all slots that do not contain an instance.
        /// </summary>
        private void RemoveOrphanSlots()
        {
            // Detect orphan slots and add corresponding identities to the list.
            List<int> orphanIndices = new List<int>();

            foreach (var slot in this.slotContainer.Slots)
            {
                if (!slot.HasInstance)
                {
                    // The identities are collected first so the container is not modified while it
                    // is being enumerated.
                    orphanIndices.Add(slot.Identity);
                }
            }

            // Remove orphan index entries from the object library.
            this.objectLibrary.RemoveOrphanIndexEntries(orphanIndices);

            // Remove orphan indices from the slot container.
            for (int i = 0; i < orphanIndices.Count; i++)
            {
                // The library entries are removed before the in-memory slots.
                this.slotContainer.Remove(orphanIndices[i]);
            }
        }

        #endregion

        #region Synchronize

        /// <summary>
        /// Synchronizes all slots associations with the index entries of the object library. Changes
        /// made to slots (such as deletions and insertions) are checked against the index entries of
        /// of the object library to effectively synchronize changes made at memory with the data associated
        /// to the object library.
        /// </summary>
        private void SynchronizeSlots()
        {
            // Check whether clean up is needed.
            bool needsCleanUp = this.enableConcurrency && this.slotContainer.Count > 0;

            // Versions are tracked again from scratch below, so an entry that has vanished from
            // the index stops being tracked.
            if (this.enableConcurrency)
            {
                // Clears all remote change tracking information.
                this.remoteChangeTrackingService.Clear();
            }

            PersistentClass persistentClass;
            ObjectSlot slot;

            foreach (var indexEntry in this.objectLibrary.IndexEntries)
            {
                // Entries whose class is missing from the model, or is abstract, never get a slot.
                persistentClass = PersistenceModel.Classes.Find(indexEntry.PersistentClassId);

                // If the class that holds the instance that corresponds to the slot does not exist
                // anymore in the persistence model or it is abstract, then the slot must not be considered.
                if (persistentClass != null && !persistentClass.SystemType.IsAbstract)
                {
                    // Check whether slot represented by index entry already exists.
                    slot = this.slotContainer.GetSlot(indexEntry.Identity);

                    // A slot that already exists keeps its instance; only its visibility is
                    // updated from the file.
                    if (slot == null)
                    {
                        // Register new slot.
                        slot = new ObjectSlot(this, indexEntry.Identity, persistentClass, indexEntry.Visibility, null);
                        // The instance is left null and is filled in later by EnsureInstance or
                        // DeserializeObject.
                        this.slotContainer.Add(slot);
                    }
                    else if (slot.Visibility != indexEntry.Visibility)
                    {
                        // Change visibility
                        slot.Visibility = indexEntry.Visibility;
                    }

                    if (this.enableConcurrency)
                    {
                        // Track index entries to watch les version numbers to track changes in concurrency environments.
                        this.remoteChangeTrackingService.Track(indexEntry);
                    }
                }
            }

            // Remove empty slots.
            if (needsCleanUp)
            {
                // Runs only on a refresh, when the container already held slots; at first load
                // nothing can be stale.
                RemoveDeletedPublicSlots();
            }
        }

        #endregion

        #region Write Data

        /// <summary>
        /// Callback method triggered when a new chunk of data needs to be written to the object library. This method is passed
        /// to the object library method for saving changes. Never call directly.
        /// </summary>
        /// <param name="slot">The object slot containing the actual object instance.</param>
        /// <param name="output">The memory stream for inserting the object data that will overwrite the saved data.</param>
        /// <param name="storedObjectData">The saved version of the object data.</param>
        private void WriteObjectChunkCallback(ObjectSlot slot, MemoryStream output, MemoryStream storedObjectData)
        {
            // Forwards to the writer, which merges with storedObjectData when that is not null.
            this.ObjectWriter.Write(slot, output, storedObjectData);
        }

        #endregion

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds the specified instance into the object library, so it becomes persistent.
        /// </summary>
        /// <param name="item">The object to add to the object library.</param>
        /// <returns>The object slot which contains the added object.</returns>
        internal ObjectSlot Add(object item)
        {
            // Check whether changes are allowed.
            CheckAllowChanges();

            #region Validate and get persistent class

            // Check whether the specified object complies with the persistent model. Get the corresponding
            // persistent class.
            this.PersistenceModel.CheckObject(item);

            #endregion

            #region Create change record for undo

            // Add undo change.
            if (this.UndoService.ChangeInProgress)
            {
                // The undo record is taken before the slot exists or its visibility changes.
                this.UndoService.AddChange(new ObjectAdditionChange(this, item));
            }

            #endregion

            #region Add object

            // Get slot.
            var slot = this.slotContainer.GetSlot(item);

            // An object that is already known, for example a private referenced one, is promoted
            // to public instead of being given a second slot.
            if (slot == null)
            {
                // Register new slot and start tracking it.
                var persistentClass = this.PersistenceModel.Classes.Find(item.GetType());
                slot = RegisterNewObjectSlot(persistentClass, item, ObjectSlotVisibility.Public);
                // A new slot is marked New so the next save inserts it.
                this.changeTrackingService.Track(slot, ObjectState.New);
            }
            else
            {
                // Set slot as public and mark it changed so the next save writes the new visibility.
                slot.Visibility = ObjectSlotVisibility.Public;
                this.changeTrackingService.GetTrackedSlot(slot.Identity).EnsureModified();
            }

            #endregion

            // The returned slot is either a newly registered one or the existing one, now public.
            return slot;
        }

        /// <summary>
        /// Closes the processor and releases all allocated resources.
        /// </summary>
        internal void Close()
        {
            // Slots are cleared before the library is closed, and change records are dropped last.
            this.slotContainer.Clear();
            this.objectLibrary.Close();

            // The change tracking service is null when the processor is read-only.
            if (this.changeTrackingService != null)
            {
                this.changeTrackingService.Clear();
            }
        }

        /// <summary>
        /// Indicates whether the specified item is contained by the associated object library and it
        /// conforms to the criteria determined by the object slot filter.
        /// </summary>
        /// <param name="item">The object to evaluate.</param>
        /// <param name="objectSlotFilter">The criteria for the search.</param>
        /// <returns><c>True</c> if the object is contained in the associated object library; otherwise, <c>false</c>.</returns>
        internal bool Contains(object item, ObjectSlotFilter objectSlotFilter)
        {
            // Get slot.
            var slot = this.slotContainer.GetSlot(item);

            // Validate filter.
            if (slot != null)
            {
                switch (objectSlotFilter)
                {
                    // This switch mirrors DoesSlotMatchFilter; keep the two in agreement.
                    case ObjectSlotFilter.PublicAndPrivate:
                        return true;
                    case ObjectSlotFilter.PublicOnly:
                        return slot.Visibility == ObjectSlotVisibility.Public;
                    case ObjectSlotFilter.PrivateOnly:
                        return slot.Visibility == ObjectSlotVisibility.Private;
                }
            }

            // Non-matched input.
            return false;
        }

        /// <summary>
        /// Populates an object with its corresponding persisted data.
        /// </summary>
        /// <param name="slot">The object slot containing the information about the object.</param>
        internal void DeserializeObject(ObjectSlot slot)
        {
            // Read data using keeping any changes that might have occurred (this should never occur).
            DeserializeObject(slot, RefreshMode.KeepChanges);
        }

        /// <summary>
        /// Gets an enumerable collection of the objects currently stored in the object library.
        /// </summary>
        /// <param name="objectSlotFilter">The filter to include/exclude any existing object.</param>
        /// <returns>An enumerable collection of objects that complies with the filter.</returns>
        internal IEnumerable<object> EnumerateObjects(ObjectSlotFilter objectSlotFilter)
        {
            // Returns slot.Instance as it stands, so a private slot that has not been loaded
            // yields null.
            foreach (var slot in EnumerateSlots(objectSlotFilter))
            {
                yield return slot.Instance;
            }
        }

        /// <summary>
        /// Retrieves the object slot that corresponds to the specified identity within the associated object library.
        /// </summary>
        /// <param name="identity">The identity of the object slot to be retrieved.</param>
        /// <returns>The object slot that corresponds to the specified identity.</returns>
        internal ObjectSlot GetSlot(int identity)
        {
            return this.slotContainer.GetSlot(identity);
        }

        /// <summary>
        /// Retrieves the object slot that contains the specified object instance.
        /// </summary>
        /// <param name="item">The instance contained by the object slot.</param>
        /// <returns>The object slot that contains the object instance.</returns>
        internal ObjectSlot GetSlot(object item)
        {
            return this.slotContainer.GetSlot(item);
        }

        /// <summary>
        /// Indicates whether there are changes pending to save.
        /// </summary>
        /// <returns><c>True</c> if changes made cannot be stored in the object library because they are pending to save;
        /// otherwise, <c>false</c>.</returns>
        internal bool HasChanges()
        {
            // A read-only processor never reports changes.
            return this.changeTrackingService != null && this.changeTrackingService.HasChanges();
        }

        /// <summary>
        /// Indicates whether changes has been made to the object which corresponds to the specified object identity. Changes
        /// are including deletions, movements and additions of the target object. In concurrency environments changes made by
        /// another processors are not considered as local changes until a refresh process is explicitly or implicitly performed.
        /// </summary>
        /// <param name="identity">The identity of the object.</param>
        /// <returns><c>True</c> if changes has been made to the specified object; otherwise, <c>false</c>.</returns>
        internal bool HasChanges(int identity)
        {
            return this.changeTrackingService != null && this.changeTrackingService.HasChanges(identity);
        }

        /// <summary>
        /// Indicates whether the underlying object library has changes which have not been seen by the object slot processor.
        /// That is, there are changes that the processor has no aware on and it will load after it refreshes his data.
        /// </summary>
        /// <returns><c>True</c> if there are changes that the object slot processor has not yet seen; otherwise, <c>false</c>;</returns>
        internal bool HasRemoteChanges()
        {
            // Stays false when concurrency is disabled.
            bool result = false;

            // Validate whether remote changes tracking is supported.
            if (this.enableConcurrency)
            {
                // Open object library in case it is closed.
                bool isOpen = this.objectLibrary.IsOpen;

                // The library is opened only if needed and is left in the state it was found in.
                if (!isOpen)
                {
                    // Opening rereads the index, so external version bumps become visible.
                    this.objectLibrary.Open();
                }

                // Check whether the external entity has updated the shared file.
                result = this.remoteChangeTrackingService.HasChanges(this.objectLibrary.IndexEntries);

                // Close object library in case it was closed.
                if (!isOpen)
                {
                    // Closed again only if it was closed on entry, so a caller such as Save keeps
                    // its open handle.
                    this.objectLibrary.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Indicates whether the specified data member within the object which corresponds to the specified identity
        /// has been modified from the last save operation. This method is intended to be used by the serializer to
        /// decide whether the stored data of the specified data member needs to be overwritten or kept.
        /// </summary>
        /// <param name="objectIdentity">The identity of the object.</param>
        /// <param name="dataMemberId">The internal identity of the data member.</param>
        /// <returns><c>True</c> if the data member has been changed; otherwise, <c>false</c>.</returns>
        internal bool IsDataMemberChanged(int objectIdentity, int dataMemberId)
        {
            // Without change tracking, every member is treated as unchanged and the stored data
            // wins when merging.
            if (!this.allowChanges)
            {
                // This branch also prevents a null dereference of changeTrackingService.
                return false;
            }

            // Get change tracking data.
            var trackedSlot = this.changeTrackingService.GetTrackedSlot(objectIdentity);

            // Check whether there are no recorded changes. That would mean the tracked slot is new, therefore
            // the data member is not associated.
            if (trackedSlot == null)
            {
                // A null tracked slot means no change record exists, so the stored data is kept.
                return false;
            }

            // Check whether a change record on data has been kept for the specified data member identity.
            return trackedSlot.GetChangedDataMember(dataMemberId) != null;
        }

        /// <summary>
        /// Re-populates the in-memory objects with the persisted data.
        /// </summary>
        /// <param name="refreshMode">The method used to retrieve data.</param>
        internal void Refresh(RefreshMode refreshMode)
        {
            // Validate the refresh call.
            if (!this.enableConcurrency)
            {
                // No refresh occurs when concurreny services are not supported.
                return;
            }

            // Open the file.
            var isOpen = this.objectLibrary.IsOpen;
            // Save calls this with the library already open; the state is restored at the end.
            if (!isOpen)
            {
                this.objectLibrary.Open();
            }

            // Is we are expecting changes from the processor, we must look first into its changes in order
            // to refresh those objects that are not modified by the processor.
            if (refreshMode == RefreshMode.KeepChanges && this.allowChanges)
            {
                // The return value is discarded; the call is needed only for its effect on the
                // change tracking service.
                this.changeTrackingService.GetChanges();
            }

            // Get updated slots.
            var dirtySlots = this.remoteChangeTrackingService.GetChanges(this.objectLibrary.IndexEntries);

            // Clear undo stack (a read-only processor has none).
            this.UndoService?.Clear();

            // Synchronize slots with indices.
            SynchronizeSlots();

            // Reload public objects.
            LoadPublicObjectSlots(null);

            // Refresh the instances that changed.
            foreach (var identity in dirtySlots)
            {
                // An identity may have no slot if its class is abstract or absent from the model,
                // or if it was just removed.
                var slot = this.slotContainer.GetSlot(identity);

                // Null slots are skipped.
                if (slot != null)
                {
                    // Reload object.
                    DeserializeObject(slot, refreshMode);

                    // Records the current information retrieved for the specified object. This ensures following
                    // refreshing operations only detect up-coming changes.
                    this.changeTrackingService?.RefreshSnapshot(identity);
                }
            }

            // Close the file.
            if (!isOpen)
            {
                this.objectLibrary.Close();
            }
        }

        /// <summary>
        /// Registers a slot and assigns the object to it.
        /// </summary>
        /// <param name="persistentClass">The persistent class that represents the object.</param>
        /// <param name="instance">The instance to assign to the slot.</param>
        /// <param name="visibility">Indicates whether the object has been added with additional programmatic reason.</param>
        /// <returns>The object slot created during registration.</returns>
        internal ObjectSlot RegisterNewObjectSlot(PersistentClass persistentClass, object instance, ObjectSlotVisibility visibility)
        {
            // Get slot.
            var slot = new ObjectSlot(this, this.GetNewObjectIdentity(), persistentClass, visibility, instance);

            // Mark slot visibility.
            slot.Visibility = visibility;

            // Register slot
            this.slotContainer.Add(slot);

            // Return registered slot.
            return slot;
        }

        /// <summary>
        /// Removes the object from the persisted data.
        /// </summary>
        /// <param name="item">The object instance to remove.</param>
        /// <param name="filter">The filter to match while removing. Only object slots which complies with
        /// the specified criteria will be removed.</param>
        /// <returns>The object slot that was removed.</returns>
        internal ObjectSlot Remove(object item, ObjectSlotFilter filter)
        {
            // Check whether changes are allowed.
            CheckAllowChanges();

            #region Validate persistence model compliance and get persistent class

            // Check whether the specified object complies with the persistent model. Get the corresponding
            // persistent class.
            this.PersistenceModel.CheckObject(item);

            #endregion

            // Null when the object was never added; the method then returns null.
            var result = this.slotContainer.GetSlot(item);

            #region Remove object

            // A slot that does not match the filter is left in place and the method returns null.
            if (result != null && DoesSlotMatchFilter(result, filter))
            {
                // Add undo change.
                if (this.UndoService.ChangeInProgress)
                {
                    // The undo record is taken while the slot is still present.
                    this.UndoService.AddChange(new ObjectRemovalChange(this, item));
                }

                // Remove slot from the in-memory library but keep it from the physical object library while
                // needed for change tracking purposes.
                this.slotContainer.Remove(result.Identity);

                // Get associated changed indicators.
                var slotChanges = this.changeTrackingService.GetTrackedSlot(result.Identity);

                // Mark deleted changes.
                slotChanges.Delete();
            }
            else
            {
                // Null is returned for an object that is missing or does not match the filter.
                result = null;
            }
            #endregion

            // The slot is gone from memory, but its tracked record is marked deleted so the next
            // save removes the stored data.
            return result;
        }

        /// <summary>
        /// Saves all changes made to the objects contained in the object library.
        /// </summary>
        /// <param name="onProgress">The action to raise when the processor has made some progress.</param>
        internal void Save(Action<int> onProgress)
        {
            // Check whether changes are allowed.
            CheckAllowChanges();

            // Get changes to save.
            var changes = this.changeTrackingService.GetChanges();

            // Open library.
            if (this.enableConcurrency)
            {
                // With concurrency on the library is normally closed, so it is reopened for the
                // save and for the following refresh.
                this.objectLibrary.Open();
            }

            try
            {
                // Save all changes.
                if (changes.Count > 0)
                {
                    // The callback lets the writer merge each object with the data another process
                    // stored.
                    this.objectLibrary.Save(changes, this.WriteObjectChunkCallback, onProgress);

                    // Record saved state.
                    this.changeTrackingService.AcceptChanges();
                }

                // Refresh persisted data in order ovewritting some of those changes saved to be considered.
                Refresh(RefreshMode.Overwrite);
            }
            finally
            {
                // Close library.
                if (this.enableConcurrency)
                {
                    // Closed again to release the shared file, also when the save fails.
                    this.objectLibrary.Close();
                }
            }
        }

        /// <summary>
        /// Saves all changes performed to the objects associated with the internal object library
        /// and releases any allocated resources.
        /// </summary>
        /// <param name="onProgress">The action to raise when the container has made some progress.</param>
        internal void SaveAndClose(Action<int> onProgress)
        {
            // Check whether changes are allowed.
            CheckAllowChanges();

            // Get changes to save.
            var changes = this.changeTrackingService.GetChanges();

            // Open library.
            if (this.enableConcurrency && changes.Count > 0)
            {
                // The library is reopened only when there is something to write, since Close
                // closes it anyway.
                this.objectLibrary.Open();
            }

            // Save all changes.
            if (changes.Count > 0)
            {
                // Changes are not accepted here, because the processor is closed straight
                // afterwards.
                this.objectLibrary.Save(changes, this.WriteObjectChunkCallback, onProgress);
            }

            // Close processor.
            Close();
        }

        #endregion
    }

    #endregion
}
