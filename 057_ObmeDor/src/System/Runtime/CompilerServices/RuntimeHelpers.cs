/*
 * Local attribute types, plus a GetSubArray that copies the slice of an array described by a Range
 * into a new array.
 */
namespace System.Runtime.CompilerServices;

internal class RequiredMemberAttribute: Attribute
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

        int offset = start.IsFromEnd
            ? array.Length - start.Value
            : start.Value;

        int length = (end.IsFromEnd
            ? array.Length - end.Value
            : end.Value) - offset;

        // Example: length 5 with 1..^1 gives offset 1, end 4 and length 3, copying elements 1 to
        // 3. An end before the start gives a negative length, and the allocation throws.
        var dest = new T[length];

        Array.Copy(sourceArray: array, sourceIndex: offset,
                  destinationArray: dest, destinationIndex: 0,
                  length: length);

        return dest;
    }
}
