/*
 * Represents an internal account as an IIdentity that always reports itself authenticated, under a
 * fixed authentication type and the name passed in.
 */
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
    public class InternalUserIdentity : IIdentity
    {
        public InternalUserIdentity(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string AuthenticationType { get { return "Pelvazo BI Internal Users"; } }

        public bool IsAuthenticated { get { return true; } }
    }
}
