using Pelvazo.Primitives;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    /// <summary>
    /// Id of a role-member supplier as the client names it (one supplier may stand for several
    /// provider ids); compared as a typed string.
    /// </summary>
    public class VirtualProviderId : TypedString
    {
        public VirtualProviderId(string value) : base(value)
        {
        }
    }
}
