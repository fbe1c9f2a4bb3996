namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
    #region Using Directives

    using System;

    #endregion

    #region BooleanPredefinedType Class

    /// <summary>
    /// Provides data about the <see cref="System.Boolean"/> type.
    /// </summary>
    internal sealed class BooleanPredefinedType : PredefinedType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanPredefinedType"/> class.
        /// </summary>
        /// <param name="id">The predefined type identifier.</param>
        internal BooleanPredefinedType(int id)
            : base(id, typeof(bool))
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
            // The out value is false when parsing fails, so callers must check succeeded before
            // using the result.
            bool result;
            succeeded = bool.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Converts a string into its instance representation.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>The instance representation of the string.</returns>
        internal override object Parse(string value)
        {
            // Throws FormatException for anything other than "True" or "False" in any letter case,
            // with surrounding white space allowed.
            return bool.Parse(value);
        }

        /// <summary>
        /// Converts the specified instance into its string representation.
        /// </summary>
        /// <param name="instance">The object to convert.</param>
        /// <returns>The string representing the object.</returns>
        internal override string Serialize(object instance)
        {
            // Produces "True" or "False", which Parse and TryParse read back.
            return ((bool)instance).ToString();
        }

        #endregion
    }

    #endregion
}
