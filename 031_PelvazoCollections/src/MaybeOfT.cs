using System;
using System.Collections;
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    /// <summary>
    /// A value that may be missing. Enumerates as zero or one items; the empty maybe is
    /// <c>Maybe.None&lt;T&gt;()</c> (or <c>default</c>).
    /// </summary>
    public readonly struct Maybe<T> : IEnumerable<T>, IEquatable<Maybe<T>>, IMaybe
    {
        private readonly T _value;

        public Maybe(T value, bool hasValue)
        {
            _value = hasValue ? value : default(T);
            HasValue = hasValue;
        }

        /// <summary>The empty maybe.</summary>
        public static Maybe<T> Nothing => default(Maybe<T>);

        /// <summary>A maybe holding <paramref name="value"/>; null gives the empty maybe.</summary>
        [Pure]
        public static Maybe<T> Some(T value) => MaybeEx.Maybe(value);

        /// <summary>A plain value converts to a maybe holding it; null converts to the empty maybe.</summary>
        public static implicit operator Maybe<T>(T value) => MaybeEx.Maybe(value);

        public bool HasValue { get; }

        /// <summary>The held value, or default(T) when empty.</summary>
        public T Value => _value;

        object? IMaybe.Value => HasValue ? (object?)_value : null;

        Type IMaybe.T => typeof(T);

        [Pure]
        public TResult Match<TResult>([InstantHandle] Func<T, TResult> some, [InstantHandle] Func<TResult> none)
        {
            if (some == null)
                throw new ArgumentNullException(nameof(some));
            if (none == null)
                throw new ArgumentNullException(nameof(none));

            return HasValue ? some(_value) : none();
        }

        /// <summary>The value when it is a TResult; none otherwise (what LINQ's OfType does for a sequence of one).</summary>
        [Pure]
        public Maybe<TResult> OfType<TResult>()
        {
            return HasValue && _value is TResult result ? MaybeEx.Maybe(result) : Collections.Maybe.None<TResult>();
        }

        [Pure]
        public Maybe<TResult> Select<TResult>([InstantHandle] Func<T, TResult> select)
        {
            if (select == null)
                throw new ArgumentNullException(nameof(select));

            return HasValue ? MaybeEx.Maybe(select(_value)) : Collections.Maybe.None<TResult>();
        }

        /// <summary>Runs <paramref name="some"/> with the value, or <paramref name="none"/> when empty; a missing handler does nothing.</summary>
        public void Do([InstantHandle] Action<T>? some = null, [InstantHandle] Action? none = null)
        {
            if (HasValue)
                some?.Invoke(_value);
            else
                none?.Invoke();
        }

        /// <summary>The maybe as a sequence of zero or one items.</summary>
        [Pure]
        public IEnumerable<T> AsIEnumerable() => this;

        public IEnumerator<T> GetEnumerator()
        {
            if (HasValue)
                yield return _value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool Equals(Maybe<T> other)
        {
            return HasValue == other.HasValue && (!HasValue || EqualityComparer<T>.Default.Equals(_value, other._value));
        }

        public override bool Equals(object? obj) => obj is Maybe<T> other && Equals(other);

        public override int GetHashCode() => HasValue ? EqualityComparer<T>.Default.GetHashCode(_value) : 0;

        public static bool operator ==(Maybe<T> left, Maybe<T> right) => left.Equals(right);

        public static bool operator !=(Maybe<T> left, Maybe<T> right) => !left.Equals(right);

        public override string ToString() => HasValue ? $"Some({_value})" : "None";
    }
}
