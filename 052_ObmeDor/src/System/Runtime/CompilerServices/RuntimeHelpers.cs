/*
 * Provides the helper the compiler calls to slice arrays with ranges, copying the selected span
 * into a new array.
 */
namespace System.Runtime.CompilerServices;

public static class RuntimeHelpers
{
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        Index offset = range.Start;
        Index length = range.End;
        // For a 5-element array and 1..^1, the offset is 1 and the end is 5 - 1 = 4, so three
        // elements are copied.
        int offsetVal = offset.IsFromEnd ? array.Length - offset.Value : offset.Value;
        int lengthVal = length.IsFromEnd ? array.Length - length.Value : length.Value;
        T[] subArray = new T[lengthVal - offsetVal];
        Array.Copy(array, offsetVal, subArray, 0, subArray.Length);
        return subArray;
    }
}
