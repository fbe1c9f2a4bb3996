using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FENLEVIA.Karvonite;
using Xunit;

namespace Tests.ObjectDatabase
{
	public class StoreTests
	{
		[Fact]
		public void ModelLoadsFromTheEmbeddedResource()
		{
			Assert.NotEqual(Guid.Empty, SampleSpace.Create().PersistenceModel.Guid);
		}

		[Fact]
		public void CreateObjectLibraryRefusesOrOverwritesAnExistingFile()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName;
			space.Add(SampleSpace.NewSample("one"));
			space.Save();
			space.Close();

			Assert.Throws<IOException>(() => space.CreateObjectLibrary(file, ExistingFileAction.DoNotOverwrite));
			space.CreateObjectLibrary(file, ExistingFileAction.Overwrite);
			space.Open(file, ObjectSpaceOpenMode.ReadOnly);
			Assert.Equal(0, space.Count);
		}

		// Reading the index back keeps roots public and referenced objects private, so a read-write
		// reopen and save keeps them all.
		[Fact]
		public void AddedGraphComesBackAfterReopen()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName;
			Sample added = SampleSpace.NewSample("one");
			space.Add(added);
			Assert.True(space.Contains(added));
			space.Save();
			space.Close();
			space = SampleSpace.Open(file); // read-write open and save again
			space.Save();
			space.Close();

