/*
 * Declares, inside System namespaces, attributes and a helper that the C# compiler looks up by
 * name to support required members and range slicing of arrays, plus a reader for the current
 * source path and two typed id wrappers for Dynamics AX companies and tables. The attributes carry
 * no data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Pelvazo.Reflection;

// ReSharper disable once CheckNamespace
// System.Runtime.CompilerServices members start here
namespace System.Runtime.CompilerServices
{
    internal class RequiredMemberAttribute : Attribute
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
        /// <summary>
        /// Slices the specified array using the specified range.
        /// </summary>
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            // GetOffsetAndLength resolves the range against the array length and throws if it
            // falls outside; for a 5 element array and 1..^1 it gives offset 1 and length 3, so
            // elements 1 to 3 are copied into a new array.
            var (offset, length) = range.GetOffsetAndLength(array.Length);

            var dest = new T[length];
            Array.Copy(array, offset, dest, 0, length);
            return dest;
        }
    }
}

// System.Diagnostics.CodeAnalysis members start here
namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }

    internal class SetsRequiredMembersAttribute : Attribute
    {
    }
}

// Pelvazo Source code location start here
namespace Pelvazo
{
    public static class SourceCodeLocationReader
    {
        [MethodImpl(MethodImplOptions.NoOptimization)]
        public static string SourceCodeLocation()
        {
            return SourcePathProvider.Current.Path;
        }
    }
}

namespace ObmeDor.DataSource.DynamicsAx.Smart
{
    public class AxCompanyId : Pelvazo.Primitives.CaseInsensitiveTypedString
    {
        public AxCompanyId(string value) : base(value)
        {
        }
    }

    public class AxTableId : Pelvazo.Primitives.TypedInt
    {
        public AxTableId(int id) : base(id)
        {
        }
    }
}
