// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): how a context binds to its directory.
namespace System.DirectoryServices.AccountManagement
{
    [Flags]
    public enum ContextOptions
    {
        Negotiate = 1,
        Signing = 8,
        Sealing = 16,
    }
}
