namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Compiler support for net48: lets records and init-only setters compile.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
