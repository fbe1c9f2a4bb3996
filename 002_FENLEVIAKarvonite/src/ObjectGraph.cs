using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
  internal static class ObjectGraph
  {
    /// <summary>
    /// Shared static state, so Scan is not reentrant or thread-safe. Results from an earlier call
    /// are cleared by the next one.
    /// </summary>
    static readonly Dictionary<object, ObjectGraphNode> nodes = new Dictionary<object, ObjectGraphNode>();

    /// <summary>
    /// Already-visited instances end the recursion, so cycles and shared references are each
    /// recorded once, under the first parent found.
    /// </summary>
    static void Scan(PersistenceModel model, object instance, object parent)
    {
      if (instance == null || nodes.ContainsKey(instance))
        return;

      // Instances of types the model does not know are skipped along with everything they
      // reference.
      PersistentClass persistentClass = model.Classes.Find(instance.GetType());

      if (persistentClass == null)
        return;

      ObjectGraphNode objectGraphNode = new ObjectGraphNode(instance, persistentClass, parent);

      nodes.Add(instance, objectGraphNode);

      // Classes with no persistent class members have nothing further to walk.
      if (persistentClass.HasPersistentClasses)
        ScanMembers(model, instance, persistentClass.AllMembers);
    }

    // The members of a structure are walked in place; objects they reference count as referenced by the structure.
    static void ScanMembers(PersistenceModel model, object instance, IList<PersistentDataMember> members)
    {
      for (int i = 0; i < members.Count; i++)
      {
        PersistentDataMember dataMember = members[i];

        switch (dataMember.TypeKind)
        {
          case CompliantTypeKind.Class:
            ScanClass(model, instance, dataMember);
            break;
          case CompliantTypeKind.Collection:
            ScanCollection(model, instance, dataMember);
            break;
          case CompliantTypeKind.Dictionary:
            ScanDictionary(model, instance, dataMember);
            break;
          case CompliantTypeKind.Structure:
            ScanMembers(model, dataMember.GetValue(instance), dataMember.MemberPersistentType.AllMembers);
            break;
        }
      }
    }

    static void ScanClass(PersistenceModel model, object instance, PersistentDataMember dataMember)
    {
      object dataMemberValue = dataMember.GetValue(instance);

      if (dataMemberValue != null)
        Scan(model, dataMemberValue, instance);
    }

    static void ScanCollection(PersistenceModel model, object instance, PersistentDataMember dataMember)
    {
      if (dataMember.CollectionItemInfo[0].TypeKind == CompliantTypeKind.Class)
      {
        IList collection = dataMember.GetValue(instance) as IList;

        if (collection != null)
          for (int i = 0; i < collection.Count; i++)
            Scan(model, collection[i], instance);
      }
    }

    static void ScanDictionary(PersistenceModel model, object instance, PersistentDataMember dataMember)
    {
      if (dataMember.CollectionItemInfo[0].TypeKind == CompliantTypeKind.Class ||
          dataMember.CollectionItemInfo[1].TypeKind == CompliantTypeKind.Class)
      {
        IDictionary dictionary = dataMember.GetValue(instance) as IDictionary;

        if (dictionary != null)
          foreach (DictionaryEntry dictionaryEntry in dictionary)
          {
            if (dataMember.CollectionItemInfo[0].TypeKind == CompliantTypeKind.Class)
              Scan(model, dictionaryEntry.Key, instance);

            if (dataMember.CollectionItemInfo[1].TypeKind == CompliantTypeKind.Class)
              Scan(model, dictionaryEntry.Value, instance);
          }
      }
    }

    /// <summary>
    /// Returns a live view of the static dictionary, which the next Scan call will clear.
    /// </summary>
    internal static IEnumerable<ObjectGraphNode> Scan(PersistenceModel model, object instance)
    {
      nodes.Clear();
      Scan(model, instance, null);

      return nodes.Values;
    }
  }
}
