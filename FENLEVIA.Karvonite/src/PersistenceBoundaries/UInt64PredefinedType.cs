namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
    #region Using Directives

    using System;
    using System.Globalization;

    #endregion

    #region UInt64PredefinedType Class

    /// <summary>
    /// Provides data about the <see cref="System.UInt64"/> type.
    /// </summary>
    internal sealed class UInt64PredefinedType : PredefinedType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UInt64PredefinedType"/> class.
        /// </summary>
        /// <param name="id">The predefined type identifier.</param>
        internal UInt64PredefinedType(int id)
            : base(id, typeof(ulong))
        {
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets a value indicating whether the predefined type is able to operate with <c>TryParse</c> methods.
        /// </summary>
        internal override bool CanTryParse
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Converts a string into its instance representation.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <param name="succeeded">A value indicating whether the operation succeeded or not.</param>
        /// <returns>The instance representation of the string.</returns>
        internal override object TryParse(string value, out bool succeeded)
        {
            ulong result;
            // Uses the invariant format so stored text reads back the same on every machine
            // culture.
            succeeded = ulong.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
            // The result is 0 when parsing fails; check succeeded first.
            return result;
        }

        /// <summary>
        /// Converts a string into its instance representation.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>The instance representation of the string.</returns>
        internal override object Parse(string value)
        {
            // Throws OverflowException above 18446744073709551615, and also for a leading minus
            // sign on any non-zero value.
            return ulong.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Converts the specified instance into its string representation.
        /// </summary>
        /// <param name="instance">The object to convert.</param>
        /// <returns>The string representing the object.</returns>
        internal override string Serialize(object instance)
        {
            // Uses the invariant culture to match Parse and TryParse.
            return ((ulong)instance).ToString(NumberFormatInfo.InvariantInfo);
        }

        #endregion
    }

    #endregion
}
