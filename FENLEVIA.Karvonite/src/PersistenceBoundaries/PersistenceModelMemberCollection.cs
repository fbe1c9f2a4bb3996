/*
 * Read-only member lists with lookup by Id. The constructor indexes every item into a dictionary,
 * so duplicate Ids throw ArgumentException there. Find returns null for an unknown Id instead of
 * throwing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal abstract class PersistenceModelMemberCollection<T> : ReadOnlyCollection<T> where T : PersistenceModelMember
	{
		private readonly Dictionary<int, T> membersDictionary = new Dictionary<int, T>();

		internal PersistenceModelMemberCollection(IList<T> list) : base(list)
		{
			for (int i = 0; i < Count; i++)
				membersDictionary.Add(this[i].Id, this[i]);
		}

		internal T Find(int id)
		{
			T result;
			membersDictionary.TryGetValue(id, out result);
			return result;
		}
	}

	internal sealed class PersistentFieldCollection : PersistenceModelMemberCollection<PersistentField>
	{
		internal PersistentFieldCollection(IList<PersistentField> list) : base(list) { }
	}
}
