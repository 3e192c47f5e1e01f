/*
 * Base class for Instant wrappers whose subclasses are distinct types. Equality needs the same
 * runtime type and the same Instant, while ordering compares the wrapped Instant values.
 */
using System;
using NodaTime;
namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// An <see cref="Instant"/> that distinguishes from other uses of <see cref="Instant"/>.
    /// </summary>
    public abstract class TypedInstant : IComparable
    {
        protected TypedInstant(Instant value)
        {
            Value = value;
        }

        public Instant Value { get; }

        #region Equality

        protected bool Equals(TypedInstant other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj)) return false;
            if(ReferenceEquals(this, obj)) return true;
            // Exact type check, so two different subclasses holding the same Instant are unequal.
            if(obj.GetType() != GetType()) return false;
            return Equals((TypedInstant) obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
        #endregion

        #region Operators

        public int CompareTo(object obj)
        {
            // A null argument passes this check and compares as 1, so null sorts before every
            // value; a different subclass throws ArgumentException.
            if(obj != null && obj.GetType() != GetType())
            {
                throw new ArgumentException($"Object is not a {GetType()}");
            }
            return CompareTo((TypedInstant) obj);
        }

        protected int CompareTo<T>(T obj) where T : TypedInstant
        {
            if(ReferenceEquals(obj, null))
                return 1;

            return Value.CompareTo(obj.Value);
        }

        public static bool operator <=(TypedInstant left, TypedInstant right)
        {
            return !(left > right);
        }

        public static bool operator >(TypedInstant left, TypedInstant right)
        {
            if(ReferenceEquals(left, null))
                return false;

            // This call binds to the generic CompareTo, not CompareTo(object), so the operators
            // skip the type check and compare the Values of any two subclasses.
            return left.CompareTo(right) > 0;
        }

        public static bool operator >=(TypedInstant left, TypedInstant right)
        {
            return !(left < right);
        }

        public static bool operator <(TypedInstant left, TypedInstant right)
        {
            if(ReferenceEquals(right, null))
                return false;

            // With left null and right set, right.CompareTo(null) is 1, so null < x is true; two
            // nulls give false for < and >, and true for <= and >=.
            return right.CompareTo(left) > 0;
        }

        public static bool operator ==(TypedInstant left, TypedInstant right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TypedInstant left, TypedInstant right)
        {
            return !Equals(left, right);
        }
        #endregion

        /// <summary>
        /// Reads typedValue.Value, so the argument must not be null.
        /// </summary>
        public static implicit operator Instant(TypedInstant typedValue)
        {
            return typedValue.Value;
        }

        public DateTime ToDateTimeUtc()
        {
            return Value.ToDateTimeUtc();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
