namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
    #region Using Directives

    using System;

    #endregion

    #region GuidPredefinedType Class

    /// <summary>
    /// Provides data about the <see cref="System.Guid"/> type.
    /// </summary>
    internal sealed class GuidPredefinedType : PredefinedType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GuidPredefinedType"/> class.
        /// </summary>
        /// <param name="id">The predefined type identifier.</param>
        internal GuidPredefinedType(int id)
            : base(id, typeof(Guid))
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Converts a string into its instance representation.
        /// </summary>
        /// <param name="value">The string to convert.</param>
        /// <returns>The instance representation of the string.</returns>
        internal override object Parse(string value)
        {
            // Accepts the standard Guid formats and throws FormatException otherwise.
            return new Guid(value);
        }

        /// <summary>
        /// Converts the specified instance into its string representation.
        /// </summary>
        /// <param name="instance">The object to convert.</param>
        /// <returns>The string representing the object.</returns>
        internal override string Serialize(object instance)
        {
            // The default "D" format, which the Guid constructor parses back.
            return ((Guid)instance).ToString();
        }

        #endregion
    }

    #endregion
}
