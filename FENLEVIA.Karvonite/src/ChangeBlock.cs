using System;
using System.Collections.Generic;
using System.Linq;

namespace FENLEVIA.Karvonite {
    /// <summary>
    /// Groups the changes of one undoable step. Changes are pushed onto a stack, so Undo reverses
    /// them newest first.
    /// </summary>
    internal sealed class ChangeBlock {
        private readonly Stack<Change> changes = new Stack<Change>();
        private readonly UndoService undoEngine;
        internal readonly String Description;

        internal ChangeBlock(UndoService undoEngine, String description) {
            this.undoEngine = undoEngine;
            Description = description;
        }

        internal void AddChange(Change change) {
            changes.Push(change);
        }

        internal int ChangeCount {
            get {
                return changes.Count;
            }
        }

        /// <summary>
        /// Each change is replaced by the change that reverses its undo. They are replayed in
        /// reverse, oldest first, so the clone keeps the same stack order.
        /// </summary>
        internal ChangeBlock Clone() {
            ChangeBlock changeBlock = new ChangeBlock(undoEngine, Description);
            foreach (Change change in changes.Reverse()) {
                changeBlock.AddChange(change.Inverse());
            }
            return changeBlock;
        }

        internal void Undo() {
            foreach (Change change in changes) {
                change.Undo();
            }
        }
    }
}
