/*
 * Converts char values to and from text. Serialize writes the single character, Parse takes the
 * first character of the text, and TryParse accepts only strings of exactly one character.
 */
namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal sealed class CharPredefinedType : PredefinedType
  {
    internal CharPredefinedType(int id) : base(id, typeof(char))
    {
    }

    internal override bool CanTryParse { get { return true; } }

    internal override object TryParse(string value, out bool succeeded)
    {
      char parsedValue;

      succeeded = char.TryParse(value, out parsedValue);

      return parsedValue;
    }

    internal override object Parse(string value)
    {
      return value[0];
    }

    internal override string Serialize(object instance)
    {
      return ((char)instance).ToString();
    }
  }
}
