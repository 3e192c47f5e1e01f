using System.DirectoryServices.AccountManagement;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Windows directory helpers (only what the built code calls).
    /// </summary>
    public static class PrincipalHelper
    {
        /// <summary>
        /// The directory context of the given type and name; throws when the directory can't be reached.
        /// </summary>
        public static PrincipalContext GetContext(ContextType contextType, string name)
        {
            return new PrincipalContext(contextType, name);
        }
    }
}
