/*
 * Holds a float measurement in points as a value type, with the same equality, ordering and
 * float-backed arithmetic as the pixel type. Unlike there, multiplication and division take
 * another Points value, so MultiplyBy and DivideBy pass the whole operand to the operators. Every
 * operator works on the raw floats, and the implicit float conversion turns each result back into
 * Points. The page numbering type below uses it for font size and height.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarmeFen.Resources.Printing
{
    [DebuggerDisplay("{Value}pt")]
    public struct Points : IEquatable<Points>, IScalar<Points>
    {
        public Points(float value)
        {
            Value = value;
        }

        public float Value { get; }

        /// <summary>
        /// Truncates toward zero: 11.7pt gives 11.
        /// </summary>
        public int IntValue => (int) Value;

        public bool Equals(Points other)
        {
            // Uses float.Equals, so two NaN values compare equal here but not under <, >, <= or
            // >=.
            return other.Value.Equals(Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof (Points))
            {
                return false;
            }
            return Equals((Points) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Points left, Points right) => left.Equals(right);

        public static bool operator !=(Points left, Points right) => !left.Equals(right);

        public static bool operator >(Points left, Points right)
        {
            return left.Value > right.Value;
        }

        public static bool operator <(Points left, Points right)
        {
            return left.Value < right.Value;
        }

        public static bool operator <=(Points left, Points right)
        {
            return left.Value <= right.Value;
        }

        public static bool operator >=(Points left, Points right)
        {
            return left.Value >= right.Value;
        }

        public static Points operator +(Points left, Points right) => left.Value + right.Value;

        public static Points operator -(Points left, Points right) => left.Value - right.Value;

        /// <summary>
        /// Both operands are Points and so is the result: 3pt * 2pt is 6pt.
        /// </summary>
        public static Points operator *(Points left, Points right) => left.Value * right.Value;

        /// <summary>
        /// Division by 0pt gives infinity or NaN by float rules; no exception is thrown.
        /// </summary>
        public static Points operator /(Points left, Points right) => left.Value / right.Value;

        public static Points operator %(Points left, Points right) => left.Value % right.Value;
      
        public static implicit operator Points(float value) => new Points(value);

        public Points Plus(Points other) => this + other;

        public Points Minus(Points other) => this - other;

        public Points MultiplyBy(Points other) => this * other;

        public Points DivideBy(Points other) => this / other;

        /// <summary>
        /// Compares the raw floats directly, which gives the same result as the &lt; operator.
        /// </summary>
        public bool IsLessThan(Points other) => Value < other.Value;

        public bool IsLessThanOrEqualTo(Points other) => Value <= other.Value;

        public override string ToString()
        {
            // Formatted with the invariant culture, so the decimal separator never depends on the
            // locale.
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
