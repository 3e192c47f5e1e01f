/*
 * Provides GetSubArray, which copies the slice of an array that a Range selects into a new array.
 */
namespace System.Runtime.CompilerServices;

public static class RuntimeHelpers
{
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        var start = range.Start;
        var end = range.End;
        
        // From-end indices count back from the length. For a length-5 array and the range 1..^1,
        // start is 1 and end is 5-1=4, so three elements are copied.
        var startIndex = start.IsFromEnd 
            ? array.Length - start.Value 
            : start.Value;
        var endIndex = end.IsFromEnd 
            ? array.Length - end.Value 
            : end.Value;

        var subArray = new T[endIndex - startIndex];
        Array.Copy(array, startIndex, subArray, 0, subArray.Length);

        return subArray;
    }
}
