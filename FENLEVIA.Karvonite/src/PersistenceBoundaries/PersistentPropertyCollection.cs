/*
 * Persistent properties kept in the base member collection, which gets the list as given; no
 * members of its own.
 */
using System.Collections.Generic;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class PersistentPropertyCollection : PersistenceModelMemberCollection<PersistentProperty>
	{
		internal PersistentPropertyCollection(IList<PersistentProperty> list)
			: base(list)
		{
		}
	}
}
