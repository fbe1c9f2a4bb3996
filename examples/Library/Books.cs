using System.Collections.Generic;

namespace Library
{
	// The persistent types of the example; Library.kvtmodel describes them.
	public class Author
	{
		public string Name;
	}

	public struct Shelf
	{
		public string Room;
		public int Row;
	}

	public class Book
	{
		public string Title;
		public int Year;
		public Author Author;
		public List<string> Tags;
		public Shelf Shelf;
	}
}
