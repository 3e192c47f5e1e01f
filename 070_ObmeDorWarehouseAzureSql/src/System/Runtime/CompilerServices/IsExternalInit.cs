namespace System.Runtime.CompilerServices
{
    // Workaround to allow us to use record syntax with .Net Framework
    // https://docs.microsoft.com/en-us/dotnet/api/system.runtime.compilerservices.isexternalinit
    internal static class IsExternalInit { }
}
