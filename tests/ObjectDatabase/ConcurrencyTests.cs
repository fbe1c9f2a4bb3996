/*
 * Opens one library file in several object spaces with concurrency enabled and checks how a save
 * in one space shows up in another. The tests cover HasRemoteChanges, Refresh with KeepChanges or
 * Overwrite, a remote deletion, and edits made around a refresh. Two more tests check that odd
 * characters survive repeated saves and that adding an object reached through a reference stores
 * it as a top-level object.
 */
using System.Linq;
using FENLEVIA.Karvonite;
using Xunit;

namespace Tests.ObjectDatabase
{
	public class ConcurrencyTests
	{
		/// <summary>
		/// Returns the single Sample in the space; Single throws if there are none or several.
		/// </summary>
		static Sample Only(ObjectSpace space)
		{
			return space.Cast<Sample>().Single();
		}

		[Fact]
		public void RefreshKeepsOrOverwritesLocalChangesAfterARemoteSave()
		{
			string file = SampleSpace.NewLibrary(SampleSpace.NewSample("one"));
			ObjectSpace a = SampleSpace.Open(file, concurrency: true);
			ObjectSpace b = SampleSpace.Open(file, concurrency: true);
			Sample inA = Only(a), inB = Only(b);
			Assert.False(b.HasRemoteChanges());

			inA.Number = 2;
			a.Save();
			Assert.True(b.HasRemoteChanges());
			inB.Name = "local";
			// KeepChanges takes the remote Number 2 but keeps the unsaved local Name.
			b.Refresh(RefreshMode.KeepChanges);
			Assert.Equal(2, inB.Number);
			Assert.Equal("local", inB.Name);
			Assert.False(b.HasRemoteChanges());

			inA.Number = 3;
			a.Save();
			// Overwrite drops the local Name and reloads "one" from the file.
			b.Refresh(RefreshMode.Overwrite);
			Assert.Equal(3, inB.Number);
			Assert.Equal("one", inB.Name);
		}

		[Fact]
		public void ReadOnlySpaceSeesARemoteDeletionAndRefreshes()
		{
			string file = SampleSpace.NewLibrary(SampleSpace.NewSample("one"), SampleSpace.NewSample("two"));
			ObjectSpace reader = SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly, true);
			ObjectSpace writer = SampleSpace.Open(file, concurrency: true);
			writer.Remove(writer.Cast<Sample>().First(s => s.Name == "two"));
			writer.Save();

			Assert.True(reader.HasRemoteChanges());
			reader.Refresh();
			Assert.Equal("one", Only(reader).Name);
		}

		[Fact]
		public void EditsBeforeAndAfterHasChangesAndARefreshAreAllSaved()
		{
			string file = SampleSpace.NewLibrary(SampleSpace.NewSample("one"));
			ObjectSpace a = SampleSpace.Open(file, concurrency: true);
			ObjectSpace b = SampleSpace.Open(file, concurrency: true);
			Only(a).Number = 2;
			a.Save();
			Sample sample = Only(b);
			sample.Name = "first edit";
			Assert.True(b.HasChanges());
			// Both the edit made before Refresh and the one made after it are saved, together with
			// the remote Number the refresh brought in.
			b.Refresh();
			sample.Title = "second edit";
			b.Save();

			Sample stored = Only(SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly, true));
			Assert.Equal("first edit", stored.Name);
			Assert.Equal("second edit", stored.Title);
			Assert.Equal(2, stored.Number);
		}

		[Fact]
		public void AConcurrencySaveAfterAnEditKeepsANullCharAndAControlCharacter()
		{
			string file = SampleSpace.NewFile();
			ObjectSpace space = SampleSpace.Open(file, concurrency: true);
			Sample sample = SampleSpace.NewSample("a\u0001b");
			space.Add(sample);
			space.Save();
			sample.Number = 8;
			space.Save();
			space.Close();

			Sample stored = Only(SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly));
			Assert.Equal('\0', stored.Letter);
			Assert.Equal("a\u0001b", stored.Name);
			Assert.Equal(8, stored.Number);
		}

		[Fact]
		public void AddingAReferencedObjectMakesItPublicOnDisk()
		{
			string file = SampleSpace.NewLibrary(SampleSpace.NewSample("one"));
			ObjectSpace space = SampleSpace.Open(file);
			Note note = Only(space).Note;
			// The Note reached through the sample is not listed among the space's objects until it
			// is added; after Add and Save, OfType finds it on reopening.
			Assert.Empty(space.OfType<Note>());
			space.Add(note);
			space.Save();
			space.Close();

			space = SampleSpace.Open(file);
			Assert.Equal("note", space.OfType<Note>().Single().Text);
		}
	}
}
