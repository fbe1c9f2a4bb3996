/*
 * Converts double values to and from invariant-culture text, so stored numbers read back the same
 * under any culture; TryParse reports failure through succeeded instead of throwing.
 */
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
  internal sealed class DoublePredefinedType : PredefinedType
  {
    internal DoublePredefinedType(int id) : base(id, typeof(double))
    {
    }

    internal override bool CanTryParse { get { return true; } }

    internal override object TryParse(string value, out bool succeeded)
    {
      double parsedValue;

      succeeded = double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out parsedValue);

      return parsedValue;
    }

    internal override object Parse(string value)
    {
      return double.Parse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
    }

    internal override string Serialize(object instance)
    {
      // The round-trip "R" format keeps enough digits that parsing the text gives back the same
      // double, e.g. 0.1 stays 0.1.
      return ((double)instance).ToString("R", NumberFormatInfo.InvariantInfo);
    }
  }
}
