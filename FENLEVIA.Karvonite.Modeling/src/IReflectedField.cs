/*
 * Extends the data-member contract with a field's declared type and a literal flag.
 */
using System;

namespace FENLEVIA.Karvonite.Modeling
{
    public interface IReflectedField : IReflectedDataMember
    {
        IReflectedType FieldType { get; }
        Boolean IsLiteral { get; }
    }
}
