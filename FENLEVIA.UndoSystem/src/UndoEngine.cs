using System;
using System.Collections.Generic;

namespace FENLEVIA.UndoSystem
{
	/// <summary>
	/// Represents an Undo or Redo event.
	/// </summary>
	public sealed class UndoneEventArgs : EventArgs
	{
		readonly string actionName;

		public UndoneEventArgs(string actionName)
		{
			this.actionName = actionName;
		}

		public string ActionName
		{
			get { return actionName; }
		}
	}

	/// <summary>
	/// Manages an undo/redo stack.
	/// </summary>
	public class UndoEngine
	{
		bool enabled = true;
		int batchActionCounter;
		readonly IUndoService service;
		readonly Stack<UndoBlock> redoBlocks = new Stack<UndoBlock>();
		bool undoInProgress;
		readonly Stack<UndoBlock> undoBlocks = new Stack<UndoBlock>();
		UndoBlock undoScopeBlock;
		int undoScopeCounter;

		/// <summary>
		/// Creates a new UndoEngine.
		/// </summary>
		/// <param name="service">
		/// The IUndoService provider.
		/// </param>
		public UndoEngine(IUndoService service)
		{
			if (service == null)
			{
				throw new ArgumentNullException("service");
			}
			this.service = service;
		}

		/// <summary>
		/// When the undo engine is notified that a batch action is starting,
		/// undo events are not raised until
		/// <see cref="EndBatchAction"/> is called.
		/// </summary>
		private void BeginBatchAction()
		{
			++ batchActionCounter;
		}

		/// <summary>
		/// Raises an InvalidOperationException if undoInProgress is true.
		/// </summary>
		private void CheckUndoInProgress()
		{
			if (UndoInProgress)
			{
				throw new InvalidOperationException("Undo in progress.");
			}
		}

		/// <summary>
		/// Creates an undo block that will be used to execute the next
		/// undo; this is called by Undo() and BeginUndoScope.
		/// </summary>
		private void CreateUndoBlock()
		{
			CreateUndoBlock(string.Empty);
		}

		/// <summary>
		/// Creates an undo block that will be used to execute the next
		/// undo; this is called by Undo() and BeginUndoScope.
		/// </summary>
		/// <param name="actionName">
		/// The name of the action that started the undo.
		/// </param>
		private void CreateUndoBlock(string actionName)
		{
			if (actionName == null)
			{
				actionName = string.Empty;
			}

			// Pushes only when no undo or redo is running and no scope is open; otherwise the
			// change belongs to the running step or the open scope block. Any new step empties the
			// redo stack.
			if (!undoInProgress && undoScopeCounter == 0)
			{
				undoBlocks.Push(
					service.CreateUndoBlock(this, actionName));
				redoBlocks.Clear();
			}
		}

		/// <summary>
		/// Restores the undo engine to its previous state after
		/// <see cref="BeginBatchAction"/> is called.
		/// </summary>
		private void EndBatchAction()
		{
			// Kept from going below zero, so an extra call has no effect.
			if (batchActionCounter > 0)
			{
				--batchActionCounter;
			}
		}

		/// <summary>
		/// Starts a scope where every change to the document is consolidated
		/// into a single undo/redo action. Can be nested.
		/// </summary>
		public void BeginUndoScope()
		{
			BeginUndoScope(string.Empty);
		}

		/// <summary>
		/// Starts a scope where every change to the document is consolidated
		/// into a single undo/redo action. Can be nested.
		/// </summary>
		/// <param name="actionName">
		/// The name of the undo scope.
		/// </param>
		public void BeginUndoScope(string actionName)
		{
			// Only the outermost scope creates a block. With nested scopes, only the first name
			// counts and the redo stack is cleared once.
			if (undoScopeCounter == 0)
			{
				undoScopeBlock = service.CreateUndoBlock(this, actionName);
				redoBlocks.Clear();
			}
			++ undoScopeCounter;
		}

		/// <summary>
		/// Gets a value indicating whether the engine can redo changes.
		/// </summary>
		public bool CanRedo
		{
			get { return redoBlocks.Count > 0; }
		}

