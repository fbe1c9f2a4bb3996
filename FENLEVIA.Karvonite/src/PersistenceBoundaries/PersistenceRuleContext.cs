/*
 * Whether a persistence rule applies to a type or to a data member.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PersistenceRuleContext
  {
    Type,
    DataMember
  }
}
