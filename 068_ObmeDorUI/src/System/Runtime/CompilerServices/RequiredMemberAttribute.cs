namespace System.Runtime.CompilerServices;

/// <summary>
/// Required member.
/// </summary>
internal class RequiredMemberAttribute : Attribute
{
}

/// <summary>
/// Compiler feature required attribute.
/// </summary>
internal class CompilerFeatureRequiredAttribute : Attribute
{
    public CompilerFeatureRequiredAttribute(string feature)
    {
    }
}

public static class RuntimeHelpers
{
    /// <summary>
    /// Supports range slicing of arrays; from-end indexes count back from the length, so ^1 on five
    /// elements gives index 4.
    /// </summary>
    public static T[] GetSubArray<T>(T[] array, Range range)
    {
        var start = range.Start;
        var end = range.End;
        var startIndex = start.IsFromEnd ? (array.Length - start.Value) : start.Value;
        var endIndex = end.IsFromEnd ? (array.Length - end.Value) : end.Value;
        // For 1..^1 on five elements this gives 4 - 1 = 3 items copied.
        var count = endIndex - startIndex;
        var subArray = new T[count];
        Array.Copy(array, startIndex, subArray, 0, count);
        return subArray;
    }
}

/// <summary>
/// Compiler support for net48: lets records and init-only setters compile.
/// </summary>
internal static class IsExternalInit
{
}
