using System;
using System.Collections.Generic;

namespace Tests.ObjectDatabase
{
	// Persistent classes of the test model (ObjectDatabase/Sample.kvtmodel, made with the modeling library).
	public enum Shade
	{
		Red,
		Green,
		Blue
	}

	public struct Spot
	{
		public int X;
		public List<Note> Targets;
	}

	public class Note
	{
		public string Text;
	}

	// A class outside the test model.
	public class Draft : Note
	{
	}

	public class Sample
	{
		public string Name;
		public int Number;
		public double Ratio;
		public float Single;
		public DateTime When;
		public int[] Numbers;
		public List<Note> Notes;
		public Dictionary<string, int> Scores;
		public Shade Shade;
		public Note Note;
		public Spot Spot;
		public char Letter;
		public Dictionary<string, Note> Links;
		public List<Spot> Spots;
		public Dictionary<string, Spot> Places;

		public string Title { get; set; }
		public int[] Marks { get; set; }
	}
}
