/*
 * Collects the objects reachable from a root through types the persistence model knows, giving
 * each one node that records the object that first reached it. The public Scan clears a static
 * table and recurses depth first. Scan adds a node, and ScanMembers branches on each member's
 * kind: class, collection and dictionary members lead back to Scan, while structures are walked in
 * place. The table is shared by all calls, and the returned Values is a live view of it, so it
 * changes when Scan runs again.
 */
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
    /// Keyed by instance; membership both stops revisits and holds the result.
    /// </summary>
    static readonly Dictionary<object, ObjectGraphNode> nodes = new Dictionary<object, ObjectGraphNode>();

    static void Scan(PersistenceModel model, object instance, object parent)
    {
      // Stopping on a known instance ends cycles and gives each object one node, whose parent is
      // the first referrer found.
      if (instance == null || nodes.ContainsKey(instance))
        return;

      // Looked up by runtime type; an object whose type the model lacks gets no node, and nothing
      // under it is walked.
      PersistentClass persistentClass = model.Classes.Find(instance.GetType());

      if (persistentClass == null)
        return;

      ObjectGraphNode objectGraphNode = new ObjectGraphNode(instance, persistentClass, parent);

      // Added before its members are walked, so a path leading back to this object stops at the
      // check above.
      nodes.Add(instance, objectGraphNode);

      // Members are walked only when HasPersistentClasses is true; otherwise the node is a leaf.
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

      // A null reference adds nothing; otherwise this instance becomes the parent of the
      // referenced object.
      if (dataMemberValue != null)
        Scan(model, dataMemberValue, instance);
    }

    static void ScanCollection(PersistenceModel model, object instance, PersistentDataMember dataMember)
    {
      // Class and structure items, the kinds with a persistent type, may hold objects.
      if (dataMember.CollectionItemInfo[0].PersistentType != null)
      {
        // A value that is null or not an IList is skipped.
        IList collection = dataMember.GetValue(instance) as IList;

        if (collection != null)
          for (int i = 0; i < collection.Count; i++)
            ScanItem(model, instance, dataMember.CollectionItemInfo[0], collection[i]);
      }
    }

    static void ScanDictionary(PersistenceModel model, object instance, PersistentDataMember dataMember)
    {
      // Entries are walked when either the key or the value may hold objects; ScanItem ignores the
      // side whose kind is neither class nor structure.
      if (dataMember.CollectionItemInfo[0].PersistentType != null ||
          dataMember.CollectionItemInfo[1].PersistentType != null)
      {
        IDictionary dictionary = dataMember.GetValue(instance) as IDictionary;

        if (dictionary != null)
          foreach (DictionaryEntry dictionaryEntry in dictionary)
          {
            ScanItem(model, instance, dataMember.CollectionItemInfo[0], dictionaryEntry.Key);
            ScanItem(model, instance, dataMember.CollectionItemInfo[1], dictionaryEntry.Value);
          }
      }
    }

    // An object item is scanned; the members of a structure item are walked in place, as those of
    // a structure member.
    static void ScanItem(PersistenceModel model, object instance, CollectionItemInfo itemInfo, object item)
    {
      if (itemInfo.TypeKind == CompliantTypeKind.Class)
        Scan(model, item, instance);
      else if (itemInfo.TypeKind == CompliantTypeKind.Structure)
        ScanMembers(model, item, itemInfo.PersistentType.AllMembers);
    }

    internal static IEnumerable<ObjectGraphNode> Scan(PersistenceModel model, object instance)
    {
      // Clearing first drops the nodes from the previous call; the root is scanned with no parent.
      nodes.Clear();
      Scan(model, instance, null);

      return nodes.Values;
    }
  }
}
