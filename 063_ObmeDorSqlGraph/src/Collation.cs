using System;
using Pelvazo.Attributes;

namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// Collation of the warehouse and of its text columns, described by its sort method: binary, or
    /// dictionary with case and accent sensitivity (written from its callers).
    /// </summary>
    public record Collation(ISortMethod SortMethod)
    {
        public static Collation BinarySort => new(new BinarySort());

        /// <summary>
        /// Dictionary sort; by default case-insensitive and accent-sensitive (SQL Server's CI_AS).
        /// </summary>
        public static Collation DictionarySort(bool caseSensitive = false, bool accentSensitive = true) =>
            new(new DictionarySort(caseSensitive, accentSensitive));
    }

    /// <summary>
    /// How a collation sorts and compares text.
    /// </summary>
    public interface ISortMethod
    {
        T Accept<T>(ISortMethodVisitor<T> visitor);
    }

    /// <summary>
    /// Binary sort: text compares by code points; all binary sorts are equal.
    /// </summary>
    public class BinarySort : ISortMethod
    {
        public T Accept<T>(ISortMethodVisitor<T> visitor) => visitor.Accept(this);

        public override bool Equals(object obj) => obj is BinarySort;

        public override int GetHashCode() => typeof(BinarySort).GetHashCode();
    }

    public static class SortMethodExtensions
    {
        [Pure]
        public static T Match<T>(this ISortMethod sortMethod, [InstantHandle] Func<BinarySort, T> binary, [InstantHandle] Func<DictionarySort, T> dictionary) =>
            sortMethod.Accept(new MatchVisitor<T>(binary, dictionary));

        private sealed class MatchVisitor<T>(Func<BinarySort, T> binary, Func<DictionarySort, T> dictionary) : ISortMethodVisitor<T>
        {
            public T Accept(BinarySort sortMethod) => binary(sortMethod);

            public T Accept(DictionarySort sortMethod) => dictionary(sortMethod);
        }
    }
}
