namespace FENLEVIA.Karvonite
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    #region RemoteChangeTrackingService Class

    /// <summary>
    /// Provides tracking information for local slots that are not in sync with the associated index entries located
    /// in the shared file and that have been modified by an external entity.
    /// </summary>
    internal sealed class RemoteChangeTrackingService
    {
        #region Private Fields

        /// <summary>
        /// A dictionary of local slots and entry index information used to hold version numbers to detect updates
        /// and perform synchronization.
        /// </summary>
        private readonly Dictionary<int, int> slotVersionInfo = new Dictionary<int, int>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteChangeTrackingService"/> class.
        /// </summary>
        internal RemoteChangeTrackingService()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Indicates whether the specified index entry has been modified after last user or programatically synchronization. 
        /// A modified index entry indicates changes in the remote object which the entry index represents. The identity
        /// is used as a key to determine whether the index entry has changed.
        /// </summary>
        /// <param name="indexEntry">the entry index to validate.</param>
        /// <returns><c>True</c> if te index entry represents a modified index entry. <c>false</c> otherwise.</returns>
        private bool IsSlotDirty(IndexEntry indexEntry)
        {
            // This first value is overwritten by TryGetValue, which sets version to 0 when the
            // identity is not tracked.
            int version = indexEntry.Version;

            // Get version data associated with local slot.
            // Whether the slot has been already added to the version information. If not,
            // it is new and it must be considered; otherwise, validation must be made.
            this.slotVersionInfo.TryGetValue(indexEntry.Identity, out version);

            // Check whether the slot version and the index entry version does not match.
            return version != indexEntry.Version;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Clears all tracked remote slots.
        /// </summary>
        internal void Clear()
        {
            this.slotVersionInfo.Clear();
        }

        /// <summary>
        /// Gets a collection of remote slots identities that have been modified since the last reading.
        /// </summary>
        /// <param name="indexEntries">The index entries to be checked against the remote slots.</param>
        /// <returns>A collection of changed identities.</returns>
        internal List<int> GetChanges(IEnumerable<IndexEntry> indexEntries)
        {
            List<int> localIdentities = new List<int>();

            foreach (var indexEntry in indexEntries)
            {
                // An untracked identity counts as dirty unless the entry's own version is 0.
                if (this.IsSlotDirty(indexEntry))
                {
                    localIdentities.Add(indexEntry.Identity);
                }
            }

            return localIdentities;
        }

        /// <summary>
        /// Indicates whether there are remote slots that have been modified since the last reading.
        /// </summary>
        /// <param name="indexEntries">The index entries to be checked against the remote slots.</param>
        /// <returns>A value indicating whether remote slots have been modified.</returns>
        internal bool HasChanges(IEnumerable<IndexEntry> indexEntries)
        {
            foreach (var indexEntry in indexEntries)
            {
                if (IsSlotDirty(indexEntry))
                {
                    // Stops at the first dirty entry; GetChanges scans every entry.
                    return true;
                }
            }

            // A tracked identity missing from the entries was deleted by another entity.
            return this.slotVersionInfo.Keys.Except(indexEntries.Select(indexEntry => indexEntry.Identity)).Any();
        }

        /// <summary>
        /// Synchronizes the remote file with the local index entries detected from the objects currently in use within
        /// the current processor.
        /// </summary>
        /// <param name="indexEntry">An index entry.</param>
        internal void Track(IndexEntry indexEntry)
        {
            // Assign current version number to a determined object index entry. This allows to detect changes
            // in the entry index made by external operations. Changes in the associated index entries also indicate
            // that the remote object has been modified.
            this.slotVersionInfo[indexEntry.Identity] = indexEntry.Version;

        }

        #endregion
    }

    #endregion
}
