namespace Pelvazo.Web.Core.Scripts
{
    /// <summary>
    /// Builds the client object holding the current organization's variables (names, branding,
    /// settings the scripts read).
    /// </summary>
    public interface IOrganizationVariablesClientObjectBuilder : IClientObjectBuilder
    {
    }
}
