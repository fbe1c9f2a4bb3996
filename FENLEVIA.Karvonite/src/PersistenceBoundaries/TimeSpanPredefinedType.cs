/*
 * Parses and serializes TimeSpan values for persistence.
 */
using System;

namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal sealed class TimeSpanPredefinedType : PredefinedType {
        internal TimeSpanPredefinedType(int id)
            : base(id, typeof(TimeSpan)) {
        }

        internal override bool CanTryParse {
            get { return true; }
        }

        /// <summary>
        /// The overloads without a format provider use the current culture. On failure the result
        /// is TimeSpan.Zero with succeeded false.
        /// </summary>
        internal override object TryParse(string value, out bool succeeded) {
            TimeSpan result;
            succeeded = TimeSpan.TryParse(value, out result);
            return result;
        }

        internal override object Parse(string value) {
            return TimeSpan.Parse(value);
        }

        /// <summary>
        /// ToString uses the constant format, such as 1.02:03:04.5000000.
        /// </summary>
        internal override string Serialize(object instance) {
            return ((TimeSpan)instance).ToString();
        }
    }
}
