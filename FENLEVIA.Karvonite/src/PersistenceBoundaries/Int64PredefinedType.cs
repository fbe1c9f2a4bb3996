/*
 * Parses and serializes Int64 values with invariant integer formatting, so the stored text does
 * not depend on the current culture.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal sealed class Int64PredefinedType : PredefinedType {
        internal Int64PredefinedType(int id)
            : base(id, typeof(Int64)) {
        }

        internal override bool CanTryParse {
            get { return true; }
        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign. An out-of-range
        /// value fails, and on failure the result is 0 with succeeded false.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            long result;
            succeeded = Int64.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
            return result;
        }

        internal override object Parse(string value) {
            return Int64.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }

        internal override string Serialize(object instance) {
            return ((Int64)instance).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
