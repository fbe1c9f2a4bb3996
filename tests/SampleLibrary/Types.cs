using System;
using System.Collections.Generic;
using SampleReference;

namespace SampleLibrary
{
	/// <summary>
	/// A class with fields and properties of predefined types, a list, a dictionary, a reference
	/// to another class, a reference to a class of SampleReference, and two members the
	/// persistence rules refuse (a field of a class without default constructor and a read-only
	/// property).
	/// </summary>
	public class Customer
	{
		public string Name;
		public int Age;
		public List<string> Phones = new List<string>();
		public Dictionary<string, int> Scores = new Dictionary<string, int>();
		public Address Address;
		public Tag Tag;
		public Order LastOrder;

		public DateTime Since { get; set; }
		public bool Active { get; set; }
		public int NameLength { get { return Name == null ? 0 : Name.Length; } }
	}

	/// <summary>
	/// A derived class.
	/// </summary>
	public class PremiumCustomer : Customer
	{
		public decimal Discount { get; set; }
	}

	/// <summary>
	/// A class referenced by Customer.
	/// </summary>
	public class Address
	{
		public string City;
	}

	/// <summary>
	/// A structure.
	/// </summary>
	public struct Point
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// A class without default constructor.
	/// </summary>
	public class Order
	{
		public Order(int number)
		{
			Number = number;
		}

		public int Number;
	}
}
