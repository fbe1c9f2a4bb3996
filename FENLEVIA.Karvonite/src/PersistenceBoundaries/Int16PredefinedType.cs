/*
 * Maps a predefined type id to Int16, parsing and serializing with invariant culture integer rules
 * so the same text reads back the same on any machine.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class Int16PredefinedType : PredefinedType
	{
		internal Int16PredefinedType(int id)
			: base(id, typeof(Int16))
		{
		}

		internal override bool CanTryParse
		{
			get
			{
				return true;
			}
		}

		internal override object TryParse(string value, out bool succeeded)
		{
			short result;
			// On failure succeeded is false and a boxed 0 is returned; "40000" fails, being above
			// Int16's maximum of 32767.
			succeeded = Int16.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return Int16.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((Int16)instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
