/*
 * Holds one item and its ObjectSlotProcessor so that undoing calls Add for it; Inverse returns an
 * ObjectAdditionChange on the same pair, which ChangeBlock.Clone uses to reverse a step.
 */
namespace FENLEVIA.Karvonite {
    /// <summary>
    /// Undoes a removal by adding the item back.
    /// </summary>
    internal sealed class ObjectRemovalChange : Change {
        private readonly object item;
        private readonly ObjectSlotProcessor processor;

        internal ObjectRemovalChange(ObjectSlotProcessor processor, object item) {
            this.processor = processor;
            this.item = item;
        }

        protected override void UndoCore() {
            processor.Add(item);
        }

        internal override Change Inverse() {
            return new ObjectAdditionChange(processor, item);
        }
    }
}
