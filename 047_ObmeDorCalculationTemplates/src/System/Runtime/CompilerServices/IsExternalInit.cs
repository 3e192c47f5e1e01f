namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declaring this type allows records and init accessors to compile for .NET Framework 4.8.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
