// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): how an identity value names a principal.
namespace System.DirectoryServices.AccountManagement
{
    public enum IdentityType
    {
        SamAccountName = 0,
        Sid = 4,
    }
}
