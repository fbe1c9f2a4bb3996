using System;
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
	}
}