		/// <summary>
		/// Gets a value indicating whether the engine can undo changes.
		/// </summary>
		public bool CanUndo
		{
			get { return undoBlocks.Count > 0; }
		}

		/// <summary>
		/// Clears the history. May not be called in the middle of an undo
		/// transaction.
		/// </summary>
		public void Clear()
		{
			CheckUndoInProgress();
			undoBlocks.Clear();
			redoBlocks.Clear();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the engine
		/// is enabled. When the engine is disabled, ignore requests to undo
		/// or redo changes.
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// Ends an undo scope previously started with a call to
		/// <see cref="BeginUndoScope"/>.
		/// </summary>
		public void EndUndoScope()
		{
			EndUndoScope(false);
		}

		/// <summary>
		/// Ends an undo scope previously started with a call to
		/// <see cref="BeginUndoScope"/>.
		/// </summary>
		/// <param name="cancel">
		/// When true, the intermediate changes to the document are
		/// discarded and no undo action is added to the undo queue.
		/// </param>
		public void EndUndoScope(bool cancel)
		{
			// An extra end with no open scope is ignored. The cancel flag only matters on the
			// outermost end; inner ends just count down.
			if (undoScopeCounter > 0)
			{
				-- undoScopeCounter;
				if (undoScopeCounter == 0)
				{
					if (!cancel)
					{
						undoBlocks.Push(undoScopeBlock);
					}
					undoScopeBlock = null;
				}
			}
		}

		/// <summary>
		/// Gets the names of all redo blocks.
		/// </summary>
		/// <returns>The names of all redo blocks.</returns>
		public string[] GetRedoActionNames()
		{
			var names = new string[redoBlocks.Count];
			int index = 0;
			// A stack enumerates from the top, so index 0 is the next action to redo.
			foreach (UndoBlock ub in redoBlocks)
			{
				names[index] = ub.ActionName;
				++ index;
			}

			return names;
		}

		/// <summary>
		/// Gets the names of all undo blocks.
		/// </summary>
		/// <returns>The names of all undo blocks.</returns>
		public string[] GetUndoActionNames()
		{
			var names = new string[undoBlocks.Count];
			int index = 0;
			// A stack enumerates from the top, so index 0 is the next action to undo.
			foreach (UndoBlock ub in undoBlocks)
			{
				names[index] = ub.ActionName;
				++ index;
			}

			return names;
		}

		/// <summary>
		/// Redoes a sequence of actions.
		/// </summary>
		/// <param name="count">
		/// <para>The number of actions to redo; must be 1
		/// or greater.</para>
		/// </param>
		public void Redo(int count)
		{
			if (count > redoBlocks.Count)
			{
				throw new ArgumentOutOfRangeException(
					"count", "Not enough redo blocks.");
			}

			// While the batch counter is above zero, each inner Redo moves a block between stacks
			// without executing it or raising Undone. For a count of 3, two steps are moved
			// silently and the third runs and raises the event.
			BeginBatchAction();

			try
			{
				// A count of zero or less skips the loop, so one redo still runs.
				for (int i = 0; i < count - 1; i ++)
				{
					Redo();
				}
			}
			finally
			{
				EndBatchAction();
			}

			// This will raise the undo event.
			Redo();
		}

		/// <summary>
		/// Redoes the last undo action.
		/// </summary>
		public void Redo()
		{
			// A disabled engine or a re-entrant call from inside Execute or an Undone handler does
			// nothing.
			if (!Enabled || UndoInProgress)
			{
				return;
			}

			if (redoBlocks.Count > 0)
			{
				UndoBlock nextBlock = redoBlocks.Pop();

				// The matching undo block is pushed before Execute, so it exists while Execute
				// changes the document.
				undoBlocks.Push(service.CreateUndoBlock(
					this, nextBlock.ActionName));

				try
				{
					// Set before Execute so that changes made by the block do not start a new undo
					// step or clear the redo stack.
					undoInProgress = true;
					if (batchActionCounter == 0)
					{
						nextBlock.Execute();
					}
					// If Execute throws, the block is not disposed and no event is raised, but the
					// block already pushed onto the undo stack stays there and the flag is reset.
					nextBlock.Dispose();
					// Undone is raised for redo as well as undo.
					if (Undone != null && batchActionCounter == 0)
					{
						Undone(this, new UndoneEventArgs(
							nextBlock.ActionName));
					}
				}
				finally
				{
					undoInProgress = false;
				}
			}
		}

		/// <summary>
		/// Gets the action name of the block that will be run when redo
		/// is called.
		/// </summary>
		public string RedoActionName
		{
			get
			{
				if (redoBlocks.Count == 0)
				{
					return string.Empty;
				}
				return redoBlocks.Peek().ActionName;
			}
		}

		/// <summary>
		/// Gets the UndoBlock that will be run during the next redo operation.
		/// </summary>
		public UndoBlock RedoBlock
		{
			get
			{
				if (redoBlocks.Count == 0)
				{
					return null;
				}
				return redoBlocks.Peek();
			}
		}

		/// <summary>
		/// Gets the IUndoService supplied in the constructor.
		/// </summary>
		public IUndoService Service
		{
			get { return service; }
		}

		/// <summary>
		/// Undoes a sequence of actions.
		/// </summary>
		/// <param name="count">
		/// The number of undo actions to undo; must be 1 or more.
		/// </param>
		public void Undo(int count)
		{
			if (count > undoBlocks.Count)
			{
				throw new ArgumentOutOfRangeException(
					"count", "Not enough undo blocks.");
			}

			// As in Redo(int), count minus one blocks move to the redo stack without executing,
			// and only the last one runs and raises Undone.
			BeginBatchAction();
			try
			{
				for (int i = 0; i < count - 1; ++ i)
				{
					Undo();
				}
			}
			finally
			{
				EndBatchAction();
			}
			// This will raise the undo event.
			Undo();
		}

		/// <summary>
		/// Undoes the last action and places it in the redo queue.
		/// </summary>
		public void Undo()
		{
			Undo(false);
		}

		/// <summary>
		/// Undoes a change to the document, optionally without adding it
		/// to the redo queue.
		/// </summary>
		/// <param name="ignoreRedo">
		/// If false, adds the previously undone action to the redo queue; if
		/// true, simply discards it.
		/// </param>
		public void Undo(bool ignoreRedo)
		{
			if (!Enabled || UndoInProgress)
			{
				return;
			}

			if (undoBlocks.Count > 0)
			{
				UndoBlock nextBlock = undoBlocks.Pop();
				if (!ignoreRedo)
				{
					// Created before Execute so the redo block exists while the undo changes the
					// document.
					redoBlocks.Push(service.CreateUndoBlock(
						this, nextBlock.ActionName));
				}

				try
				{
					// Keeps changes made during Execute from being recorded as a new undo step.
					undoInProgress = true;
					if (batchActionCounter == 0)
					{
						nextBlock.Execute();
					}
					// If Execute throws, the block is not disposed and no event is raised, but any
					// redo block already pushed stays on the redo stack.
					nextBlock.Dispose();
					if (Undone != null && batchActionCounter == 0)
					{
						Undone(this, new UndoneEventArgs(
							nextBlock.ActionName));
					}
				}
				finally
				{
					undoInProgress = false;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating the action name of the block that will be
		/// run when undo is called.
		/// </summary>
		public string UndoActionName
		{
			get
			{
				if (undoBlocks.Count == 0)
				{
					return string.Empty;
				}
				return undoBlocks.Peek().ActionName;
			}
		}

		/// <summary>
		/// Gets the UndoBlock that will be run during the next undo operation.
		/// </summary>
		public UndoBlock UndoBlock
		{
			get
			{
				if (undoBlocks.Count == 0)
				{
					return null;
				}
				return undoBlocks.Peek();
			}
		}

		/// <summary>
		/// Raised when an action has been undone.
		/// </summary>
		public event EventHandler<UndoneEventArgs> Undone;

		/// <summary>
		/// Gets a value indicating whether the engine is currently undoing
		/// a change.
		/// </summary>
		public bool UndoInProgress
		{
			get { return undoInProgress; }
		}
	}
}
