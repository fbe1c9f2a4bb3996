/*
 * Main reuses a single ObjectSpace on one file and closes it after each Open. It creates the file,
 * writes three books and saves, then reopens, removes one book inside a change scope, undoes the
 * removal, and saves. A final read-only open counts the books. Print lists the books ordered by
 * Year.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENLEVIA.Karvonite;

namespace Library
{
	// Stores a few books in an object library file, reopens it, removes a book and undoes that.
	internal static class Program
	{
		private static void Main(string[] args)
		{
			// An optional first argument names the library file; otherwise the file goes in the
			// temp folder.
			string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "library.kvtlib");
			ObjectSpace space = new ObjectSpace("Library.kvtmodel", "Library");
			// Overwrite replaces a library left by an earlier run instead of failing on the
			// existing file.
			space.CreateObjectLibrary(file, ExistingFileAction.Overwrite);
			Console.WriteLine("Created " + file);

			space.Open(file, ObjectSpaceOpenMode.ReadWrite);
			// The first two books share this one Author instance.
			Author author = new Author { Name = "Ada Park" };
			space.Add(new Book { Title = "Stone Paths", Year = 1999, Author = author, Tags = new List<string> { "walking", "maps" }, Shelf = new Shelf { Room = "A", Row = 1 } });
			space.Add(new Book { Title = "Quiet Rivers", Year = 2004, Author = author, Tags = new List<string> { "water" }, Shelf = new Shelf { Room = "A", Row = 2 } });
			space.Add(new Book { Title = "Night Trains", Year = 2011, Author = new Author { Name = "Lev Ortiz" }, Tags = new List<string>(), Shelf = new Shelf { Room = "B", Row = 1 } });
			space.Save();
			space.Close();

			space.Open(file, ObjectSpaceOpenMode.ReadWrite);
			Print("Reopened", space);

			// First throws if no book has this title.
			Book book = space.Cast<Book>().First(b => b.Title == "Quiet Rivers");
			// The book's title is "Quiet Rivers", so this change scope is named "Remove Quiet
			// Rivers".
			space.BeginChange("Remove " + book.Title);
			space.Remove(book);
			space.EndChange();
			Print("Removed '" + book.Title + "'", space);

			Console.WriteLine("Undo list: " + string.Join(", ", space.GetUndoList()));
			space.Undo();
			Print("Undone", space);
			// Saving after Undo writes the restored book, which the read-only open then counts.
			space.Save();
			space.Close();

			space.Open(file, ObjectSpaceOpenMode.ReadOnly);
			Console.WriteLine("Saved and reopened: " + space.Count + " books");
			space.Close();
		}

		private static void Print(string heading, ObjectSpace space)
		{
			Console.WriteLine(heading + ": " + space.Count + " books");
			// Ordering by Year prints the books as 1999, 2004, 2011.
			foreach (Book book in space.Cast<Book>().OrderBy(b => b.Year))
			{
				// Shelf {3}{4} prints the room and row with no separator, so Room "A" and Row 1
				// give "A1". The third book's empty Tags list prints "tags []".
				Console.WriteLine("  {0} ({1}) by {2}, shelf {3}{4}, tags [{5}]", book.Title, book.Year, book.Author.Name, book.Shelf.Room, book.Shelf.Row, string.Join(", ", book.Tags));
			}
		}
	}
}