			space = SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly);
			Assert.Equal(1, space.Count);
			Sample[] copy = new Sample[1];
			space.CopyTo(copy, 0);
			Sample sample = copy[0];
			Assert.True(space.Contains(sample));
			Assert.False(space.Contains(sample.Note));
			Assert.Equal("one", sample.Name);
			Assert.Equal(0.1 + 0.2, sample.Ratio);
			Assert.Equal(1f / 3, sample.Single);
			Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), sample.When);
			Assert.Equal(new[] { 1, 2, 3 }, sample.Numbers);
			Assert.Equal("first", sample.Notes[0].Text);
			Assert.Null(sample.Notes[1]);
			Assert.Equal(1, sample.Scores["a"]);
			Assert.Equal(Shade.Blue, sample.Shade);
			Assert.Equal("note", sample.Note.Text);
			Assert.Equal(5, sample.Spot.X);
			Assert.Equal("in spot", sample.Spot.Targets[0].Text);
			Assert.Equal("title", sample.Title);
			Assert.Equal(new[] { 4, 5 }, sample.Marks);
			Assert.Throws<NotSupportedException>(() => space.Add(new Sample()));
		}

		// Draft is a class outside the model: a member holding one reads back null, and a dictionary
		// entry holding one is left out while the other entries, a null value too, keep their pairs.
		[Fact]
		public void ObjectsOfAClassOutsideTheModelAreNotStored()
		{
			Sample added = SampleSpace.NewSample("one");
			added.Note = new Draft { Text = "draft" };
			added.Links = new Dictionary<string, Note> { { "draft", new Draft() }, { "note", new Note { Text = "note" } }, { "none", null } };
			string file = SampleSpace.NewLibrary(added);

			Sample sample = SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly).Cast<Sample>().Single();
			Assert.Null(sample.Note);
			Assert.Equal(new[] { "none", "note" }, sample.Links.Keys.OrderBy(k => k));
			Assert.Equal("note", sample.Links["note"].Text);
			Assert.Null(sample.Links["none"]);
		}

		// The objects that structure items and dictionary values refer to are stored with the graph.
		[Fact]
		public void ObjectsReferencedFromStructuresInAListOrADictionaryAreStored()
		{
			Sample added = SampleSpace.NewSample("one");
			added.Spots = new List<Spot> { new Spot { X = 1, Targets = new List<Note> { new Note { Text = "listed" } } } };
			added.Places = new Dictionary<string, Spot> { { "place", new Spot { X = 2, Targets = new List<Note> { new Note { Text = "placed" } } } } };
			string file = SampleSpace.NewLibrary(added);

			Sample sample = SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly).Cast<Sample>().Single();
			Assert.Equal("listed", sample.Spots[0].Targets[0].Text);
			Assert.Equal("placed", sample.Places["place"].Targets[0].Text);
		}

		// The file holds Spot under another persistent type id, as after the structure was replaced
		// in the model: it is skipped, and the members stored after it are still read.
		[Fact]
		public void AStructureStoredAsAnotherTypeIsSkipped()
		{
			string file = SampleSpace.NewLibrary(SampleSpace.NewSample("one"));
			Encoding latin1 = Encoding.GetEncoding("iso-8859-1");
			string data = latin1.GetString(File.ReadAllBytes(file));
			File.WriteAllBytes(file, latin1.GetBytes(data.Replace("<O Id=\"0\" P=\"5\">", "<O Id=\"0\" P=\"9\">")));

			Sample sample = SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly).Cast<Sample>().Single();
			Assert.Equal(0, sample.Spot.X);
			Assert.Null(sample.Spot.Targets);
			Assert.Equal("title", sample.Title);
			Assert.Equal(new[] { 4, 5 }, sample.Marks);
		}

		[Fact]
		public void RemoveAndClearLeaveAnEmptyLibraryThatOpens()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName;
			Sample one = new Sample { Name = "one" };
			space.Add(one);
			space.Add(new Sample { Name = "two" });
			space.Add(new Sample { Name = "three" });
			Assert.True(space.Remove(one));
			Assert.False(space.Remove(one));
			space.Save();
			space.Close();

			space = SampleSpace.Open(file);
			Assert.Equal(new[] { "three", "two" }, space.Cast<Sample>().Select(s => s.Name).OrderBy(n => n));
			space.Clear();
			space.Save();
			space.Close();
			Assert.Equal(0, SampleSpace.Open(file).Count);
		}

		// A save cancelled from its progress callback, after the first object was written, is
		// cancelled again; the library then holds what the last completed save stored.
		[Fact]
		public void SavesCancelledMidwayLeaveTheLastSavedObjects()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName;
			Sample one = new Sample { Name = "one" }, two = new Sample { Name = "two" };
			space.Add(one);
			space.Add(two);
			space.Save();

			one.Name = new string('1', 500);
			two.Name = new string('2', 500);
			Action<int> cancel = value => { if(value > 0) throw new OperationCanceledException(); };
			Assert.Throws<OperationCanceledException>(() => space.Save(cancel));
			Assert.Throws<OperationCanceledException>(() => space.Save(cancel));
			space.Close();

			space = SampleSpace.Open(file);
			Assert.Equal(new[] { "one", "two" }, space.Cast<Sample>().Select(s => s.Name).OrderBy(n => n));
		}

		// A read-only open cannot roll back the transaction record a save leaves when it stops
		// (here copied while the save runs); it fails and releases the file, so a read-write open
		// then rolls the save back.
		[Fact]
		public void AnOpenThatCannotRollBackReleasesTheLibrary()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName, record = Path.ChangeExtension(file, "kvtrn");
			Sample sample = new Sample { Name = "one" };
			space.Add(sample);
			space.Save();
			sample.Number = 2;
			space.Save(value => File.Copy(record, record + ".left", true));
			space.Close();
			File.Move(record + ".left", record);

			Assert.Throws<NotSupportedException>(() => SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly));
			Assert.Equal(0, SampleSpace.Open(file).Cast<Sample>().Single().Number);
		}

		[Fact]
		public void DumpWritesTheItemsToANewLibrary()
		{
			string file = SampleSpace.NewFile();
			SampleSpace.Create().Dump(file, new object[] { SampleSpace.NewSample("one"), SampleSpace.NewSample("two") });

			Assert.Equal(2, SampleSpace.Open(file, ObjectSpaceOpenMode.ReadOnly).Count);
		}

		[Fact]
		public void CompactObjectLibraryKeepsTheObjects()
		{
			ObjectSpace space = SampleSpace.OpenNew();
			string file = space.FileName;
			space.Add(SampleSpace.NewSample("one"));
			space.Save();
			space.Close();

			space.CompactObjectLibrary(file);
			space.Open(file, ObjectSpaceOpenMode.ReadOnly);
			Assert.Equal("one", space.Cast<Sample>().Single().Name);
			Assert.False(File.Exists(Path.ChangeExtension(file, "compact")));
		}
	}
}
