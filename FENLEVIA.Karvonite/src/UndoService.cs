/*
 * Groups edits into named blocks that can be undone and redone. BeginChange and EndChange nest,
 * and each open level collects its own list of changes. A committed level hands its changes to the
 * level enclosing it, and a discarded level is reverted at once. When the outermost level ends, a
 * block that holds any changes goes onto the undo stack and the redo stack is cleared. Undo and
 * Redo move a block between the two stacks and refuse to run while a block is open.
 */
using System;
using System.Collections.Generic;
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	internal sealed class UndoService
	{
		/// <summary>
		/// Keyed by nesting level; a list exists for each open level from 1 up to nestingLevel.
		/// </summary>
		private readonly Dictionary<int, List<Change>> changes = new Dictionary<int, List<Change>>();
		private ChangeBlock activeChangeBlock;
		private int nestingLevel;
		internal readonly PersistenceModel PersistenceModel;
		private readonly Stack<ChangeBlock> redoBlocks = new Stack<ChangeBlock>();
		private readonly Stack<ChangeBlock> undoBlocks = new Stack<ChangeBlock>();

		internal UndoService(PersistenceModel persistenceModel)
		{
			PersistenceModel = persistenceModel;
		}

		internal void AddChange(Change change)
		{
			// Needs an open level. Outside BeginChange there is no list at level 0, so the lookup
			// throws KeyNotFoundException.
			changes[nestingLevel].Add(change);
		}

		/// <summary>
		/// Nested calls return the block created by the outermost call. Each listed item gets a
		/// snapshot change before the caller edits it, and null items are skipped.
		/// </summary>
		internal ChangeBlock BeginChange(string description, params object[] items)
		{
			if (nestingLevel == 0)
				activeChangeBlock = new ChangeBlock(this, description);

			nestingLevel++;
			changes[nestingLevel] = new List<Change>();

			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					if (items[i] != null)
					{
						PersistenceModel.CheckObject(items[i]);
						PersistentClass persistentClass = PersistenceModel.Classes.Find(items[i].GetType());
						// Item snapshots belong to this level, so a discard reverts them with it.
						changes[nestingLevel].Add(new ObjectChange(persistentClass, items[i]));
					}
				}
			}

			return activeChangeBlock;
		}

		internal bool CanRedo
		{
			get { return redoBlocks.Count > 0; }
		}

		internal bool CanUndo
		{
			get { return undoBlocks.Count > 0; }
		}

		internal bool ChangeInProgress
		{
			get { return activeChangeBlock != null; }
		}

		internal void Clear()
		{
			undoBlocks.Clear();
			redoBlocks.Clear();
		}

		internal void EndChange(EndChangeAction endChangeAction)
		{
			ValidationHelper.CheckEndChangeAction(endChangeAction, "endChangeAction");

			if (activeChangeBlock == null)
				throw new InvalidOperationException("A change block has not been started.");
			List<Change> levelChanges = changes[nestingLevel];
			changes.Remove(nestingLevel);
			if (endChangeAction == EndChangeAction.Commit)
			{
				// A committed inner level hands its changes to the enclosing level.
				for (int i = 0; i < levelChanges.Count; i++)
				{
					if (nestingLevel > 1)
						changes[nestingLevel - 1].Add(levelChanges[i]);
					else
						activeChangeBlock.AddChange(levelChanges[i]);
				}
			}
			else
			{
				// A discarded level is reverted, newest change first, without recording the revert.
				ChangeBlock block = activeChangeBlock;
				// ChangeInProgress reads false while the revert runs.
				activeChangeBlock = null;
				for (int i = levelChanges.Count - 1; i >= 0; i--)
					levelChanges[i].Undo();
				activeChangeBlock = block;
			}

			nestingLevel--;
			if (nestingLevel == 0)
			{
				// An outer block with no changes is dropped, such as one whose every level was
				// discarded.
				if (activeChangeBlock.ChangeCount > 0)
				{
					undoBlocks.Push(activeChangeBlock);
					redoBlocks.Clear();
				}
				activeChangeBlock = null;
			}
		}

		internal string[] GetRedoList()
		{
			// A Stack enumerates from the top, so index 0 names the block that Redo would apply
			// next.
			string[] items = new string[redoBlocks.Count];
			int index = 0;
			foreach (ChangeBlock block in redoBlocks)
			{
				items[index] = block.Description;
				index++;
			}
			return items;
		}

		internal string[] GetUndoList()
		{
			string[] items = new string[undoBlocks.Count];
			int index = 0;
			foreach (ChangeBlock block in undoBlocks)
			{
				items[index] = block.Description;
				index++;
			}
			return items;
		}

		internal int NestingLevel
		{
			get { return nestingLevel; }
		}

		internal void Redo()
		{
			if (activeChangeBlock != null)
				throw new InvalidOperationException("A change block has been started.");

			if (redoBlocks.Count > 0)
			{
				ChangeBlock blockToApply = redoBlocks.Pop();
				// The popped block is cloned onto the undo stack before it is undone, so each
				// stack holds its own copy of the block.
				undoBlocks.Push(blockToApply.Clone());
				blockToApply.Undo();
			}
		}

		internal void Undo()
		{
			if (activeChangeBlock != null)
				throw new InvalidOperationException("A change block has been started.");

			if (undoBlocks.Count > 0)
			{
				ChangeBlock blockToApply = undoBlocks.Pop();
				redoBlocks.Push(blockToApply.Clone());
				blockToApply.Undo();
			}
		}
	}
}
