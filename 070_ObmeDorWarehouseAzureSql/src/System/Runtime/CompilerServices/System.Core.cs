/*
 * Declares, under their standard System names, the attribute types that required members and
 * DoesNotReturn flow analysis use. It also declares the helper that slices arrays with range
 * syntax.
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
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            // From-end indices are turned into absolute ones. For example, a 5-element array with
            // 1..^1 gives start 1 and end 4, so three elements are copied.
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
