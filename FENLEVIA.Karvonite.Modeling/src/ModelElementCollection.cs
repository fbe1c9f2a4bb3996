using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a strongly-typed collection of Karvonite model elements.
    /// </summary>
    public sealed class ModelElementCollection : Collection<ModelElement>
    {
        private readonly Action<ModelElement> onAdded;
        private readonly Action<ModelElement> onRemoved;


        #region "Construction"

        internal ModelElementCollection(Action<ModelElement> onAdded,
            Action<ModelElement> onRemoved)
        {
            if (onAdded == null)
            {
                throw new ArgumentNullException("onAdded");
            }
            if (onRemoved == null)
            {
                throw new ArgumentNullException("onRemoved");
            }
            this.onAdded = onAdded;
            this.onRemoved = onRemoved;
        }

        #endregion //Construction


        #region IList<T> Members

        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                // Removing one at a time makes RemoveItem raise onRemoved for each element, which
                // a bare Items.Clear would skip.
                this.RemoveAt(0);    //OnRemoveItem Triggered
            }
            base.ClearItems();   //Items.Clear()
        }

        protected override void InsertItem(int index, ModelElement item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The same instance may appear only once, and no two elements may share a name key, so
            // Find by name gives at most one match.
            if (IndexOf(item) >= 0)
            {
                throw new ArgumentException("Duplicates not allowed.", "item");
            }
            ModelElement existing = Find(item.NameKey);
            if (existing != null)
            {
                throw new ArgumentException("Duplicated name.", "item");
            }

            // The callback runs only after the insert succeeds, so a rejected item never reaches
            // onAdded.
            base.InsertItem(index, item);   //Items.Insert(index, item)
            if (this.onAdded != null)
            {
                this.onAdded(item);
            }
        }

        protected override void RemoveItem(int index)
        {
            // The item is captured before removal so the callback still receives it.
            ModelElement item = this[index];
            base.RemoveItem(index);   //Items.RemoveAt(index)
            if (this.onRemoved != null)
            {
                this.onRemoved(item);
            }
        }

        protected override void SetItem(int index, ModelElement item)
        {
            // Replacing by index is refused, which keeps the name check in InsertItem from being
            // bypassed.
            throw new InvalidOperationException();
        }

        #endregion //IList<T> Members


        #region "Public members"

        /// <summary>
        /// Finds the model element that has the specified name.
        /// </summary>
        /// <param name="name">The name of the element.</param>
        /// <returns>
        /// The model element if it is found, otherwise it returns null.
        /// </returns>
        public ModelElement Find(string name)
        {
            foreach (ModelElement element in this)
            {
                // Matches on NameKey, not Name, with an ordinal, case-sensitive comparison; a null
                // name matches only an element whose key is null.
                if (element.NameKey == name)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the model element of the specified name and type. 
        /// </summary>
        /// <typeparam name="T">The type of the model element.</typeparam>
        /// <param name="name">The name of the model element.</param>
        /// <returns>
        /// The model element that has the specified name and type if
        /// found, otherwise null.
        /// </returns>
        public T Find<T>(string name) where T : ModelElement
        {
            ModelElement result = this.Find(name);
            // If the name belongs to an element of another type, the result is null rather than a
            // search for a later match.
            if (result is T)
            {
                return (T)result;
            }
            return null;
        }

        /// <summary>
        /// Gets the elements that are assignable to the specified type.
        /// </summary>
        /// <param name="type">The type of model element.</param>
        /// <returns>
        /// A collection of model elements of the specified type.
        /// </returns>
        public IEnumerable GetItems(Type type)
        {
            foreach (object element in this)
            {
                // Includes subclasses, so asking for TypeElement yields both classes and
                // structures.
                if (type.IsAssignableFrom(element.GetType()))
                {
                    yield return element;
                }
            }
        }

        #endregion //Public members
    }
}
