namespace System.Runtime.CompilerServices;

/// <summary>
/// Polyfill providing RuntimeHelpers.GetSubArray for array slicing with ranges.
/// Always copies the selected elements into a new array.
/// </summary>
internal static class RuntimeHelpers
{
    /// <summary>
    /// Copies the slice into a new array. For a length of 10 and the range 2..^3, offset is 2 and
    /// length is 7 - 2 = 5.
    /// </summary>
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        Index start = range.Start;
        Index end = range.End;
        int offset = start.IsFromEnd ? array.Length - start.Value : start.Value;
        int length = (end.IsFromEnd ? array.Length - end.Value : end.Value) - offset;
        T[] result = new T[length];
        Array.Copy(array, offset, result, 0, length);
        return result;
    }
}
