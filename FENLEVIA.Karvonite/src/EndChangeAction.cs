/*
 * Choice between Commit and Discard when a change to an object ends.
 */
namespace FENLEVIA.Karvonite
{
  public enum EndChangeAction
  {
    Commit,
    Discard
  }
}
