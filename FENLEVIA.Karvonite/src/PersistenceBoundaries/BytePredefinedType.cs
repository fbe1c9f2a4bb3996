/*
 * Parses and serializes Byte values with invariant integer formatting, so the stored text does not
 * depend on the current culture.
 */
using System;
using System.Globalization;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal sealed class BytePredefinedType : PredefinedType {
        internal BytePredefinedType(int id)
            : base(id, typeof(Byte)) {
        }

        internal override bool CanTryParse {
            get { return true; }
        }

        /// <summary>
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign. "256" fails, and
        /// on failure the result is 0 with succeeded false.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            byte result;
            succeeded = Byte.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result);
            return result;
        }

        internal override object Parse(string value) {
            return Byte.Parse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }

        internal override string Serialize(object instance) {
            return ((Byte)instance).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
