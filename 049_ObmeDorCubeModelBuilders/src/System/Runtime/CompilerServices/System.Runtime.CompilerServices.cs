/*
 * Supplies types the compiler expects: required-member attributes and GetSubArray, which C# calls
 * when slicing an array with a range, such as array[1..3].
 */
using Range = System.Range;
using Index = System.Index;

namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute : Attribute;

internal class CompilerFeatureRequiredAttribute(string feature) : Attribute;

public static class RuntimeHelpers
{
    /// <summary>
    /// Both ends are resolved against the array length; for length 5, the range 1..^1 gives start 1
    /// and end 4, so three elements are copied. A reversed range gives a negative count, so
    /// creating the array throws.
    /// </summary>
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        var startIndex = range.Start.GetOffset(array.Length);
        var endIndex = range.End.GetOffset(array.Length);
        var elementCount = endIndex - startIndex;
        var result = new T[elementCount];

        Array.Copy(array, startIndex, result, 0, result.Length);

        return result;
    }
}
