/*
 * Two kinds of persistent type: Structure or Class.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PersistentTypeKind
  {
    Structure,
    Class
  }
}
