/*
 * Declares, in the System namespaces, language-support types that the compiler looks up by name.
 * They enable required members, array range slicing and the DoesNotReturn and SetsRequiredMembers
 * attributes on targets that lack them. The attribute classes are empty because their presence
 * alone is enough.
 */
namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute
    {
    }

    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string feature)
        {
        }
    }

    public static class RuntimeHelpers
    {
        /// <summary>
        /// Used for array[range] slicing. Both ends are converted to absolute indexes and the span
        /// is copied into a new array. For example, with length 5 and range 1..^1, start is 1 and
        /// end is 5 - 1 = 4, so elements 1 to 3 are copied.
        /// </summary>
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            var start = range.Start.IsFromEnd ? array.Length - range.Start.Value : range.Start.Value;
            var end = range.End.IsFromEnd ? array.Length - range.End.Value : range.End.Value;
            var result = new T[end - start];
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }

    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}
