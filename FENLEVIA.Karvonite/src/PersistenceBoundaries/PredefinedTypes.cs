/*
 * Converts values of built-in types to and from strings, and finds the converter for a given Type.
 * Each PredefinedType has a negative Id and the full name of its type, and PredefinedTypes keeps a
 * registry keyed by that name, filled on the first lookup. The numeric converters shown use
 * invariant formatting, so text written under one culture reads back under any other. Converters
 * that support TryParse report failure through the out flag rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries
{
	/// <summary>
	/// Callers must check CanTryParse before calling TryParse, because the base version throws
	/// NotSupportedException. Every subclass must implement Parse and Serialize.
	/// </summary>
	internal abstract class PredefinedType
	{
		internal readonly int Id;
		internal readonly string TypeName;

		internal abstract object Parse(string value);
		internal abstract string Serialize(object instance);

		protected PredefinedType(int id, Type type)
		{
			Id = id;
			TypeName = type.FullName;
		}

		internal virtual bool CanTryParse
		{
			get { return false; }
		}

		internal virtual object TryParse(string value, out bool succeeded)
		{
			throw new NotSupportedException();
		}
	}

	internal sealed class UInt16PredefinedType : PredefinedType
	{
		internal UInt16PredefinedType(int id) : base(id, typeof(UInt16)) { }

		internal override bool CanTryParse
		{
			get { return true; }
		}

		/// <summary>
		/// For a bad or out-of-range string such as "70000", succeeded is false and a boxed 0 is
		/// returned.
		/// </summary>
		internal override object TryParse(string value, out bool succeeded)
		{
			UInt16 result;
			succeeded = UInt16.TryParse(
				value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return UInt16.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((UInt16) instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}

	/// <summary>
	/// Strings pass through unchanged. TryParse is not overridden, so CanTryParse stays false for
	/// this type.
	/// </summary>
	internal sealed class StringPredefinedType : PredefinedType
	{
		internal StringPredefinedType(int id) : base(id, typeof(String)) { }

		internal override object Parse(string value)
		{
			return value;
		}

		internal override string Serialize(object instance)
		{
			// Null stays null, and a non-string instance also yields null through the as cast.
			return instance == null ? null : instance as String;
		}
	}

	internal static class PredefinedTypes
	{
		/// <summary>
		/// Each registered type has one negative Id, running from -1 to -17.
		/// </summary>
		internal const int BooleanId = -1;
		internal const int ByteId = -2;
		internal const int CharId = -3;
		internal const int DateTimeId = -4;
		internal const int DecimalId = -5;
		internal const int DoubleId = -6;
		internal const int GuidId = -7;
		internal const int Int16Id = -8;
		internal const int Int32Id = -9;
		internal const int Int64Id = -10;
		internal const int SingleId = -11;
		internal const int StringId = -12;
		internal const int TimeSpanId = -13;
		internal const int SByteId = -14;
		internal const int UInt16Id = -15;
		internal const int UInt32Id = -16;
		internal const int UInt64Id = -17;

		/// <summary>
		/// Keys are Type.FullName, so registering two converters for the same type makes
		/// Dictionary.Add throw ArgumentException.
		/// </summary>
		private static void RegisterPredefinedType(PredefinedType predefinedType)
		{
			PredefinedTypes.predefinedTypes.Add(predefinedType.TypeName, predefinedType);
		}

		private static void RegisterPredefinedTypes()
		{
			RegisterPredefinedType(new BooleanPredefinedType(BooleanId));
			RegisterPredefinedType(new BytePredefinedType(ByteId));
			RegisterPredefinedType(new CharPredefinedType(CharId));
			RegisterPredefinedType(new DateTimePredefinedType(DateTimeId));
			RegisterPredefinedType(new DecimalPredefinedType(DecimalId));
			RegisterPredefinedType(new DoublePredefinedType(DoubleId));
			RegisterPredefinedType(new GuidPredefinedType(GuidId));
			RegisterPredefinedType(new Int16PredefinedType(Int16Id));
			RegisterPredefinedType(new Int32PredefinedType(Int32Id));
			RegisterPredefinedType(new Int64PredefinedType(Int64Id));
			RegisterPredefinedType(new SinglePredefinedType(SingleId));
			RegisterPredefinedType(new StringPredefinedType(StringId));
			RegisterPredefinedType(new TimeSpanPredefinedType(TimeSpanId));
			RegisterPredefinedType(new SBytePredefinedType(SByteId));
			RegisterPredefinedType(new UInt16PredefinedType(UInt16Id));
			RegisterPredefinedType(new UInt32PredefinedType(UInt32Id));
			RegisterPredefinedType(new UInt64PredefinedType(UInt64Id));
		}

		internal static PredefinedType GetPredefinedType(Type type)
		{
			// The registry is filled lazily on first use, under a lock so that a second caller
			// waits for it to be filled rather than registering again.
			lock (PredefinedTypes.predefinedTypes)
			{
				if (PredefinedTypes.predefinedTypes.Count == 0)
					RegisterPredefinedTypes();
			}

			// Generic parameters and types containing them can have a null FullName, which
			// TryGetValue would reject with ArgumentNullException. Types that are not registered,
			// such as enums or Nullable wrappers, give null.
			if (type.IsGenericParameter || type.ContainsGenericParameters)
				return null;
			PredefinedType result;
			PredefinedTypes.predefinedTypes.TryGetValue(type.FullName, out result);
			return result;
		}

		internal static bool IsPredefinedType(Type type)
		{
			return GetPredefinedType(type) != null;
		}

		/// <summary>
		/// Serves both as the registry and as the lock object that guards its one-time fill.
		/// </summary>
		private static readonly Dictionary<string, PredefinedType> predefinedTypes =
			new Dictionary<string, PredefinedType>();
	}

	internal sealed class Int32PredefinedType : PredefinedType
	{
		internal Int32PredefinedType(int id) : base(id, typeof(Int32)) { }

		internal override bool CanTryParse
		{
			get { return true; }
		}

		/// <summary>
		/// Follows the same rule as the other numeric converters: "abc" or "3000000000" sets
		/// succeeded to false and returns a boxed 0.
		/// </summary>
		internal override object TryParse(string value, out bool succeeded)
		{
			Int32 result;
			succeeded = Int32.TryParse(
				value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
			return result;
		}

		internal override object Parse(string value)
		{
			return Int32.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
		}

		internal override string Serialize(object instance)
		{
			return ((Int32) instance).ToString(NumberFormatInfo.InvariantInfo);
		}
	}
}
