// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): a query by example over a context's
// principals. The machine's context holds none, so a search finds nothing.
namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalSearcher : IDisposable
    {
        public PrincipalSearcher(Principal queryFilter)
        {
            QueryFilter = queryFilter;
        }

        public Principal QueryFilter { get; set; }

        public PrincipalSearchResult<Principal> FindAll() => new PrincipalSearchResult<Principal>(new Principal[0]);

        public void Dispose()
        {
        }
    }
}
