/*
 * Each helper gets a new ObjectSpace from Create, so calls share no space. NewFile creates the
 * library with one space, and Open opens it with another. NewLibrary chains NewFile and Open, then
 * adds the samples, saves and closes. OpenNew returns a read-write space that the caller must
 * Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FENLEVIA.Karvonite;

namespace Tests.ObjectDatabase
{
	// Opens ObjectSpaces on the test model (embedded as Tests.ObjectDatabase.Sample.kvtmodel) over a temporary library file.
	internal static class SampleSpace
	{
		internal const string ModelName = "ObjectDatabase.Sample.kvtmodel";

		internal static ObjectSpace Create()
		{
			return new ObjectSpace(ModelName, "Tests");
		}

		// A new library file in a new temporary folder.
		internal static string NewFile()
		{
			// A folder named by a new Guid gives each library its own path, so tests never collide
			// on a file.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "sample.kvtlib");
			Create().CreateObjectLibrary(file, ExistingFileAction.Overwrite);
			return file;
		}

		internal static ObjectSpace Open(string file, ObjectSpaceOpenMode mode = ObjectSpaceOpenMode.ReadWrite, bool concurrency = false)
		{
			ObjectSpace space = Create();
			// EnableConcurrency is set before Open is called.
			space.EnableConcurrency = concurrency;
			space.Open(file, mode);
			return space;
		}

		// A new library file holding the samples, saved and closed.
		internal static string NewLibrary(params Sample[] samples)
		{
			string file = NewFile();
			ObjectSpace space = Open(file);
			// Passing no samples still produces a saved, empty library.
			foreach(Sample sample in samples)
			{
				space.Add(sample);
			}
			space.Save();
			space.Close();
			return file;
		}

		// A new library file opened read-write.
		internal static ObjectSpace OpenNew()
		{
			return Open(NewFile());
		}

		/// <summary>
		/// Letter, Links, Spots and Places keep their defaults, so tests that need them set them
		/// afterwards.
		/// </summary>
		internal static Sample NewSample(string name)
		{
			Sample sample = new Sample();
			sample.Name = name;
			sample.Number = 7;
			// In double arithmetic 0.1 + 0.2 is not exactly 0.3, so this value checks that the
			// double is stored at full precision.
			sample.Ratio = 0.1 + 0.2;
			sample.Single = 1f / 3;
			sample.When = new DateTime(2020, 1, 2, 3, 4, 5);
			sample.Numbers = new int[] { 1, 2, 3 };
			// The null item checks that a null list entry survives a save.
			sample.Notes = new List<Note> { new Note { Text = "first" }, null };
			sample.Scores = new Dictionary<string, int> { { "a", 1 } };
			sample.Shade = Shade.Blue;
			sample.Note = new Note { Text = "note" };
			sample.Spot = new Spot { X = 5, Targets = new List<Note> { new Note { Text = "in spot" } } };
			sample.Title = "title";
			sample.Marks = new int[] { 4, 5 };
			return sample;
		}
	}
}
