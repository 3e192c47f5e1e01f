/*
 * Wraps a float pixel measurement in a value type so pixel quantities can be compared, combined
 * and printed without being mixed with other units. Arithmetic operators unwrap both operands to
 * floats and rely on the implicit float conversion to wrap the result again. The interface methods
 * such as Plus and IsLessThan simply forward to those operators. Equality and ordering both work
 * on Value, and ToString formats it with the invariant culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace GarmeFen.Resources.Printing
{
    [DebuggerDisplay("{Value}px")]
    public struct Pixels : IEquatable<Pixels>, IScalar<Pixels>
    {
        public Pixels(float value)
        {
            Value = value;
        }
 
        public float Value { get; }

        /// <summary>
        /// Casting truncates toward zero, so 2.9px gives 2 and -2.9px gives -2.
        /// </summary>
        public int IntValue => (int) Value;

        public bool Equals(Pixels other)
        {
            // float.Equals treats NaN as equal to NaN, so == on two NaN pixels is true even though
            // the ordering operators below return false for NaN.
            return other.Value.Equals(Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof (Pixels))
            {
                return false;
            }
            return Equals((Pixels) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public static bool operator ==(Pixels left, Pixels right) => left.Equals(right);

        public static bool operator !=(Pixels left, Pixels right) => !left.Equals(right);

        public static bool operator >=(Pixels left, Pixels right)
        {
            return left.Value >= right.Value;
        }

        public static bool operator <=(Pixels left, Pixels right)
        {
            return left.Value <= right.Value;
        }

        public static bool operator >(Pixels left, Pixels right)
        {
            return left.Value > right.Value;
        }

        public static bool operator <(Pixels left, Pixels right)
        {
            return left.Value < right.Value;
        }

        public static Pixels operator +(Pixels left, Pixels right)
        {
            return left.Value + right.Value;
        }

        public static Pixels operator -(Pixels left, Pixels right)
        {
            return left.Value - right.Value;
        }

        public static Pixels operator *(Pixels left, float right)
        {
            return left.Value * right;
        }

        public static Pixels operator /(Pixels left, float right)
        {
            // Dividing by 0 follows float rules and yields infinity or NaN instead of throwing.
            return left.Value / right;
        }

        public static Pixels operator %(Pixels left, Pixels right)
        {
            // The remainder keeps the sign of the left operand: 7px % 3px is 1px and -7px % 3px is
            // -1px.
            return left.Value % right.Value;
        }

        public static implicit operator Pixels(float value) => new Pixels(value);

        public Pixels Plus(Pixels other) => this + other;

        public Pixels Minus(Pixels other) => this - other;

        /// <summary>
        /// The unit of the other operand is dropped and only its number scales the result: 4px
        /// MultiplyBy 2px gives 8px.
        /// </summary>
        public Pixels MultiplyBy(Pixels other) => this * other.Value;

        public Pixels DivideBy(Pixels other) => this / other.Value;

        public bool IsLessThan(Pixels other) => this < other;

        public bool IsLessThanOrEqualTo(Pixels other) => this <= other;

        /// <summary>
        /// On a tie, or when b is NaN, a is returned.
        /// </summary>
        public static Pixels Max(Pixels a, Pixels b) => b > a ? b : a;

        public override string ToString()
        {
            // The invariant culture keeps the decimal point fixed, so 1.5px prints as 1.5 in any
            // locale.
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
