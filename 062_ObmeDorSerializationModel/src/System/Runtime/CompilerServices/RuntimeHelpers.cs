/*
 * Copies the slice that a Range selects into a new array.
 */
namespace System.Runtime.CompilerServices
{
    public static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            // For example, length 5 and range 1..^1 give start 1 and length 3; a range outside the
            // array throws.
            var (start, length) = range.GetOffsetAndLength(array.Length); 

            T[] dest = new T[length]; 

            Array.Copy(sourceArray: array, sourceIndex: start, destinationArray: dest, destinationIndex: 0, length: length);

            return dest; 

        }
    }
}
