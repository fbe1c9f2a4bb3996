/*
 * Result of Snapshot.GetState: the stored values either match the object or do not.
 */
namespace FENLEVIA.Karvonite
{
  internal enum SnapshotState
  {
    MatchSource,
    DoesNotMatchSource
  }
}
