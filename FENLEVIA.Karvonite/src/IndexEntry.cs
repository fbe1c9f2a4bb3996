namespace FENLEVIA.Karvonite
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Globalization;

    #endregion

    #region IndexEntry Structure

    /// <summary>
    /// Represents an immutable index entry that corresponds to an object instance within the object library.
    /// </summary>
    internal struct IndexEntry
    {
        #region Private Constants

        #region Header Format

        /// <summary>
        /// Represents the format used to write the index entry as a string.
        /// </summary>
        private const string HeaderFormat = "{0}|{1}|{2}|{3}|{4}|{5}|{6}";

        /// <summary>
        /// Represents the character that separates the values of the index entry.
        /// </summary>
        private const char HeaderSeparator = '|';

        #endregion

        #region Header Indices

        /// <summary>
        /// Represents the index that marks where within the header the object identity is located.
        /// </summary>
        private const int IndexForIdentity = 0;

        /// <summary>
        /// Represents the index that marks where within the header the object's persistent class identity is located.
        /// </summary>
        private const int IndexForPersistentClassId = 1;

        /// <summary>
        /// Represents the index that marks where within the header the object's visibility is located.
        /// </summary>
        private const int IndexForVisibility = 2;

        /// <summary>
        /// Represents the index that marks where within the header the object data position is located.
        /// </summary>
        private const int IndexForPosition = 3;

        /// <summary>
        /// Represents the index that marks where within the header the object data length is located.
        /// </summary>
        private const int IndexForLength = 4;

        /// <summary>
        /// Represents the index that marks where within the header the object data capacity is located.
        /// </summary>
        private const int IndexForCapacity = 5;

        /// <summary>
        /// Represents the index that marks where within the header the object data version number is located.
        /// </summary>
        private const int IndexForVersion = 6;

        #endregion

        #endregion

        #region Internal Fields

        /// <summary>
        /// The capacity of the index entry.
        /// </summary>
        internal readonly long Capacity;

        /// <summary>
        /// The identity of the object instance.
        /// </summary>
        internal readonly int Identity;

        /// <summary>
        /// The length of the data available in the index entry.
        /// </summary>
        internal readonly long Length;

        /// <summary>
        /// The identity of the instance's persistent class.
        /// </summary>
        internal readonly int PersistentClassId;

        /// <summary>
        /// The position within the file indicating where the serialized data begin.
        /// </summary>
        internal readonly long Position;

        /// <summary>
        /// The current version of the index entry.
        /// </summary>
        internal readonly int Version;

        /// <summary>
        /// Indicates whether the object has been registered by the user in a specific moment or it
        /// has been added programatically.
        /// </summary>
        internal readonly ObjectSlotVisibility Visibility;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexEntry"/> structure.
        /// </summary>
        /// <param name="identity">The identity of the object instance.</param>
        /// <param name="persistentClassId">The identity of the instance's persistent class.</param>
        /// <param name="visibility">Indicates whether the object has been registered by the user in a specific moment or it
        /// has been added programatically.</param>
        /// <param name="position">The position within the file indicating where the serialized data begin.</param>
        /// <param name="length">The length of the data available in the index entry.</param>
        /// <param name="capacity">The capacity of the index entry.</param>
        /// <param name="version">The current version of the index entry.</param>
        internal IndexEntry(int identity, int persistentClassId, ObjectSlotVisibility visibility, long position, long length, long capacity, int version)
        {
            this.Identity = identity;
            this.PersistentClassId = persistentClassId;
            this.Visibility = visibility;
            this.Position = position;
            this.Length = length;
            this.Capacity = capacity;
            this.Version = version;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Parses a string into a new <see cref="IndexEntry"/> instance.
        /// </summary>
        /// <param name="value">The string representing an <see cref="IndexEntry"/> instance.</param>
        /// <returns>The instance created from the string.</returns>
        internal static IndexEntry Parse(string value)
        {
            // Split segments.
            string[] segments = value.Split(HeaderSeparator);
            // The number is the one ToString writes: (int)Visibility.
            var visibility = (ObjectSlotVisibility)int.Parse(segments[IndexForVisibility], CultureInfo.InvariantCulture);

            // Create instance.
            return new IndexEntry
                (
                    int.Parse(segments[IndexForIdentity], CultureInfo.InvariantCulture),
                    int.Parse(segments[IndexForPersistentClassId], CultureInfo.InvariantCulture),
                    visibility,
                    long.Parse(segments[IndexForPosition], NumberStyles.Integer, CultureInfo.InvariantCulture),
                    long.Parse(segments[IndexForLength], NumberStyles.Integer, CultureInfo.InvariantCulture),
                    long.Parse(segments[IndexForCapacity], NumberStyles.Integer, CultureInfo.InvariantCulture),
                    int.Parse(segments[IndexForVersion], NumberStyles.Integer, CultureInfo.InvariantCulture)
                );
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the index entry into its string representation.
        /// </summary>
        /// <returns>The string representing the index entry.</returns>
        public override string ToString()
        {
            // Fields are written in the order of the IndexFor constants, for example
            // "5|2|0|1024|300|512|3". Parse splits on '|' with the same indices, so both must
            // change together.
            return string.Format(CultureInfo.InvariantCulture, HeaderFormat, this.Identity, this.PersistentClassId, (int)this.Visibility, this.Position, this.Length, this.Capacity, this.Version);
        }

        #endregion
    }

    #endregion
}
