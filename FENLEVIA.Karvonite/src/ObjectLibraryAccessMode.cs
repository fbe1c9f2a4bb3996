/*
 * Two access modes for an object library: ReadWrite or ExclusiveRead.
 */
namespace FENLEVIA.Karvonite
{
  internal enum ObjectLibraryAccessMode
  {
    ReadWrite,
    ExclusiveRead
  }
}
