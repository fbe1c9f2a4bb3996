/*
 * Keeps a back/forward history of items with a cursor index that is -1 when empty. Add always
 * appends and moves the cursor to the end. The navigate methods move the cursor one step without
 * bounds checks, so callers test CanNavigateBackward or CanNavigateForward first.
 */
using System;
using System.Collections.Generic;

namespace PersistenceModelEditor {
	internal sealed class NavigationManager<T> {
		private int selectedIndex;
		private readonly List<T> items = new List<T>();
		internal NavigationManager() {
			Clear();
		}
		internal void Add(T item) {
			if (item == null)
				throw new ArgumentNullException("item");
			// Compared by reference, and against the last entry rather than the selected one.
			if (items.Count > 0 && (object)item == (object)items[items.Count - 1])
				return;
			items.Add(item);
			selectedIndex = items.Count - 1;
		}
		internal bool CanNavigateBackward {
			get { return selectedIndex > 0; }
		}
		internal bool CanNavigateForward {
			get { return selectedIndex < items.Count - 1; }
		}
		internal void Clear() {
			items.Clear();
			selectedIndex = -1;
		}
		internal T NavigateBackward() {
			selectedIndex--;
			return items[selectedIndex];
		}
		internal T NavigateForward() {
			selectedIndex++;
			return items[selectedIndex];
		}
		internal int SelectedIndex {
			get { return selectedIndex; }
		}
		internal T SelectedItem {
			get { return (selectedIndex != -1) ? items[selectedIndex] : default(T); }
		}
	}
}
