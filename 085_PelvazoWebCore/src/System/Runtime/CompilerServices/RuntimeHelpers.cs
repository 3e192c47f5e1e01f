// Compiler support for net48: array slicing by range (`array[a..b]`) compiles to RuntimeHelpers.GetSubArray, which
// the .NET Framework lacks. Internal to this part, so mscorlib's RuntimeHelpers stays what other parts see.
namespace System.Runtime.CompilerServices
{
    internal static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            var (start, length) = range.GetOffsetAndLength(array.Length);
            var slice = new T[length];
            Array.Copy(array, start, slice, 0, length);
            return slice;
        }
    }
}
