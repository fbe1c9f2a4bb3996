/*
 * Converts uint values through invariant integer text, accepting 0 to 4294967295. TryParse on "-1"
 * sets succeeded to false and returns a boxed 0, whereas Parse would throw OverflowException.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class UInt32PredefinedType : PredefinedType
	{
		internal UInt32PredefinedType(int id) : base(id, typeof(UInt32)) { }

		internal override bool CanTryParse
		{
			get { return true; }
		}

		internal override object TryParse(string value, out bool succeeded)
		{
			UInt32 result;
			succeeded = UInt32.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return UInt32.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((UInt32) instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
