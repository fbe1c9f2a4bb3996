/*
 * Short string constants that name stored object, data member, collection and dictionary entries
 * and their flags.
 */
namespace FENLEVIA.Karvonite
{
  internal static class AttributeNames
  {
    /// <summary>
    /// Some constants share a value ("N", "V", "P"), so a name can't be recovered from its value
    /// alone; the context it is read in tells them apart.
    /// </summary>
    internal const string Collection = "CL";
    internal const string CollectionIsNull = "CN";
    internal const string CollectionItem = "I";
    internal const string CollectionItemValue = "V";
    internal const string CollectionItemIsNull = "N";
    internal const string DataMemberIsNull = "N";
    internal const string DataMemberNode = "D";
    internal const string DataMemberValue = "V";
    internal const string Dictionary = "DY";
    internal const string DictionaryIsNull = "DN";
    internal const string DictionaryKeyPersistableTypeId = "T1";
    internal const string DictionaryValuePersistableTypeId = "T2";
    internal const string Id = "Id";
    internal const string ObjectNode = "O";
    internal const string PersistableTypeId = "T";
    internal const string PersistableTypeKind = "P";
    internal const string PersistentTypeId = "P";
  }
}
