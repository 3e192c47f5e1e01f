/*
 * Copies a range of an array into a new array, measuring from-end indexes against the array
 * length, as used by slicing such as arr[1..^1].
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

public static class RuntimeHelpers {
    public static T[] GetSubArray<T>(T[] array, Range range) {
        Index rangeStart = range.Start;
        Index start;
        Index end = range.End;
        start = rangeStart;
        int startOffset = start.IsFromEnd ? array.Length - start.Value : start.Value;
        // For an array of length 5 and the range 1..^1, the start is 1 and the end is 4, so three
        // elements are copied.
        T[] destinationArray = new T[(end.IsFromEnd ? array.Length - end.Value : end.Value) - startOffset];
        Array.Copy(array, startOffset, destinationArray, 0, destinationArray.Length);
        return destinationArray;
    }
}
