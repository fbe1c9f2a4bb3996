/*
 * Keeps an in-memory index from object identities to chunk locations in a library file, and saves
 * tracked object changes through a transaction file that allows rollback. Open checks the version
 * and model GUID, rolls back any leftover transaction, then loads the index. Save first snapshots
 * the old index and any chunks that may be overwritten. It then drops deleted entries, writes each
 * changed object's chunk, stores the new index and deletes the snapshot. Most members check
 * whether the library is open or closed before acting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite {
    internal sealed class ObjectLibrary {
        /// <summary>
        /// Name of the one attribute on the index root element; it holds every index entry as a
        /// single comma-separated string.
        /// </summary>
        private const string EntriesAttribute = "Entries";

        private ObjectLibraryAccessMode accessMode;
        private string fileName;
        private bool isOpen;
        private readonly Guid persistenceModelGuid;
        private ObjectLibraryStorage storage;
        /// <summary>
        /// Filled by ReadIndex on open, changed in place during Save, and written back by
        /// CommitTransaction.
        /// </summary>
        private readonly Dictionary<int, IndexEntry> indexEntries = new Dictionary<int, IndexEntry>();

        internal ObjectLibrary(Guid persistenceModelGuid, string fileName) {
            ValidationHelper.CheckPath(fileName, "fileName");
            this.persistenceModelGuid = persistenceModelGuid;
            this.fileName = fileName;
        }

        /// <summary>
        /// Removes index entries only; the deleted objects' bytes stay in storage but can no longer
        /// be reached through the index.
        /// </summary>
        private void CleanUpDeletedEntries(IList<TrackedObjectSlot> changes) {
            for (int i = 0; i < changes.Count; i++) {
                if (changes[i].State == ObjectState.Deleted) {
                    indexEntries.Remove(changes[i].Identity);
                }
            }
        }

        /// <summary>
        /// The transaction file is deleted only after the new index is written, so a failure before
        /// that point leaves it in place for rollback, by Save or, after a crash, on the next open.
        /// </summary>
        private void CommitTransaction() {
            using (MemoryStream stream = GetIndexStream()) {
                storage.EndUpdate(stream);
            }
            File.Delete(TransactionFileName);
        }

        /// <summary>
        /// Writes an Index element whose Entries attribute joins each entry's ToString with commas;
        /// an empty index gives an empty attribute. The stream is rewound to 0, and the caller
        /// disposes it.
        /// </summary>
        private MemoryStream GetIndexStream() {
            int i = 0;
            string[] entries = new string[indexEntries.Count];
            foreach (IndexEntry entry in indexEntries.Values) {
                entries[i] = entry.ToString();
                i++;
            }

            MemoryStream stream = new MemoryStream();
            using (XmlWriter writer = XmlManager.CreateWriter(stream, false)) {
                writer.WriteStartElement("Index");
                writer.WriteAttributeString(EntriesAttribute, string.Join(",", entries));
                writer.WriteEndElement();
                writer.Flush();
            }
            stream.Position = 0;

            return stream;
        }

        private void ReadIndex() {
            if (storage.IsEmpty) {
                return;
            }
            using (XmlReader reader = storage.GetIndexReader()) {
                reader.MoveToContent();
                string entries = reader.GetAttribute(EntriesAttribute);
                // An empty Entries attribute (a library saved empty) holds no entries. A duplicate
                // identity makes Dictionary.Add throw.
                foreach (string entry in entries.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
                    IndexEntry indexEntry = IndexEntry.Parse(entry);
                    indexEntries.Add(indexEntry.Identity, indexEntry);
                }
            }
        }

        /// <summary>
        /// Restores what StartTransaction recorded: each saved chunk goes back to its recorded
        /// position, then the saved index is passed to EndUpdate. The transaction file is deleted
        /// only after both steps, so it survives a failure, and Open rolls it back whenever it
        /// exists.
        /// </summary>
        private void RollbackTransaction() {
            MemoryStream stream = null;
            try {
                storage.BeginUpdate();

                FileStream transactionStream = new FileStream(TransactionFileName, FileMode.Open, FileAccess.Read, FileShare.None);
                using (XmlReader reader = XmlManager.CreateReader(transactionStream, true)) {
                    reader.MoveToContent();
                    stream = new MemoryStream(Convert.FromBase64String(reader.GetAttribute("Index")));

                    // The first Read reaches Chunks and the second its first child. Each Chunk has
                    // only attributes, so one Read moves to the next one, and the loop stops at
                    // the first node not named Chunk.
                    reader.Read();
                    reader.Read();

                    while (reader.Name == "Chunk") {
                        byte[] data = Convert.FromBase64String(reader.GetAttribute("Data"));
                        using (MemoryStream chunkStream = new MemoryStream(data)) {
                            chunkStream.Capacity = XmlConvert.ToInt32(reader.GetAttribute("Capacity"));

                            storage.WriteChunk(XmlConvert.ToInt64(reader.GetAttribute("Position")), chunkStream);
                        }
                        reader.Read();
                    }
                }
                storage.EndUpdate(stream);

                File.Delete(TransactionFileName);
            }
            finally {
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Snapshots the pre-save state before anything changes: the current index, base64-encoded,
        /// and the whole chunk (Capacity bytes) with its position for each Modified slot that
        /// already has an entry. Only those chunks can be overwritten in place. Grown or new chunks
        /// are appended, and deletions touch only the index, so the old index no longer references
        /// them.
        /// </summary>
        private void StartTransaction(IList<TrackedObjectSlot> changes) {
            storage.BeginUpdate();

            FileStream transactionStream = new FileStream(TransactionFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            using (XmlWriter writer = XmlManager.CreateWriter(transactionStream, true)) {
                writer.WriteStartElement("Transaction");
                using (MemoryStream indexStream = GetIndexStream()) {
                    writer.WriteAttributeString("Index", Convert.ToBase64String(indexStream.ToArray()));
                }

                writer.WriteStartElement("Chunks");
                IndexEntry entry;
                foreach (TrackedObjectSlot change in changes) {
                    if (change.State == ObjectState.Modified) {
                        if (indexEntries.TryGetValue(change.Identity, out entry)) {
                            writer.WriteStartElement("Chunk");
                            writer.WriteAttributeString("Capacity", XmlConvert.ToString(entry.Capacity));
                            writer.WriteAttributeString("Position", XmlConvert.ToString(entry.Position));

                            using (MemoryStream stream = new MemoryStream((int)entry.Capacity)) {
                                storage.ReadChunk(entry.Position, entry.Capacity, stream);
                                writer.WriteAttributeString("Data", Convert.ToBase64String(stream.ToArray()));
                            }
                            writer.WriteEndElement();
                        }
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
        }

        /// <summary>
        /// The same path with the extension changed to kvtrn, so lib.db gives lib.kvtrn.
        /// </summary>
        private string TransactionFileName {
            get { return Path.ChangeExtension(fileName, "kvtrn"); }
        }

        /// <summary>
        /// Deleted changes are skipped. The callback serializes each slot into one reused buffer
        /// and receives the object's stored bytes only when some data members changed, and null
        /// otherwise or when the identity has no entry yet.
        /// </summary>
        private void WriteChanges(IList<TrackedObjectSlot> changes, WriteObjectChunkAction onWriteObjectChunk, Action<int> onProgress) {
            MemoryStream objectChunk = new MemoryStream();
            for (int i = 0; i < changes.Count; i++) {
                // This event occurs every 5 percent.
                if (onProgress != null) {
                    // Share of changes done before this one: 7 of 20 gives 35 and is reported, 8
                    // of 20 gives 40. With more than 100 changes, neighbouring indices share a
                    // value, so a percentage can be reported twice.
                    int value = Math.Min(i*100/changes.Count, 100);
                    if (value%5 == 0) {
                        onProgress.Invoke(value);
                    }
                }

                if (changes[i].State != ObjectState.Deleted) {
                    MemoryStream storedObjectData = null;
                    if (changes[i].ChangedDataMembers != null && changes[i].ChangedDataMembers.Count > 0) {
                        storedObjectData = GetObjectStream(changes[i].Identity);
                    }

                    objectChunk.SetLength(0);
                    onWriteObjectChunk(changes[i].Slot, objectChunk, storedObjectData);
                    objectChunk.Position = 0;

                    WriteObjectChunk(changes[i], objectChunk);
                }
            }
            if (onProgress != null) {
                onProgress.Invoke(100);
            }
        }

        /// <summary>
        /// A chunk big enough for the new data is rewritten in place and zero-padded to its
        /// capacity. Otherwise a new chunk, sized by GetOptimalChunkCapacity, is appended at the
        /// end of storage. For example, capacity 512 with length 300 stays in place, while length
        /// 600 appends. A new identity starts at capacity 0, so any non-empty data appends, and
        /// each version is the old one plus one.
        /// </summary>
        private void WriteObjectChunk(TrackedObjectSlot trackedSlot, MemoryStream objectChunk) {
            IndexEntry indexEntry;
            long chunkCapacity = 0;
            long chunkLength = objectChunk.Length;
            long chunkPosition = 0;
            int updates = 0;
            if (this.indexEntries.TryGetValue(trackedSlot.Identity, out indexEntry)) {
                chunkCapacity = indexEntry.Capacity;
                chunkPosition = indexEntry.Position;
                updates = indexEntry.Version;
            }

            bool append = (chunkCapacity < chunkLength);
            if (append) {
                chunkCapacity = ObjectLibraryHelper.GetOptimalChunkCapacity(chunkLength);
                chunkPosition = storage.Length;
            }

            objectChunk.SetLength(chunkCapacity);
            storage.WriteChunk(chunkPosition, objectChunk);

            this.indexEntries[trackedSlot.Identity] = new IndexEntry(trackedSlot.Identity, trackedSlot.Slot.PersistentClass.Id, trackedSlot.Slot.Visibility, chunkPosition, chunkLength, chunkCapacity, updates + 1);
        }

        /// <summary>
        /// Can be changed only while closed; Open passes this mode to the storage.
        /// </summary>
        internal ObjectLibraryAccessMode AccessMode {
            get { return accessMode; }
            set {
                ObjectLibraryHelper.CheckClosed(this);
                ValidationHelper.CheckObjectLibraryAccessMode(value, "value");

                if (value != accessMode) {
                    accessMode = value;
                }
            }
        }

        /// <summary>
        /// Does nothing when already closed; clearing the index makes the next Open read it fresh.
        /// </summary>
        internal void Close() {
            if (isOpen) {
                if (storage != null) {
                    storage.Close();
                    storage = null;
                }

                this.indexEntries.Clear();
                isOpen = false;
            }
        }

        internal string FileName {
            get { return fileName; }
            set {
                ObjectLibraryHelper.CheckClosed(this);
                ValidationHelper.CheckPath(value, "value");

                if (value != fileName) {
                    fileName = value;
                }
            }
        }

        /// <summary>
        /// While closed, the identity comes from the file by name; while open, it comes from the
        /// open storage.
        /// </summary>
        internal int GetNewIdentity() {
            if (! isOpen) {
                return ObjectLibraryStorage.GetNewIdentity(fileName);
            }
            return storage.GetNewIdentity();
        }

        /// <summary>
        /// Returns null for an unknown identity. Reads only the stored Length bytes into a buffer
        /// preallocated to the chunk's capacity, then rewinds the stream.
        /// </summary>
        internal MemoryStream GetObjectStream(int identity) {
            ObjectLibraryHelper.CheckOpen(this);

            if (!indexEntries.ContainsKey(identity)) {
                return null;
            }

            IndexEntry indexEntry = indexEntries[identity];
            MemoryStream stream = new MemoryStream((int)indexEntry.Capacity);
            storage.ReadChunk(indexEntry.Position, indexEntry.Length, stream);
            stream.Position = 0;
            return stream;
        }

        internal bool HasIndexEntry(int identity) {
            ObjectLibraryHelper.CheckOpen(this);
            return indexEntries.ContainsKey(identity);
        }

        internal IEnumerable<IndexEntry> IndexEntries {
            get { return indexEntries.Values; }
        }

        internal int IndexEntryCount {
            get { return indexEntries.Count; }
        }

        internal bool IsOpen {
            get { return isOpen; }
        }

        /// <summary>
        /// Rejects a stored version not starting with 4. and a different model GUID. A leftover
        /// transaction file means an earlier save did not finish, so it is rolled back before the
        /// index is read. If either step throws, storage is closed, the partial index is cleared
        /// and the library stays closed.
        /// </summary>
        internal void Open() {
            ObjectLibraryHelper.CheckClosed(this);
            storage = ObjectLibraryStorage.Open(fileName, accessMode);

            if (!storage.Version.StartsWith("4.", StringComparison.OrdinalIgnoreCase)) {
                storage.Close();
                throw new IOException("The object library has an invalid or unsupported version.");
            }
            if (persistenceModelGuid != storage.PersistenceModelGuid) {
                storage.Close();
                throw new InvalidOperationException("The object library is binded to a different persistence model.");
            }

            // Handle an uncommitted transaction, if any.
            try {
                if (File.Exists(TransactionFileName)) {
                    RollbackTransaction();
                }

                ReadIndex();
            }
            catch {
                storage.Close();
                indexEntries.Clear();
                throw;
            }
            isOpen = true;
        }

        /// <summary>
        /// Affects only the in-memory index; the removal reaches the file when the next Save
        /// commits.
        /// </summary>
        internal void RemoveOrphanIndexEntries(IList<int> identities) {
            ObjectLibraryHelper.CheckOpen(this);
            for (int i = 0; i < identities.Count; i++) {
                indexEntries.Remove(identities[i]);
            }
        }

        /// <summary>
        /// Order matters: the transaction snapshot must be taken before any index entry or chunk
        /// changes. On failure, the transaction is rolled back at once, so the file and the index
        /// are as they were before the save, and a later save takes a new snapshot.
        /// </summary>
        internal void Save(IList<TrackedObjectSlot> changes, WriteObjectChunkAction onWriteObjectChunk, Action<int> onProgress) {
            ObjectLibraryHelper.CheckOpen(this);
            ObjectLibraryHelper.CheckReadWriteAccessMode(this);

            StartTransaction(changes);
            try {
                CleanUpDeletedEntries(changes);
                WriteChanges(changes, onWriteObjectChunk, onProgress);
                CommitTransaction();
            }
            catch {
                // Ends the update begun by StartTransaction, passing no index, because
                // RollbackTransaction begins its own. The index is then reread from the restored
                // storage, which drops the in-memory edits made during the save.
                storage.EndUpdate(null);
                RollbackTransaction();
                indexEntries.Clear();
                ReadIndex();
                throw;
            }
        }
    }
}
