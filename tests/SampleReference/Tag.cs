namespace SampleReference
{
	/// <summary>
	/// A class of an assembly that the tests keep in a folder of its own.
	/// </summary>
	public class Tag
	{
		public string Text;
	}
}
