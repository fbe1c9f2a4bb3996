using System;

namespace FENLEVIA.Karvonite.Modeling
{
    /// <summary>
    /// Represents a validation error in the Assembly Model.
    /// </summary>
    public sealed class ModelElementError
    {
        #region "Assembly Element Errors"

        /// <summary>
        /// Numbers run in blocks by element kind: 1000s assembly, 2000s namespace, 3000s type,
        /// 6000s field, 7000s property; steps of 10 leave room between codes.
        /// </summary>
        public static readonly int AssemblyUndefinedPath = 1000;
        public static readonly int AssemblyFileNotFound = 1010;
        public static readonly int AssemblyNotLoaded = 1020;
        public static readonly int AssemblyUnresolvedReferences = 1030;
        public static readonly int AssemblyUndefinedPathPlatform = 1040;
        public static readonly int AssemblyFileNotFoundPlatform = 1050;

        #endregion //Assembly Errors


        #region "Namespace Element Validation Errors"

        public static readonly int NamespaceNotFound = 2000;

        #endregion


        #region "Type Element Errors"

        public static readonly int TypeNotFound = 3000;
        public static readonly int TypeNotSupported = 3010;
        public static readonly int TypeHasNoDefaultConstructor = 3020;
        public static readonly int TypeClassMapsToStruct = 3030;
        public static readonly int TypeStructMapsToClass = 3040;
        public static readonly int TypeStructHasNoDataMembers = 3050;

        #endregion //Type Errors


        #region "Field Errors"

        public static readonly int FieldNotFound = 6000;
        public static readonly int FieldDeclaredInBaseType = 6010;
        public static readonly int FieldTypeNotFound = 6030;
        public static readonly int FieldTypeIsNotPersistable = 6040;
        public static readonly int FieldInStructReferencesClass = 6050;
        public static readonly int FieldTypeHasNoDefaultConstructor = 6060;

        #endregion //Field Errors


        #region "Property Errors"

        public static readonly int PropertyNotFound = 7000;
        public static readonly int PropertyDeclaredInBaseType = 7010;
        public static readonly int PropertyTypeNotFound = 7030;
        public static readonly int PropertyTypeIsNotPersistable = 7040;
        public static readonly int PropertyInStructReferencesClass = 7050;
        public static readonly int PropertyTypeHasNoDefaultConstructor = 7060;

        #endregion //Property Errors

        /// <summary>
        /// Creates an instance of ModelElementError.
        /// </summary>
        /// <param name="element">The element where the error occurred.</param>
        /// <param name="errorNumber">A number that identifies the error(if it is different of 0).</param>
        /// <param name="errorLevel">Indicates the severity of the error.</param>
        /// <param name="message">An explanation of the error.</param>        
        /// <exception cref="System.ArgumentNullException">The element is null.
        /// 
        /// -or-
        /// 
        /// The message is null.</exception>
        internal ModelElementError(ModelElement element, int errorNumber, ErrorLevel errorLevel,
            string message)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            // Only the element's Id is kept, not the element, so an error stays valid after the
            // element is removed or renamed.
            this.ElementId = element.Id;
            this.ErrorNumber = errorNumber;
            this.ErrorLevel = errorLevel;
            this.Message = message;
        }

        /// <summary>
        /// The element identifier where the error occurred.
        /// </summary>
        public readonly int ElementId;

        /// <summary>
        /// Indicates the severity level of the error.
        /// </summary>
        public readonly ErrorLevel ErrorLevel;

        /// <summary>
        /// An integer that identifies the error (if it different that zero).
        /// </summary>
        public readonly int ErrorNumber;

        /// <summary>
        /// A message that describes the error.
        /// </summary>
        public readonly string Message = string.Empty;
    }
}
