using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

public static class RuntimeHelpers {
    /// <summary>
    /// Slices an array for range syntax such as arr[1..^1]. For a length-10 array and 2..^3 the
    /// start is 2, the end is 10 - 3 = 7, and 5 elements are copied into a new array.
    /// </summary>
    public static T[] GetSubArray<T>(T[] array, Range range) {
        Index r1 = range.Start;
        Index start;
        Index r2 = range.End;
        start = r1;
        int num = start.IsFromEnd ? array.Length - start.Value : start.Value;
        // An end before the start gives a negative length, so array creation throws; an empty
        // range gives an empty array.
        T[] destinationArray = new T[(r2.IsFromEnd ? array.Length - r2.Value : r2.Value) - num];
        Array.Copy((Array)array, num, (Array)destinationArray, 0, destinationArray.Length);
        return destinationArray;
    }
}
