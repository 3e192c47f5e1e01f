// Structural equality, ordering and hashing members the decompiled union types (the syntax tree Ast.stmt, the
// token type Pars.token and the token kinds Pars.tokenId) lack, with F# union semantics: cases order by tag, then
// field by field (item, or item1..itemN) through the comparer given.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    /// <summary>
    /// Reads union case fields through reflection, so any case type with fields named item or
    /// item1..itemN gets equality, ordering and hashing without members of its own.
    /// </summary>
    internal static class UnionStructure
    {
        /// <summary>
        /// Orders fields by name length first, so item2 precedes item10; a plain ordinal sort would
        /// put item10 first and change which field decides a comparison.
        /// </summary>
        private static FieldInfo[] Fields(Type type) => type
            .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => f.Name.StartsWith("item", StringComparison.Ordinal))
            .OrderBy(f => f.Name.Length).ThenBy(f => f.Name, StringComparer.Ordinal)
            .ToArray();

        public static bool Equals(object x, int xTag, object y, int yTag, IEqualityComparer comp)
        {
            // The same reference, or both null, counts as equal before any tag is checked.
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null || xTag != yTag) return false;
            comp = comp ?? LanguagePrimitives.GenericEqualityComparer;
            // Fields come from x's runtime type; a case with no item fields has nothing to
            // compare, so All returns true and equal tags alone decide.
            return Fields(x.GetType()).All(f => comp.Equals(f.GetValue(x), f.GetValue(y)));
        }

        public static int Compare(object x, int xTag, object y, int yTag, IComparer comp)
        {
            if (ReferenceEquals(x, y)) return 0;
            // Null sorts before any value, and a reference equal to itself returns 0 even when
            // null.
            if (x == null) return -1;
            if (y == null) return 1;
            // A tag gap decides without reading fields; tags 2 and 5 give -3.
            if (xTag != yTag) return xTag - yTag;
            comp = comp ?? LanguagePrimitives.GenericComparer;
            foreach (FieldInfo field in Fields(x.GetType()))
            {
                int result = comp.Compare(field.GetValue(x), field.GetValue(y));
                // The first unequal field decides, so earlier items outrank later ones, as in a
                // tuple.
                if (result != 0) return result;
            }
            return 0;
        }

        public static int Hash(object x, int tag, IEqualityComparer comp)
        {
            if (x == null) return 0;
            comp = comp ?? LanguagePrimitives.GenericEqualityComparer;
            // The hash is seeded with the tag, so field-less cases with different tags hash apart.
            int hash = tag;
            foreach (FieldInfo field in Fields(x.GetType()))
            {
                object value = field.GetValue(x);
                // Mixes each field into the running hash; with tag 1 and one field hashing to 0,
                // the result is -1640531527 + 0 + (64 + 0) = -1640531463. A null field adds 0.
                hash = -1640531527 + (value == null ? 0 : comp.GetHashCode(value)) + ((hash << 6) + (hash >> 2));
            }
            return hash;
        }
    }

    public static partial class Ast
    {
        /// <summary>
        /// Both tags are passed through, so cases that differ still order by tag.
        /// </summary>
        internal static int CompareSameCase(stmt x, stmt y, IComparer comp) => UnionStructure.Compare(x, x.Tag, y, y.Tag, comp);

        public abstract partial class stmt
        {
            public bool Equals(stmt obj) => Equals(obj, LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// A null or non-stmt obj returns false.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp) => obj is stmt other && UnionStructure.Equals(this, Tag, other, other.Tag, comp);

            /// <summary>
            /// A null obj yields 1, since Compare checks for null before it reads the placeholder
            /// tag 0; a non-stmt obj throws InvalidCastException.
            /// </summary>
            public int CompareTo(object obj, IComparer comp) => UnionStructure.Compare(this, Tag, obj, ((stmt)obj)?.Tag ?? 0, comp);
        }
    }

    public static partial class Pars
    {
        public partial class token
        {
            public bool Equals(token obj) => Equals(obj, LanguagePrimitives.GenericEqualityComparer);

            public bool Equals(object obj, IEqualityComparer comp) => obj is token other && UnionStructure.Equals(this, Tag, other, other.Tag, comp);

            /// <summary>
            /// A null obj yields 1, so nulls sort first.
            /// </summary>
            public int CompareTo(token obj) => UnionStructure.Compare(this, Tag, obj, obj?.Tag ?? 0, LanguagePrimitives.GenericComparer);

            public int CompareTo(object obj) => CompareTo((token)obj);

            public int CompareTo(object obj, IComparer comp) => UnionStructure.Compare(this, Tag, obj, ((token)obj)?.Tag ?? 0, comp);

            /// <summary>
            /// Matches Equals as long as both get the same comparer.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => UnionStructure.Hash(this, Tag, comp);
        }

        public sealed partial class tokenId
        {
            /// <summary>
            /// tokenId has no item fields, so equality is the Tag alone, and a null argument gives
            /// false.
            /// </summary>
            public bool Equals(tokenId obj) => obj is object && obj.Tag == Tag;

            public bool Equals(object obj, IEqualityComparer comp) => obj is tokenId other && other.Tag == Tag;

            /// <summary>
            /// Tags 3 and 7 give -4; null sorts first.
            /// </summary>
            public int CompareTo(tokenId obj) => obj is null ? 1 : Tag - obj.Tag;

            public int CompareTo(object obj) => CompareTo((tokenId)obj);

            /// <summary>
            /// The comparer is ignored, since there are no fields to hand to it.
            /// </summary>
            public int CompareTo(object obj, IComparer comp) => CompareTo((tokenId)obj);

            public int GetHashCode(IEqualityComparer comp) => Tag;
        }
    }
}
