#pragma warning disable CS9113
namespace System.Runtime.CompilerServices;

#pragma warning disable CA1852 // Seal internal types
internal class RequiredMemberAttribute : Attribute
#pragma warning restore CA1852
{
}

#pragma warning disable CA1852 // Seal internal types
internal class CompilerFeatureRequiredAttribute(string feature) : Attribute
#pragma warning restore CA1852
{
}

/// <summary>Provides helpers for working with the common language runtime.</summary>
public static class RuntimeHelpers
{
    /// <summary>
    /// Slices an array for range syntax such as array[1..3]; a null array throws before the range
    /// is resolved, and an out-of-bounds range throws from GetOffsetAndLength.
    /// </summary>
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        if (array == null)
        {
            throw new ArgumentNullException(nameof(array));
        }

        (int offset, int length) = range.GetOffsetAndLength(array.Length);

        // A non-null default means T is a value type, so the array's runtime type must be exactly
        // T[]; otherwise the exact type check decides.
        if (default(T)! != null || typeof(T[]) == array.GetType())
        {
            // We know the type of the array to be exactly T[].

            if (length == 0)
            {
                return [];
            }

            var dest = new T[length];
            Array.Copy(array, offset, dest, 0, length);
            return dest;
        }
        else
        {
            // The array is actually a U[] where U:T.
            var arrayAsBase = (T[])(object)array;
            // Covariant arrays can hold a derived element type, so the copy is created with the
            // runtime element type to keep that type.
            var dest = (T[])Array.CreateInstance(array.GetType().GetElementType()!, length);
            Array.Copy(arrayAsBase, offset, dest, 0, length);
            return dest;
        }
    }
}
