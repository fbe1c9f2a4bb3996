/*
 * Tests change recording in ObjectSpace. BeginChange and EndChange bracket edits so that Undo and
 * Redo restore object state and membership, and a discarded outer change reverts everything inside
 * it.
 */
using FENLEVIA.Karvonite;
using Xunit;

namespace Tests.ObjectDatabase
{
	public class ChangeTests
	{
		[Fact]
		public void CommittedEditUndoesAndRedoes()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			Sample sample = SampleSpace.NewSample("one");
			space.Add(sample);

			// The object passed to BeginChange is the one whose field values Undo restores below.
			Assert.Equal(1, space.BeginChange("edit", sample));
			sample.Name = "edited";
			sample.Numbers = new[] { 9 };
			space.EndChange();
			Assert.Equal(new[] { "edit" }, space.GetUndoList());

			space.Undo();
			Assert.Equal("one", sample.Name);
			// Undo restores the array held before the change, so { 9 } reverts to { 1, 2, 3 }.
			Assert.Equal(new[] { 1, 2, 3 }, sample.Numbers);
			Assert.Equal(new[] { "edit" }, space.GetRedoList());
			Assert.False(space.CanUndo);

			space.Redo();
			Assert.Equal("edited", sample.Name);
			Assert.True(space.CanUndo);
		}

		[Fact]
		public void RemovalAndAdditionUndoAndRedo()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			Sample one = SampleSpace.NewSample("one");
			Sample two = SampleSpace.NewSample("two");
			space.Add(one);

			// No object is passed here, yet the removal and the addition inside the change are
			// undone and redone together.
			space.BeginChange("swap");
			space.Remove(one);
			space.Add(two);
			space.EndChange();

			space.Undo();
			Assert.True(space.Contains(one));
			Assert.False(space.Contains(two));
			space.Redo();
			Assert.False(space.Contains(one));
			Assert.True(space.Contains(two));
		}

		[Fact]
		public void DiscardedChangeIsRevertedAndNotRecorded()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			Sample sample = SampleSpace.NewSample("one");
			Sample other = SampleSpace.NewSample("other");
			space.Add(sample);

			space.BeginChange("outer");
			space.BeginChange("inner", sample);
			sample.Name = "edited";
			space.Add(other);
			space.EndChange(EndChangeAction.Commit);
			// The inner change was committed, but discarding the outer one reverts it too and
			// leaves nothing on the undo list.
			space.EndChange(EndChangeAction.Discard);

			Assert.Equal("one", sample.Name);
			Assert.False(space.Contains(other));
			Assert.False(space.CanUndo);
		}
	}
}
