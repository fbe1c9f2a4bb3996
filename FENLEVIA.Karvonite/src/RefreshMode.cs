/*
 * Choice between KeepChanges and Overwrite when an object is refreshed.
 */
namespace FENLEVIA.Karvonite
{
  public enum RefreshMode
  {
    KeepChanges,
    Overwrite
  }
}
