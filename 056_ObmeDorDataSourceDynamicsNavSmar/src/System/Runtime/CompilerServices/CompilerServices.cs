/*
 * Declares types the C# compiler looks up by name, including GetSubArray, which array range
 * expressions call.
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
            var start = range.Start.GetOffset(array.Length);
            var end = range.End.GetOffset(array.Length);
            // For length 5 and range 1..^1, start is 1 and end is 4, so three elements are copied.
            var result = new T[end - start];
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }
    }
}
