/*
 * Filter over object slots: public and private, public only, or private only.
 */
namespace FENLEVIA.Karvonite
{
  internal enum ObjectSlotFilter
  {
    PublicAndPrivate,
    PublicOnly,
    PrivateOnly
  }
}
