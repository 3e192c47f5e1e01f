/*
 * Declares types the compiler needs for required members and for range slicing of arrays.
 */
namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute { }
    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string feature)
        {
        }
    }

    public static class RuntimeHelpers
    {
        /// <summary>
        /// Serves array[a..b]: with length 5 and 1..^1, start is 1, end is 4, and three elements
        /// are copied. A start after the end gives a negative length, and the allocation throws.
        /// </summary>
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            var start = range.Start.IsFromEnd ? array.Length - range.Start.Value : range.Start.Value;
            var end = range.End.IsFromEnd ? array.Length - range.End.Value : range.End.Value;
            var length = end - start;

            var result = new T[length];
            Array.Copy(array, start, result, 0, length);
            return result;
        }
    }
}
