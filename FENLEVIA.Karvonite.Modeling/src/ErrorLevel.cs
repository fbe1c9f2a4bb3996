namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Indicates the severity of a model element error.
    /// </summary>
    public enum ErrorLevel
    {
        /// <summary>
        /// An error that no longer allows further operations (e.g. Assembly Not Found).
        /// </summary>
        FatalError = 0,
        /// <summary>
        /// An error that may allow further compilation and validation. It can be
        /// reported to a user.
        /// </summary>
        Error = 1,
        /// <summary>
        /// An error of lesser severity that may allow further compilation.
        /// It can be reported to a user.
        /// </summary>
        Warning = 2
    }
}
