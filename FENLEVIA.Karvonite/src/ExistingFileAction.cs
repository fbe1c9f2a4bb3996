/*
 * Choice between leaving an existing file alone or overwriting it.
 */
namespace FENLEVIA.Karvonite
{
  public enum ExistingFileAction
  {
    DoNotOverwrite,
    Overwrite
  }
}
