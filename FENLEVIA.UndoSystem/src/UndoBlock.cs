using System;

namespace FENLEVIA.UndoSystem
{
	/// <summary>
	/// Provides an undo engine with the objects and UI required to undo
	/// an individual action.
	/// </summary>
	public abstract class UndoBlock : IDisposable
	{
		readonly string actionName;
		readonly UndoEngine undoEngine;

		/// <summary>
		/// Performs the undo block action.
		/// </summary>
		public abstract void Execute();

		/// <summary>
		/// Creates a new UndoBlock.
		/// </summary>
		/// <param name="undoEngine">
		/// The engine that owns this block.
		/// </param>
		/// <param name="actionName">
		/// The name of the action that the block represents. This property
		/// may be an empty string if the action name is unknown.
		/// </param>
		protected UndoBlock(UndoEngine undoEngine, string actionName)
		{
			if (undoEngine == null)
			{
				throw new ArgumentNullException("undoEngine");
			}
			// A null name becomes empty, so ActionName never returns null.
			if (actionName == null)
			{
				actionName = string.Empty;
			}

			this.undoEngine = undoEngine;
			this.actionName = actionName;
		}

		/// <summary>
		/// Gets the name of the action that the block represents. This
		/// property may be an empty string if the action name is unknown.
		/// </summary>
		public string ActionName
		{
			get { return actionName; }
		}

		/// <summary>
		/// Discards the object and any memory associated with it.
		/// </summary>
		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the undo block is empty. Because
		/// undo blocks are used in both the undo and redo queue, a tool that
		/// implements an undo system is required to manage the contents of
		/// this block by notifying the undo engine that a document change
		/// has occurred. Normally, this block will be empty until
		/// that happens.
		/// </summary>
		public abstract bool IsEmpty
		{
			get;
		}

		/// <summary>
		/// Gets the UndoEngine that owns this block.
		/// </summary>
		public UndoEngine UndoEngine
		{
			get { return undoEngine; }
		}
	}
}
