/*
 * Declares the compiler support types that newer language features need on this target. These are
 * the required-member attributes and RuntimeHelpers.GetSubArray, which the compiler calls for
 * range slicing of arrays such as array[1..^1].
 */
using System;

namespace System.Runtime.CompilerServices
{
    // Tell the compiler that this type is required when using 'required' on a member
    internal class RequiredMemberAttribute : Attribute { }

    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        public CompilerFeatureRequiredAttribute(string feature) { }
    }

    public static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            // Both ends are resolved to absolute indexes and the span between them is copied. For
            // a length-5 array, 1..^1 gives start 1 and end 4, so three elements are copied. An
            // end before the start gives a negative size, and the allocation throws.
            int start = GetIndex(range.Start);
            int end = GetIndex(range.End);

            T[] subArray = new T[end - start];
            Array.Copy(array, start, subArray, 0, subArray.Length);
            return subArray;

            // A from-end index counts back from Length, so ^0 equals array.Length and ^1 is the
            // last element.
            int GetIndex(in Index index) => index.IsFromEnd ? array.Length - index.Value : index.Value;
        }
    }
}
