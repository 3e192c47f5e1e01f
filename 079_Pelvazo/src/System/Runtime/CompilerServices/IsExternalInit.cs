namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Compiler support type missing from .NET Framework 4.8, needed for records and init-only
    /// setters.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
