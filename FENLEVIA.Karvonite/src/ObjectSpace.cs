using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	// Public interface of the Karvonite an object database framework. It provides methods for manipulating persistent objects.
	public sealed class ObjectSpace : ICollection, ICollection<object>
	{
		// Holds the EnableConcurrency value to be passed to the ObjectSlotProcessor
		private bool enableConcurrency;

		// Empty list is returned when the ObjectSpace is closed
		private static readonly List<object> emptyList = new List<object>();

		// Opened file name
		private string fileName;

		// Declares the execution mode based on which the ObjectSpace was opened
		private ObjectSpaceOpenMode openMode;

		// Services
		private readonly PersistenceModel persistenceModel;
		private readonly string persistenceModelName;
		private readonly string persistenceModelAssemblyName;
		private ObjectSlotProcessor processor;
		private ObjectSpaceState state = ObjectSpaceState.Closed;

		// Constructors
		public ObjectSpace(string persistenceModelName, string assemblyName)
		{
			// Check arguments
			ValidationHelper.CheckArgumentString(persistenceModelName, "persistenceModelName");
			ValidationHelper.CheckArgumentString(assemblyName, "assemblyName");

			// Initialize fields
			this.persistenceModelName = persistenceModelName.Trim();
			this.persistenceModelAssemblyName = assemblyName.Trim();
			this.persistenceModel = PersistenceModelHelper.CreatePersistenceModel(this.persistenceModelName, this.persistenceModelAssemblyName);
		}

		// Explicit interface implementations
		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			// Return an array containing only the public objects
			return this.GetPublicObjectList().GetEnumerator();
		}

		IEnumerator<object> IEnumerable<object>.GetEnumerator()
		{
			// Return an enumerator over the public objects
			return this.GetPublicObjectList().GetEnumerator();
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			// Copy nothing if the ObjectSpace is closed
			if(this.State == ObjectSpaceState.Open)
			{
				// Get the list of all public objects
				IList list = new List<object>(this);
				list.CopyTo(array, index);
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				// Not synchronised
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				// Synchronisation is not implemented in the public API. The application code should worry about it.
				return this;
			}
		}

		// Methods
		// Returns the list of public objects
		private List<object> GetPublicObjectList()
		{
			// Return an empty list if the ObjectSpace is closed
			if(this.State == ObjectSpaceState.Closed)
			{
				return emptyList;
			}

			return new List<object>(this.processor.EnumerateObjects(ObjectSlotFilter.PublicOnly));
		}

		/// <summary>
		/// When close is true, the space is closed even if saving throws.
		/// </summary>
		private void SaveCore(Action<int> onProgress, bool close)
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			try
			{
				if(close)
				{
					this.processor.SaveAndClose(onProgress);
				}
				else
				{
					this.processor.Save(onProgress);
				}
			}
			finally
			{
				if(close)
				{
					// Close the ObjectSpace the save operation was terminated
					Close();
				}
			}
		}

		internal string FileName
		{
			get
			{
				return this.fileName;
			}
		}

		internal ObjectSpaceOpenMode OpenMode
		{
			get
			{
				return this.openMode;
			}
		}

		// Public interface
		// Add a persistent object graph (an instance) to the ObjectSpace
		public void Add(object item)
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			// Extract the graph and track the scanned instances
			this.processor.Add(item);
		}

		public int BeginChange()
		{
			// Simply call the overload method with null arguments
			return this.BeginChange(null, null);
		}

		public int BeginChange(string description)
		{
			// Simply call the overload method with null arguments
			return this.BeginChange(description, null);
		}

		public int BeginChange(params object[] items)
		{
			// Simply call the overload method with null arguments
			return this.BeginChange(null, items);
		}

		public int BeginChange(string description, params object[] items)
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			// Begin the change
			this.processor.UndoService.BeginChange(description, items);

			// Return the current nesting level of changes
			return this.processor.UndoService.NestingLevel;
		}

		public bool CanRedo
		{
			get
			{
				if(this.processor == null || this.processor.UndoService == null)
				{
					// In the described cases the redo stack is always empty
					return false;
				}
				return this.processor.UndoService.CanRedo;
			}
		}

		public bool CanUndo
		{
			get
			{
				if(this.processor == null || this.processor.UndoService == null)
				{
					// In the described cases the undo stack is always empty
					return false;
				}
				return this.processor.UndoService.CanUndo;
			}
		}

		// Removes all references from the ObjectSpace
		public void Clear()
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			// Collect all objects first, then remove them one by one
			List<object> objectCollection = new List<object>(this);
			for(int i = 0; i < objectCollection.Count; i++)
			{
				this.Remove(objectCollection[i]);
			}
		}

		// Closes the ObjectSpace
		public void Close()
		{
			if(this.State == ObjectSpaceState.Open)
			{
				// The processor is released, so undo lists and CanUndo report empty after closing.
				this.processor.Close();
				this.processor = null;
				this.fileName = null;
				this.state = ObjectSpaceState.Closed;
			}
		}

		// Compacts the persistent storage of this ObjectSpace
		public void CompactObjectLibrary(string path)
		{
			// Compaction runs only while the space is closed.
			ObjectSpaceHelper.CheckClosed(this);
			ObjectSpaceHelper.CompactObjectLibrary(this, this.persistenceModelName, this.persistenceModelAssemblyName, path);
		}

		// Returns true if the ObjectSpace contains the specified object graph
		public bool Contains(object item)
		{
			// Check arguments
			if(item == null)
			{
				throw new ArgumentNullException("item");
			}

			// Return false if the context is closed
			return this.State != ObjectSpaceState.Closed && this.processor.Contains(item, ObjectSlotFilter.PublicOnly);
		}

		// Works like an array copy
		public void CopyTo(object[] array, int arrayIndex)
		{
			// Copy nothing if the ObjectSpace is closed
			if(this.State == ObjectSpaceState.Open)
			{
				// Get the list of all public objects
				IList<object> list = this.GetPublicObjectList();
				list.CopyTo(array, arrayIndex);
			}
		}

		// Returns the number of objects in the ObjectSpace
		public int Count
		{
			get
			{
				// Each call builds a new list of the public objects, so the cost grows with the
				// number of objects.
				return this.GetPublicObjectList().Count;
			}
		}

		// Creates a persistent storage file for the specifed path
		public void CreateObjectLibrary(string path, ExistingFileAction existingFileAction)
		{
			ValidationHelper.CheckPath(path, "path");
			ValidationHelper.CheckExistingFileAction(existingFileAction, "existingFileAction");

			// Throw an exception if the file already exists and overwrite mode is not specified
			if(existingFileAction == ExistingFileAction.DoNotOverwrite && File.Exists(path))
			{
				throw new IOException("Object library file already exists.");
			}

			// Create the persistent storage header
			ObjectLibraryStorage.Create(path, this.persistenceModel.Guid);
		}

		public void Dump(string path, IEnumerable<object> items)
		{
			// Simply call the overload method with null 'onProgress'
			this.Dump(path, items, null);
		}

		public void Dump(string path, IEnumerable<object> items, Action<int> onProgress)
		{
			// The ObjectSpace must be released
			ObjectSpaceHelper.CheckClosed(this);

			this.CreateObjectLibrary(path, ExistingFileAction.Overwrite);
			this.Open(path, ObjectSpaceOpenMode.ReadWrite);

			if(items != null)
			{
				foreach(object item in items)
				{
					// Add the item to the persistent storage
					this.Add(item);
				}
			}

			// Save and close the ObjectSpace
			this.SaveCore(onProgress, true);
		}

		public bool EnableConcurrency
		{
			// Gets information about whether the optimistic concurrency feature was enabled when the object space was opened
			get
			{
				return this.enableConcurrency;
			}
			// Enables or disables the optimistic concurrency feature
			set
			{
				// Throw exception if object space is open. Concurrency can be changed only while the object space is closed.
				if(this.State == ObjectSpaceState.Open)
				{
					throw new InvalidOperationException("The EnableConcurrency property can be set only while the ObjectSpace is closed.");
				}
				this.enableConcurrency = value;
			}
		}

		public void EndChange()
		{
			// Simply call the overload method with EndChangeAction.Commit
			this.EndChange(EndChangeAction.Commit);
		}

		public void EndChange(EndChangeAction endChangeAction)
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			// End the change
			this.processor.UndoService.EndChange(endChangeAction);
		}

		// Gets all the commands from the Redo stack
		public string[] GetRedoList()
		{
			if(this.processor == null || this.processor.UndoService == null)
			{
				// In the described cases the redo stack is always empty
				return null;
			}
			return this.processor.UndoService.GetRedoList();
		}

		// Gets all the commands from the Undo stack
		public string[] GetUndoList()
		{
			if(this.processor == null || this.processor.UndoService == null)
			{
				// In the described cases the undo stack is always empty
				return null;
			}
			return this.processor.UndoService.GetUndoList();
		}

		// Returns true if the ObjectSpace contains any changes that have not been saved
		public bool HasChanges()
		{
			// Check arguments
			ObjectSpaceHelper.CheckOpen(this);

			// Return object changes
			return this.processor.HasChanges();
		}

		public bool HasRemoteChanges()
		{
			// Check arguments
			ObjectSpaceHelper.CheckOpen(this);

			// Ask the processor if remote changes are available
			return this.processor.HasRemoteChanges();
		}

		public bool IsReadOnly
		{
			get
			{
				// A closed space always reports itself as read-only.
				return this.processor == null || this.openMode == ObjectSpaceOpenMode.ReadOnly;
			}
		}

		// Opens the ObjectSpace using the specified mode
		public void Open(string path, ObjectSpaceOpenMode openMode)
		{
			// Simply call the overload method with null when onProgress
			this.Open(path, openMode, null);
		}

		// Opens the ObjectSpace using the specified mode
		public void Open(string path, ObjectSpaceOpenMode openMode, Action<int> onProgress)
		{
			// Check arguments
			ValidationHelper.CheckPath(path, "path");
			ValidationHelper.CheckObjectSpaceMode(openMode, "openMode");

			// The ObjectSpace must be closed
			if(this.State == ObjectSpaceState.Open)
			{
				throw new InvalidOperationException("The ObjectSpace is already open.");
			}

			// Initialize processor fields
			this.fileName = path;
			this.openMode = openMode;

			// Create the processor
			this.processor = new ObjectSlotProcessor(this.persistenceModel, path, openMode == ObjectSpaceOpenMode.ReadWrite, this.EnableConcurrency, onProgress);

			// Change the state to Open
			this.state = ObjectSpaceState.Open;
		}

		// Returns a reference to the persistence model associated with this ObjectSpace
		public PersistenceModel PersistenceModel
		{
			get
			{
				return this.persistenceModel;
			}
		}

		public void Redo()
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			this.processor.UndoService.Redo();
		}

		// Refreshes the ObjectSpace keeping the local changes
		public void Refresh()
		{
			// Simply call the overload method with the default refresh mode
			this.Refresh(RefreshMode.KeepChanges);
		}

		// Refreshes the ObjectSpace with the specified refresh mode
		public void Refresh(RefreshMode refreshMode)
		{
			// Check arguments
			ObjectSpaceHelper.CheckOpen(this);
			ValidationHelper.CheckRefreshMode(refreshMode, "refreshMode");

			// Check whether optimistic concurrency option is set
			if(!this.enableConcurrency)
			{
				throw new InvalidOperationException("Concurrency is not enabled. Use the EnableConcurrency property to enabled or disable concurrency features.");
			}

			// Refresh the ObjectSpace
			this.processor.Refresh(refreshMode);
		}

		// Removes a persistent object graph (an instance)
		public bool Remove(object item)
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			// Returns true if the instance was removed
			ObjectSlot slot = this.processor.Remove(item, ObjectSlotFilter.PublicOnly);
			// Only public objects can be removed. Returns false when no public slot matched.
			return slot != null;
		}

		// Saves persistent changes to disk
		public void Save()
		{
			// Simply call the overload saving method with null 'onProgress'
			this.Save(null);
		}

		// Saves persistent changes to disk
		public void Save(Action<int> onProgress)
		{
			// For the internal save operations call the core method
			this.SaveCore(onProgress, false);
		}

		// Gets the current state of the ObjectSpace
		public ObjectSpaceState State
		{
			get
			{
				return this.state;
			}
		}

		public void Undo()
		{
			// The ObjectSpace must be properly opened
			ObjectSpaceHelper.CheckOpen(this);

			// The ObjectSpace must be opened in ReadWrite mode
			ObjectSpaceHelper.CheckReadOnly(this);

			this.processor.UndoService.Undo();
		}
	}
}
