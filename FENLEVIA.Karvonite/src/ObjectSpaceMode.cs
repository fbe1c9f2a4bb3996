namespace FENLEVIA.Karvonite {
  /// <summary>
  /// Values are explicit, so stored or persisted numbers stay fixed.
  /// </summary>
  public enum ObjectSpaceMode {
    /// <summary>Read/Write</summary>
    ReadWrite   = 0,
    /// <summary>Read only</summary>
    ReadOnly    = 1,
  } //ObjectSpaceMode
} //FENLEVIA.Karvonite
