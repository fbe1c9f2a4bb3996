/*
 * Opens a library file with access and sharing chosen from the access mode, and retries failed
 * opens once per second until a timeout count runs out.
 */
using System;
using System.IO;

namespace FENLEVIA.Karvonite {
    internal static class ObjectLibraryStorageHelper {
        private const String HeaderAttribute = "h";
        private const String LengthAttribute = "l";
        private const String PositionAttribute = "p";
        private const String CapacityAttribute = "c";
        private const String HeaderFormat = "{0}|{1}|{2}";

        /// <summary>
        /// ExclusiveRead opens read-only; every other mode opens read-write. Sharing is None for
        /// every mode.
        /// </summary>
        private static FileAccess GetFileAccess(ObjectLibraryAccessMode accessMode) {
            switch (accessMode) {
                case ObjectLibraryAccessMode.ExclusiveRead:
                    return FileAccess.Read;
                default:
                    return FileAccess.ReadWrite;
            }
        }

        private static FileShare GetFileShare(ObjectLibraryAccessMode accessMode) {
            switch (accessMode) {
                case ObjectLibraryAccessMode.ExclusiveRead:
                    return FileShare.None;
                default:
                    return FileShare.None;
            }
        }

        /// <summary>
        /// Busy-waits on Environment.TickCount instead of sleeping.
        /// </summary>
        private static void Wait(int milliseconds) {
            Int32 timeout = Environment.TickCount + milliseconds;
            while (Environment.TickCount <= timeout);
        }

        /// <summary>
        /// The timeout counts attempts, and each failure before the last waits one second. For
        /// example, a timeout of 3 gives up to three attempts. A timeout of 0 or less gives a
        /// single attempt. Any exception counts as a failure, and the last one is wrapped in a
        /// TimeoutException.
        /// </summary>
        internal static FileStream Open(String fileName, ObjectLibraryAccessMode accessMode, int timeout) {
            FileAccess fileAccess = GetFileAccess(accessMode);
            FileShare fileShare = GetFileShare(accessMode);

            FileStream input = null;
            int count = Math.Max(timeout, 1);
            for (int i = 0; i < count; i++) {
                try {
                    input = new FileStream(fileName, FileMode.Open, fileAccess, fileShare);
                }
                catch (Exception exception) {
                    if (timeout > 0 && i < count - 1) {
                        Wait(1000);
                    }
                    else {
                        throw new TimeoutException("Cannot open file.", exception);
                    }
                    continue;
                }
                break;
            }                
                    
            return input;
        }
    }
}
