using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>Indicates that a type has required members that must be initialized at construction time.</summary>
    internal class RequiredMemberAttribute : Attribute
    { }

    /// <summary>Indicates that a compiler feature is required.</summary>
    internal class CompilerFeatureRequiredAttribute : Attribute
    {
        /// <summary>Initializes a new instance of the class.</summary>
        /// <param name="feature">The name of the required compiler feature.</param>
        public CompilerFeatureRequiredAttribute(string feature) => _ = feature;
    }

    /// <summary>
    /// Lets range syntax on arrays, such as arr[1..^1], compile on .NET Framework 4.8, which has no
    /// built-in RuntimeHelpers.GetSubArray.
    /// </summary>
    public static class RuntimeHelpers
    {
        /// <summary>Slices the specified array using the specified range.</summary>
        /// <param name="array">The input array.</param>
        /// <param name="range">The range used to slice the array.</param>
        /// <returns>The sliced array according to the specified range.</returns>
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            Index startIndex = range.Start;
            Index endIndex = range.End;
            // A from-end index counts back from the length: with 5 elements, ^1 resolves to 4 and
            // ^0 to 5.
            int start = startIndex.IsFromEnd ? array.Length - startIndex.Value : startIndex.Value;
            int end = endIndex.IsFromEnd ? array.Length - endIndex.Value : endIndex.Value;
            // A start after the end gives a negative length and the array allocation throws; an
            // empty range gives an empty array.
            var result = new T[end - start];
            // Copies the elements into a new array, so later writes to the result do not reach the
            // source array.
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that method doesn't return.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    { }

    /// <summary>
    /// Marks the constructor as setting all required members.
    /// </summary>
    internal class SetsRequiredMembersAttribute : Attribute
    { }
}

namespace Pelvazo
{
    using Pelvazo.Reflection;

    /// <summary>
    /// Provides the location of the source code.
    /// </summary>
    public static class SourceCodeLocationReader
    {
        /// <summary>
        /// The location of the source code.
        /// </summary>
        /// <returns>Returns the path supplied by the current source path provider.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]    
        public static string SourceCodeLocation()
        {
            // The answer depends on whichever provider SourcePathProvider.Current holds when this
            // runs.
            return SourcePathProvider.Current.Path;
        }
    }
}
