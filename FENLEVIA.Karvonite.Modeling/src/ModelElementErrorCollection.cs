using System;
using System.Collections.ObjectModel;
namespace FENLEVIA.Karvonite.Modeling {
    /// <summary>
    /// Represents a collection of ModelElementError objects.
    /// </summary>
    public sealed class ModelElementErrorCollection : Collection<ModelElementError> {
        /// <summary>
        /// These counters mirror the items' error levels. Every insert, remove and clear path
        /// updates them, and SetItem is blocked so a replacement cannot bypass the counts.
        /// </summary>
        private int errorCount;
        private int fatalErrorCount;
        private int warningCount;

        public ModelElementErrorCollection() {
        }

        protected override void ClearItems() {
            base.ClearItems();

            this.errorCount = 0;
            this.fatalErrorCount = 0;
            this.warningCount = 0;
        }

        /// <summary>
        /// Gets the number of errors in this collection with a level equal to
        /// ErrorLevel.Error.
        /// </summary>
        public int ErrorCount {
            get {
                return this.errorCount;
            }
        }

        /// <summary>
        /// Gets the number of errors in this collection with a level equal to
        /// ErrorLevel.FatalError.
        /// </summary>
        public int FatalErrorCount {
            get {
                return this.fatalErrorCount;
            }
        }

        /// <summary>
        /// Gets a ModelElementError object from this collection whose errorNumber
        /// is equal to the specified errorNumber.
        /// </summary>
        /// <returns>The ModelElementError with the specified errorNumber, or
        /// null if the errorNumber was not found.</returns>
        public ModelElementError GetError(int errorNumber) {
            // Returns the first match when several errors share a number.
            for(int i = 0; i < this.Count; i++) {
                if(this[i].ErrorNumber == errorNumber) {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Indicates if this error collection has any errors of level
        /// ErrorLevel.Error.
        /// </summary>
        public bool HasErrors {
            get {
                return this.errorCount > 0;
            }
        }

        /// <summary>
        /// Indicates if this error collection has any errors of level
        /// ErrorLevel.FatalError.
        /// </summary>
        public bool HasFatalErrors {
            get {
                return this.fatalErrorCount > 0;
            }
        }

        /// <summary>
        /// Indicates if this error collection has any errors of level
        /// ErrorLevel.Warning.
        /// </summary>
        public bool HasWarnings {
            get {
                return this.warningCount > 0;
            }
        }

        protected override void InsertItem(int index, ModelElementError item) {
            base.InsertItem(index, item);

            // Items with any other ErrorLevel value are stored but not counted by any of the three
            // totals.
            switch(item.ErrorLevel) {
                case ErrorLevel.FatalError:
                    this.fatalErrorCount++;
                    break;
                case ErrorLevel.Error:
                    this.errorCount++;
                    break;
                case ErrorLevel.Warning:
                    this.warningCount++;
                    break;
            }
        }

        protected override void RemoveItem(int index) {
            // The level is read before removal because the item is no longer reachable by index
            // afterwards.
            ErrorLevel errorLevel = this[index].ErrorLevel;
            base.RemoveItem(index);

            switch(errorLevel) {
                case ErrorLevel.FatalError:
                    this.fatalErrorCount--;
                    break;
                case ErrorLevel.Error:
                    this.errorCount--;
                    break;
                case ErrorLevel.Warning:
                    this.warningCount--;
                    break;
            }
        }

        /// <summary>
        /// Replacing an item in place is rejected, because it would leave the per-level counts out
        /// of step with the items.
        /// </summary>
        protected override void SetItem(int index, ModelElementError item) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the number of errors in this collection with a level equal to
        /// ErrorLevel.Warning.
        /// </summary>
        public int WarningCount {
            get {
                return this.warningCount;
            }
        }
    }
}
