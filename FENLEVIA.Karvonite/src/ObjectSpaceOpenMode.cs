namespace FENLEVIA.Karvonite
{
  /// <summary>
  /// Chooses whether an object space can be modified after opening.
  /// </summary>
  public enum ObjectSpaceOpenMode
  {
    /// <summary>
    /// The <see cref="ObjectSpace"/> can be modified.
    /// </summary>
    ReadWrite,
    /// <summary>
    /// The <see cref="ObjectSpace"/> cannot be modified and only allows read-only access.
    /// </summary>
    ReadOnly
  }
}
