/*
 * Stores DateTime values as their tick count, written as an invariant-culture integer string; a
 * value with Ticks 600 becomes "600" and parses back to 600 ticks. Kind is not stored, so parsed
 * values come back with DateTimeKind.Unspecified.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	internal sealed class DateTimePredefinedType : PredefinedType
	{
		internal DateTimePredefinedType(int id) : base(id, typeof(DateTime)) { }

		internal override bool CanTryParse
		{
			get { return true; }
		}

		/// <summary>
		/// On failure result stays 0, so the returned value is DateTime.MinValue and succeeded is
		/// false.
		/// </summary>
		internal override object TryParse(string value, out bool succeeded)
		{
			Int64 result;
			succeeded = Int64.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return new DateTime(result);
		}

		internal override object Parse(string value)
		{
			return new DateTime(Int64.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
		}

		internal override string Serialize(object instance)
		{
			return ((DateTime) instance).Ticks.ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
