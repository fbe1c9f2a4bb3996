/*
 * Describes an assembly through read-only members: its name, file location, namespaces, references
 * and contained types. It also offers a lookup of one type by its full name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace FENLEVIA.Karvonite.Modeling
{
    public interface IReflectedAssembly
    {
        AssemblyName AssemblyName { get; }
        IReflectedType GetType(String fullName);
        Boolean HasUnresolvedReferences { get; }
        Boolean IsSystemAssembly { get; }
        String Location { get; }
        String Name { get; }
        ReadOnlyCollection<String> Namespaces { get; }
        IEnumerable<AssemblyReference> References { get; }
        IEnumerable<IReflectedType> Types { get; }
    }
}
