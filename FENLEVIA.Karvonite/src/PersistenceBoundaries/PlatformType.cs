/*
 * Platforms the library distinguishes: Windows, Xbox360, Zune and CompactFramework.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal enum PlatformType
  {
    Windows,
    Xbox360,
    Zune,
    CompactFramework
  }
}
