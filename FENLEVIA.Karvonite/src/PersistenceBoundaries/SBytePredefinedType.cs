/*
 * Converts sbyte values through invariant integer text, accepting -128 to 127. TryParse on "200"
 * sets succeeded to false and returns a boxed 0, while Parse throws OverflowException for the same
 * input.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class SBytePredefinedType : PredefinedType
	{
		internal SBytePredefinedType(int id) : base(id, typeof(SByte)) { }

		internal override bool CanTryParse
		{
			get { return true; }
		}

		internal override object TryParse(string value, out bool succeeded)
		{
			SByte result;
			succeeded = SByte.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return SByte.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((SByte) instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
