/*
 * Reasons a field can be rejected for persistence; None marks no rejection.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PersistentFieldRejectReason
  {
    None,
    Literal,
    Static,
    MultidimensionalArray,
    JaggedArray,
    UnsupportedType,
    UnsupportedCollectionItemType,
    UnsupportedDictionaryKeyType,
    UnsupportedDictionaryValueType
  }
}
