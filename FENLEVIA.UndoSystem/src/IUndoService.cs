namespace FENLEVIA.UndoSystem
{
	/// <summary>
	/// Represents an undo service provider that can undo document changes.
	/// </summary>
	public interface IUndoService
	{
		/// <summary>
		/// Creates an UndoBlock that stores the intermediate state required to
		/// actually undo a change to the document.
		/// </summary>
		/// <param name="undoEngine">
		/// <para>The undo engine that owns this UndoBlock.</para>
		/// </param>
		/// <param name="actionName">
		/// The name of the action that the engine is beginning.
		/// </param>
		UndoBlock CreateUndoBlock(UndoEngine undoEngine, string actionName);
	}

}
