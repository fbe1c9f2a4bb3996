/*
 * Reasons a property can be rejected for persistence; compared with fields, it adds ReadOnly and
 * ExplicitInterfaceMember and drops Literal.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PersistentPropertyRejectReason
  {
    None,
    Static,
    ReadOnly,
    ExplicitInterfaceMember,
    MultidimensionalArray,
    JaggedArray,
    UnsupportedType,
    UnsupportedCollectionItemType,
    UnsupportedDictionaryKeyType,
    UnsupportedDictionaryValueType
  }
}
