/*
 * Defines what fields and properties share: a name, a display name and an access level. It also
 * lists the five access levels a member can have.
 */
using System;

namespace FENLEVIA.Karvonite.Modeling
{
    public interface IReflectedDataMember : IPersistenceRulesCompliance
    {
        MemberAccessModifier AccessModifier { get; }
        String DisplayName { get; }
        String Name { get; }
    }

    public enum MemberAccessModifier
    {
        Private,
        Protected,
        Internal,
        ProtectedInternal,
        Public
    }
}
