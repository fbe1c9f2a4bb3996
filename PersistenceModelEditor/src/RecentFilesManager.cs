/*
 * Keeps a most-recent-first list of file names, capped at a capacity of five by default. Adding a
 * name already present, matched case-insensitively, moves it to the front instead of duplicating
 * it. Add and Remove raise Modified when the list changes; Clear does not.
 */
using System;
using System.Collections.ObjectModel;

namespace PersistenceModelEditor {
	public sealed class RecentFilesManager {
		private readonly int capacity;
		private readonly Collection<string> fileNames = new Collection<string>();
		public RecentFilesManager()
			: this(5) {
		}
		public RecentFilesManager(int capacity) {
			this.capacity = capacity;
		}
		public void Add(string fileName) {
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			// Blank or whitespace-only names are ignored and raise no event.
			if (fileName.Trim() == "")
				return;
			var index = IndexOf(fileName);
			if (index >= 0)
				fileNames.RemoveAt(index);
			fileNames.Insert(0, fileName);
			// Example: with capacity 5 and five names stored, adding a new sixth name inserts it
			// at index 0, and the loop drops the entry now at index 5.
			while (fileNames.Count > capacity)
				fileNames.RemoveAt(fileNames.Count - 1);
			RaiseModified();
		}
		public int Capacity {
			get { return capacity; }
		}
		public void Clear() {
			fileNames.Clear();
		}
		public bool Contains(string fileName) {
			return IndexOf(fileName) >= 0;
		}
		public int Count {
			get { return fileNames.Count; }
		}
		public string[] GetFileNames() {
			var list = new string[fileNames.Count];
			fileNames.CopyTo(list, 0);
			return list;
		}
		public int IndexOf(string fileName) {
			for (var i = 0; i < fileNames.Count; ++i)
				if (string.Compare(fileNames[i], fileName, true) == 0)
					return i;
			return -1;
		}
		public event EventHandler Modified;
		private void RaiseModified() {
			var handler = Modified;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		public void Remove(string fileName) {
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			var index = IndexOf(fileName);
			if (index >= 0) {
				fileNames.RemoveAt(index);
				RaiseModified();
			}
		}
	}
}
