/*
 * Describes a type through read-only members: its names, assembly, base type, interfaces, declared
 * fields and properties, and its constructor and modifier flags. Collection item, dictionary key
 * and dictionary value types are separate members, and PersistableTypeKind puts the type into one
 * TypeKind category.
 */
using System;
using System.Collections.Generic;

namespace FENLEVIA.Karvonite.Modeling
{
    public interface IReflectedType : IPersistenceRulesCompliance
    {
        String AssemblyName { get; }
        String AssemblyQualifiedName { get; }
        IReflectedType BaseType { get; }
        /// <summary>
        /// Unlike BaseType, this gives base types as name strings, not reflected types.
        /// </summary>
        String[] BaseTypes { get; }
        IReflectedType CollectionItemType { get; }
        IReflectedField[] DeclaredFields { get; }
        IReflectedProperty[] DeclaredProperties { get; }
        IReflectedType DictionaryKeyType { get; }
        IReflectedType DictionaryValueType { get; }
        String DisplayName { get; }
        String FullName { get; }
        String FullDisplayName { get; }
        IReflectedField GetDeclaredField(String name);
        IReflectedProperty GetDeclaredProperty(String name);
        Boolean HasDefaultConstructor { get; }
        InheritanceModifier InheritanceModifier { get; }
        IReflectedType[] Interfaces { get; }
        Boolean IsAbstract { get; }
        Boolean IsClass { get; }
        Boolean IsPublic { get; }
        Boolean IsValueType { get; }
        String Name { get; }
        String Namespace { get; }
        TypeKind PersistableTypeKind { get; }
    }

    public enum TypeAccessModifier
    {
        Public,
        Internal
    }
    /// <summary>
    /// None is the zero member, so it is the default TypeKind value.
    /// </summary>
    public enum TypeKind
    {
        None,
        PredefinedType,
        Enumeration,
        Class,
        Collection,
        Structure,
        Dictionary
    }
}
