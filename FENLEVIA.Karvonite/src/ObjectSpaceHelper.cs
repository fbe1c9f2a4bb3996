/*
 * Guards that check an ObjectSpace's state and open mode and throw when the wrong one is found,
 * plus a compaction routine. Compaction dumps the library into a new file through a second
 * ObjectSpace and then copies the result back over the original.
 */
using System;
using System.IO;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite {
    internal static class ObjectSpaceHelper {
        internal static void CheckClosed(ObjectSpace objectSpace) {
            // Only the Open state throws here, and CheckOpen only throws on Closed, so any other
            // state passes both checks.
            if (objectSpace.State == ObjectSpaceState.Open) {
                throw new InvalidOperationException("The ObjectSpace is open.");
            }
        }

        internal static void CheckOpen(ObjectSpace objectSpace) {
            if (objectSpace.State == ObjectSpaceState.Closed) {
                throw new InvalidOperationException("The ObjectSpace is closed.");
            }
        }

        internal static void CheckReadOnly(ObjectSpace objectSpace) {
            if (objectSpace.OpenMode == ObjectSpaceOpenMode.ReadOnly) {
                throw new NotSupportedException("The ObjectSpace is read-only.");
            }
        }

        /// <summary>
        /// Compaction writes a fresh copy of the library to a ".compact" file next to the input,
        /// copies it over the input, and then deletes the temporary file, even when an error
        /// occurs.
        /// </summary>
        internal static void CompactObjectLibrary(ObjectSpace input, String persistenceModelName, String persistenceModelAssemblyName, String fileName) {
            string outputFileName = null;
            try {
                // The temporary name is set first so the finally block knows what to delete; if
                // ChangeExtension throws, nothing is deleted.
                outputFileName = Path.ChangeExtension(fileName, "compact");
                ObjectSpace output = new ObjectSpace(persistenceModelName, persistenceModelAssemblyName);
                output.CreateObjectLibrary(outputFileName, ExistingFileAction.DoNotOverwrite);
                try {
                    // The input is reopened read-only and closed again even if the dump fails,
                    // before the copy overwrites its file.
                    input.Open(fileName, ObjectSpaceOpenMode.ReadOnly);
                    output.Dump(outputFileName, input);
                }
                finally {
                    input.Close();
                }
                File.Copy(outputFileName, fileName, true);
            }
            finally {
                if (outputFileName != null) {
                    File.Delete(outputFileName);
                }
            }
        }
    }
}
