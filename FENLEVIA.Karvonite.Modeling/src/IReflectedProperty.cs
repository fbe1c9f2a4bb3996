/*
 * Extends the data-member contract with a property's type, read and write ability, accessor text
 * and inheritance modifier. It also declares the inheritance and override modifier enums.
 */
using System;

namespace FENLEVIA.Karvonite.Modeling
{
    public interface IReflectedProperty : IReflectedDataMember
    {
        String Accessors { get; }
        Boolean CanRead { get; }
        Boolean CanWrite { get; }
        InheritanceModifier InheritanceModifier { get; }
        IReflectedType PropertyType { get; }
    }

    public enum InheritanceModifier
    {
        /// <summary>
        /// None is the zero member, so it is the default InheritanceModifier value.
        /// </summary>
        None,
        Abstract,
        Sealed,
        Static,
    }
    public enum OverrideModifier
    {
        None,
        Abstract,
        Virtual,
        Override
    }
}
