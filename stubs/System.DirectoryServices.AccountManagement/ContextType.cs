// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): the kinds of directory a context names.
namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0,
        Domain = 1,
    }
}
