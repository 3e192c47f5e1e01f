/*
 * Declares compiler-support types for required members, compiler feature checks and init-only
 * setters, plus GetSubArray, which serves range slicing of arrays.
 */
using System;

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
            var start = range.Start;
            var end = range.End;

            // Indices from the end count back from Length: for a 5-element array and the range
            // 1..^1, start is 1, end is 4, and three elements are copied.
            int startIndex = start.IsFromEnd ? array.Length - start.Value : start.Value;
            int endIndex = end.IsFromEnd ? array.Length - end.Value : end.Value;

            var result = new T[endIndex - startIndex];
            Array.Copy(array, startIndex, result, 0, result.Length);
            return result;
        }
    }

    /// <summary>
    /// Compiler support for net48: lets records and init-only setters compile.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
