/*
 * Converts decimal values to and from invariant-culture text for persistence. TryParse and Parse
 * both accept number syntax such as sign, decimal point and group separators. Serialize writes the
 * value with the same invariant format.
 */
using System.Globalization;


namespace FENLEVIA.Karvonite.PersistenceBoundaries {
    internal sealed class DecimalPredefinedType : PredefinedType {

        internal DecimalPredefinedType(int id)
            : base(id, typeof(decimal)) { }

        internal override bool CanTryParse {
            get { return true; }
        }

        internal override object TryParse(string value, out bool succeeded) {

            decimal result;
            succeeded = decimal.TryParse(value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out result);

            // On failure, result is 0 and succeeded is false, so callers must check the flag
            // before using the value.
            return result;
        }

        internal override object Parse(string value) {
            return decimal.Parse(value, NumberFormatInfo.InvariantInfo);
        }

        internal override string Serialize(object instance) {
            return ((decimal)instance).ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}
