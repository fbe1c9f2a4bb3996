namespace FENLEVIA.Karvonite
{
  /// <summary>
  /// Open or closed lifecycle state of an object space.
  /// </summary>
  public enum ObjectSpaceState
  {
    /// <summary>
    /// The <see cref="ObjectSpace"/> is open. Opening an <see cref="ObjectSpace"/>
    /// is equivalent to calling <see cref="ObjectSpace.Open(ObjectSpaceOpenMode)"/>.
    /// </summary>
    Open,
    /// <summary>
    /// The <see cref="ObjectSpace"/> is closed. Closing an <see cref="ObjectSpace"/>
    /// is equivalent to calling <see cref="ObjectSpace.Dispose()"/>.
    /// </summary>
    Closed
  }
}
