/*
 * Records undoable edits. Undo runs the subclass's UndoCore. ObjectChange captures an object's
 * field values when it is built and writes them back to the same instance when undone.
 */
using FENLEVIA.Karvonite.PersistenceBoundaries;

namespace FENLEVIA.Karvonite
{
	internal abstract class Change
	{
		protected Change() { }

		protected abstract void UndoCore();

		// The change whose undo reverses the undo of this one, taken before this one is undone.
		internal abstract Change Inverse();

		/// <summary>
		/// Public entry point for undoing a change; each subclass supplies the actual restore in
		/// UndoCore.
		/// </summary>
		internal void Undo()
		{
			UndoCore();
		}
	}

	internal sealed class ObjectChange : Change
	{
		private readonly Snapshot snapshot;
		internal readonly PersistentClass PersistentClass;

		internal ObjectChange(PersistentClass persistentClass, object item)
		{
			PersistentClass = persistentClass;
			snapshot = new Snapshot(null, persistentClass, item);
		}

		internal object Instance
		{
			get { return snapshot.Instance; }
		}

		protected override void UndoCore()
		{
			snapshot.WriteValuesToInstance();
		}

		/// <summary>
		/// Builds a fresh ObjectChange over the same instance, so its captured values are the ones
		/// current at the moment Inverse is called.
		/// </summary>
		internal override Change Inverse()
		{
			return new ObjectChange(PersistentClass, Instance);
		}
	}
}
