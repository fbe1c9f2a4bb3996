/*
 * Records that an object was added through an ObjectSlotProcessor. Undoing it removes the item
 * with the PublicAndPrivate filter, and its inverse is an ObjectRemovalChange for the same item.
 */
namespace FENLEVIA.Karvonite {
    internal sealed class ObjectAdditionChange : Change {
        private readonly object item;
        private readonly ObjectSlotProcessor processor;

        internal ObjectAdditionChange(ObjectSlotProcessor processor, object item) {
            this.processor = processor;
            this.item = item;
        }

        protected override void UndoCore() {
            processor.Remove(item, ObjectSlotFilter.PublicAndPrivate);
        }

        internal override Change Inverse() {
            return new ObjectRemovalChange(processor, item);
        }
    }
}
