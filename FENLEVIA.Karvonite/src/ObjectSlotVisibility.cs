/*
 * Visibility of an object slot: Private or Public.
 */
namespace FENLEVIA.Karvonite
{
  internal enum ObjectSlotVisibility
  {
    Private,
    Public
  }
}
