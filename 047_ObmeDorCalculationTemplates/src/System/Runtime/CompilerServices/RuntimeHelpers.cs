/*
 * Supplies internal types the compiler looks up; GetSubArray serves array range slicing by turning
 * from-end indices into start offsets and copying that span.
 */
namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute : Attribute;

internal class CompilerFeatureRequiredAttribute : Attribute
{
    public CompilerFeatureRequiredAttribute(string feature)
    {
    }
}
      
internal static class RuntimeHelpers
{
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        var start = range.Start;
        if (start is { IsFromEnd: true })
        {
            start = new Index(array.Length - start.Value);
        }

        var end = range.End;
        if (end is { IsFromEnd: true })
        {
            end = new Index(array.Length - end.Value);
        }

        // For length 5 and range 1..^1, end becomes 4, so 3 elements starting at index 1 are
        // copied.
        var subArray = new T[end.Value - start.Value];
        Array.Copy(array, start.Value, subArray, 0, subArray.Length);
        return subArray;
    }
}
