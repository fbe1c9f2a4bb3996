namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
    #region Using Directives

    using System;
    using System.Globalization;

    #endregion

    #region SinglePredefinedType Class

    /// <summary>
    /// Provides data about the <see cref="System.Single"/> type.
    /// </summary>
    internal sealed class SinglePredefinedType : PredefinedType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SinglePredefinedType"/> class.
        /// </summary>
        /// <param name="id">The predefined type identifier.</param>
        internal SinglePredefinedType(int id)
            : base(id, typeof(float))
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
            float result;
            // NumberStyles.Float allows exponents, for example "1.5E3", with the invariant '.'
            // decimal separator.
            succeeded = float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result);
            return result;
        }

        /// <summary>
        /// Converts a string into its instance representation.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>The instance representation of the string.</returns>
        internal override object Parse(string value)
        {
            // This uses the default Float and AllowThousands styles, so it accepts more than
            // TryParse does, such as "1,000".
            return float.Parse(value, NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Converts the specified instance into its string representation.
        /// </summary>
        /// <param name="instance">The object to convert.</param>
        /// <returns>The string representing the object.</returns>
        internal override string Serialize(object instance)
        {
            // Uses the invariant culture so the decimal separator is always '.'.
            return ((float)instance).ToString("R", NumberFormatInfo.InvariantInfo);
        }

        #endregion
    }

    #endregion
}
