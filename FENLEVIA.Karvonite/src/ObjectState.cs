namespace FENLEVIA.Karvonite
{
  /// <summary>
  /// Change-tracking state of an object within an object space.
  /// </summary>
  internal enum ObjectState
  {
    /// <summary>
    /// There are no changes to the object (nothing new or changed) or the object was refreshed or the changes were committed.
    /// </summary>
    Unchanged,
    /// <summary>
    /// The object was not in the object space and was changed, or was added to the object space. 
    /// </summary>
    New,
    /// <summary>
    /// The object is in the object space and one of its properties changes (at least once after the last reset, which could be caused by
    /// <see cref="ObjectSpace.RefreshObject{T}(T,RefreshMode)"/> or <see cref="ObjectSpace.EndChange{T}(T,EndChangeAction)"/>.
    /// </summary>
    Modified,
    /// <summary>
    /// The object is in the object space and the properties read and write access were suspended using <see cref="ObjectSpace.UnloadObject{T}(T)"/> 
    /// or <see cref="ObjectSpace.DeleteObject{T}(T)"/>. 
    /// </summary>
    Deleted
  }
}
