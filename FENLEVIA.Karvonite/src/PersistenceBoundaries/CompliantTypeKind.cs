/*
 * Type kinds that ObjectGraph and Snapshot branch on when walking members.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum CompliantTypeKind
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
