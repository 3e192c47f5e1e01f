namespace System.Runtime.CompilerServices;

/// <summary>
/// The compiler finds this type by name for init accessors (records); .NET Framework 4.8 lacks it.
/// </summary>
internal static class IsExternalInit
{
}
