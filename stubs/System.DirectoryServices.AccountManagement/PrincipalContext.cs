// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): the directory of a machine on no domain.
// A domain context can't be made (no domain is reachable); the machine's context holds no principals and accepts no
// credentials.
namespace System.DirectoryServices.AccountManagement
{
    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType) : this(contextType, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name)
        {
            if (contextType != ContextType.Machine)
                throw new PrincipalOperationException("The server could not be contacted: this machine is on no domain.");
            ContextType = contextType;
            Name = name ?? Environment.MachineName;
        }

        public ContextType ContextType { get; }

        public string Name { get; }

        public bool ValidateCredentials(string userName, string password) => false;

        public bool ValidateCredentials(string userName, string password, ContextOptions options) => false;

        public void Dispose()
        {
        }
    }
}
