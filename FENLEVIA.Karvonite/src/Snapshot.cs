/*
 * Records a persistent object's data member values so they can later be compared with the object
 * or written back to it. ReadValuesFromInstance fills the record, both in the constructor and
 * whenever a new baseline is wanted. GetState compares the current values against it, and
 * WriteValuesToInstance restores it. Lists and dictionaries are copied into arrays, so later edits
 * to them show up as changes, but the items inside them are not copied.
 */
using System;
using System.Collections;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
  internal sealed class Snapshot
  {
    /// <summary>
    /// Entry i belongs to AllMembers[i]; the pairing relies on AllMembers keeping its count and
    /// order for the snapshot's lifetime.
    /// </summary>
    readonly DataMemberValue[] dataMemberValues;
    readonly PersistentClass persistentClass;
    /// <summary>
    /// Used only by GetValueState to check whether a referenced object has a slot; when null, that
    /// check is skipped.
    /// </summary>
    readonly ObjectSlotProcessor processor;

    internal readonly object Instance;

    internal Snapshot(ObjectSlot slot) : this(slot.Processor, slot.PersistentClass, slot.Instance)
    {
    }

    internal Snapshot(ObjectSlotProcessor processor, PersistentClass persistentClass, object instance)
    {
      this.processor = processor;
      this.persistentClass = persistentClass;
      Instance = instance;
      dataMemberValues = new DataMemberValue[persistentClass.AllMembers.Count];

      ReadValuesFromInstance();
    }

    /// <summary>
    /// Walks the collection in enumeration order and the list by index, comparing each pair;
    /// callers first check that the counts are equal, because a longer collection would index past
    /// the list's end.
    /// </summary>
    static bool AreEqualItems(ICollection collection, IList list)
    {
      int i = 0;

      foreach (object collectionItem in collection)
      {
        if (OnlyOneOfBothIsNull(list[i], collectionItem))
          return false;

        if (collectionItem != null && list[i] != null && !list[i].Equals(collectionItem))
          return false;

        i++;
      }

      return true;
    }

    /// <summary>
    /// Both null match, and one null or a different count differs; otherwise items are compared by
    /// position with object.Equals, which handles null items. A value that is not an IList counts
    /// as null. Example: stored [1, 2] against current [1, 2, 3] differs on count.
    /// </summary>
    static SnapshotState GetCollectionState(object persistentObject, PersistentDataMember dataMember, DataMemberValue dataMemberValue)
    {
      IList collection = dataMember.GetValue(persistentObject) as IList;

      if (collection == null && dataMemberValue.Collection == null)
        return SnapshotState.MatchSource;

      if (OnlyOneOfBothIsNull(collection, dataMemberValue.Collection))
        return SnapshotState.DoesNotMatchSource;

      if (ShouldCompareCollectionItems(collection, dataMemberValue.Collection))
      {
        for (int i = 0; i < collection.Count; i++)
        {
          if (!Equals(collection[i], dataMemberValue.Collection[i]))
            return SnapshotState.DoesNotMatchSource;
        }
      }
      else
        return SnapshotState.DoesNotMatchSource;

      return SnapshotState.MatchSource;
    }

    /// <summary>
    /// Checks keys and then values against the stored parallel arrays in enumeration order, so
    /// equal contents enumerated in a different order count as a change; e.g. stored keys [a, b]
    /// against a current order of [b, a] differ.
    /// </summary>
    static SnapshotState GetDictionaryState(object persistentObject, PersistentDataMember dataMember, DataMemberValue dataMemberValue)
    {
      IDictionary dictionary = dataMember.GetValue(persistentObject) as IDictionary;

      if (dictionary == null && dataMemberValue.Dictionary == null)
        return SnapshotState.MatchSource;

      if (OnlyOneOfBothIsNull(dictionary, dataMemberValue.Dictionary))
        return SnapshotState.DoesNotMatchSource;

      if (ShouldCompareCollectionItems(dictionary, dataMemberValue.Dictionary[0]))
      {
        if (!AreEqualItems(dictionary.Keys, dataMemberValue.Dictionary[0]))
          return SnapshotState.DoesNotMatchSource;

        if (!AreEqualItems(dictionary.Values, dataMemberValue.Dictionary[1]))
          return SnapshotState.DoesNotMatchSource;
      }
      else
        return SnapshotState.DoesNotMatchSource;

      return SnapshotState.MatchSource;
    }

    /// <summary>
    /// Both null match and one null differs; otherwise Equals decides, so a type that overrides
    /// Equals sets what counts as changed.
    /// </summary>
    static SnapshotState GetValueState(ObjectSlotProcessor processor, object persistentObject, PersistentDataMember dataMember, DataMemberValue dataMemberValue)
    {
      object memberValue = dataMember.GetValue(persistentObject);

      if (memberValue == null && dataMemberValue.Value == null)
        return SnapshotState.MatchSource;

      // Reference in this persistent object (or structure) data member to an object that is not persistent.
      if (processor != null && dataMember.TypeKind == CompliantTypeKind.Class && memberValue != null && processor.GetSlot(memberValue) == null)
        return SnapshotState.DoesNotMatchSource;

      if (OnlyOneOfBothIsNull(memberValue, dataMemberValue.Value))
        return SnapshotState.DoesNotMatchSource;

      if (memberValue != null && dataMemberValue.Value != null && !memberValue.Equals(dataMemberValue.Value))
        return SnapshotState.DoesNotMatchSource;

      return SnapshotState.MatchSource;
    }

    /// <summary>
    /// Arrays get a fresh copy of the member's element type, so later edits to the instance cannot
    /// alter the stored copy. Other lists are refilled in place when present, keeping the existing
    /// list object.
    /// </summary>
    void MoveCollectionToInstance(PersistentDataMember dataMember, object[] items)
    {
      if (items == null)
        dataMember.SetValue(Instance, null);
      else
        if (dataMember.MemberType.IsArray)
        {
          Array array = Array.CreateInstance(dataMember.MemberType.GetElementType(), items.Length);
          // Array.Copy converts each stored item to the element type and throws if one does not
          // fit.
          Array.Copy(items, array, items.Length);
          dataMember.SetValue(Instance, array);
        }
        else
        {
          IList collection = dataMember.GetValue(Instance) as IList;

          if (collection == null)
          {
            // A missing list is created through the member's parameterless constructor and
            // assigned before it is filled.
            collection = (IList)dataMember.CollectionConstructorInfo.Invoke(null);
            dataMember.SetValue(Instance, collection);
          }
          else
            collection.Clear();

          for (int i = 0; i < items.Length; i++)
            collection.Add(items[i]);
        }
    }

    /// <summary>
    /// Pairs stored keys[i] with values[i]. An existing dictionary is cleared and reused, a missing
    /// one is created through the member's constructor, and a null copy sets the member to null.
    /// Add throws if two stored keys compare equal in the target dictionary.
    /// </summary>
    void MoveDictionaryToInstance(PersistentDataMember dataMember, object[][] keyValuePairs)
    {
      if (keyValuePairs == null)
        dataMember.SetValue(Instance, null);
      else
      {
        IDictionary dictionary = dataMember.GetValue(Instance) as IDictionary;

        if (dictionary == null)
        {
          dictionary = (IDictionary)dataMember.CollectionConstructorInfo.Invoke(null);
          dataMember.SetValue(Instance, dictionary);
        }
        else
          dictionary.Clear();

        for (int i = 0; i < keyValuePairs[0].Length; i++)
          dictionary.Add(keyValuePairs[0][i], keyValuePairs[1][i]);
      }
    }

    /// <summary>
    /// True when exactly one argument is null: (null, x) gives true, while (null, null) and (x, y)
    /// give false.
    /// </summary>
    static bool OnlyOneOfBothIsNull(object instance1, object instance2)
    {
      return ((instance1 == null && instance2 != null) || (instance2 == null && instance1 != null));
    }

    static bool ShouldCompareCollectionItems(ICollection collection1, ICollection collection2)
    {
      return collection1 != null && collection2 != null && collection1.Count == collection2.Count;
    }

    /// <summary>
    /// With a null list it returns at the first changed member; otherwise it clears the list,
    /// checks every member and adds each changed one. Example: for members A, B and C with B and C
    /// changed, the list becomes [B, C]; a null list returns after B without checking C.
    /// </summary>
    internal SnapshotState GetState(System.Collections.Generic.IList<PersistentDataMember> changedDataMembers)
    {
      if (changedDataMembers != null)
        changedDataMembers.Clear();

      for (int i = 0; i < persistentClass.AllMembers.Count; i++)
      {
        PersistentDataMember dataMember = persistentClass.AllMembers[i];
        DataMemberValue dataMemberValue = dataMemberValues[i];

        switch (dataMember.TypeKind)
        {
          case CompliantTypeKind.Collection:
            if (GetCollectionState(Instance, dataMember, dataMemberValue) == SnapshotState.DoesNotMatchSource)
            {
              if (changedDataMembers == null)
                return SnapshotState.DoesNotMatchSource;

              changedDataMembers.Add(dataMember);
            }

            break;
          case CompliantTypeKind.Dictionary:
            if (GetDictionaryState(Instance, dataMember, dataMemberValue) == SnapshotState.DoesNotMatchSource)
            {
              if (changedDataMembers == null)
                return SnapshotState.DoesNotMatchSource;

              changedDataMembers.Add(dataMember);
            }

            break;
          default:
            if (GetValueState(processor, Instance, dataMember, dataMemberValue) == SnapshotState.DoesNotMatchSource)
            {
              if (changedDataMembers == null)
                return SnapshotState.DoesNotMatchSource;

              changedDataMembers.Add(dataMember);
            }

            break;
        }
      }

      if (changedDataMembers == null || changedDataMembers.Count == 0)
        return SnapshotState.MatchSource;

      return SnapshotState.DoesNotMatchSource;
    }

    /// <summary>
    /// Takes a new baseline, replacing earlier entries; a collection or dictionary member whose
    /// value is not an IList or IDictionary is recorded as null.
    /// </summary>
    internal void ReadValuesFromInstance()
    {
      for (int i = 0; i < persistentClass.AllMembers.Count; i++)
      {
        PersistentDataMember dataMember = persistentClass.AllMembers[i];
        object memberInstance = dataMember.GetValue(Instance);

        switch (dataMember.TypeKind)
        {
          case CompliantTypeKind.Collection:
            dataMemberValues[i] = new DataMemberValue(memberInstance as IList);
            break;
          case CompliantTypeKind.Dictionary:
            dataMemberValues[i] = new DataMemberValue(memberInstance as IDictionary);
            break;
          default:
            dataMemberValues[i] = new DataMemberValue(memberInstance);
            break;
        }
      }
    }

    /// <summary>
    /// Collections are rebuilt from the stored arrays rather than handed over, so the same snapshot
    /// can be written back again.
    /// </summary>
    internal void WriteValuesToInstance()
    {
      for (int i = 0; i < persistentClass.AllMembers.Count; i++)
      {
        PersistentDataMember dataMember = persistentClass.AllMembers[i];
        DataMemberValue dataMemberValue = dataMemberValues[i];

        switch (dataMember.TypeKind)
        {
          case CompliantTypeKind.Collection:
            MoveCollectionToInstance(dataMember, dataMemberValue.Collection);
            break;
          case CompliantTypeKind.Dictionary:
            MoveDictionaryToInstance(dataMember, dataMemberValue.Dictionary);
            break;
          default:
            dataMember.SetValue(Instance, dataMemberValue.Value);
            break;
        }
      }
    }

    /// <summary>
    /// Each constructor sets one field and leaves the other two null, so which field holds the
    /// value depends on the member's kind.
    /// </summary>
    sealed class DataMemberValue
    {
      internal readonly object[] Collection;
      internal readonly object[][] Dictionary;
      internal readonly object Value;

      internal DataMemberValue(object value)
      {
        Value = value;
      }

      /// <summary>
      /// Copies the items into a new array; a null list leaves Collection null, while an empty list
      /// gives an empty array.
      /// </summary>
      internal DataMemberValue(IList collection)
      {
        if (collection != null)
        {
          Collection = new object[collection.Count];

          for (int i = 0; i < collection.Count; i++)
            Collection[i] = collection[i];
        }
      }

      internal DataMemberValue(IDictionary dictionary)
      {
        if (dictionary != null)
        {
          // Two parallel arrays, keys in [0] and values in [1], filled in the dictionary's
          // enumeration order.
          Dictionary = new object[][] { new object[dictionary.Count], new object[dictionary.Count] };
          int i = 0;

          foreach (DictionaryEntry dictionaryEntry in dictionary)
          {
            Dictionary[0][i] = dictionaryEntry.Key;
            Dictionary[1][i] = dictionaryEntry.Value;
            i++;
          }
        }
      }
    }
  }
}
