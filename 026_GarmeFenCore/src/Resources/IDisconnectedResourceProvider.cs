using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Answers resource queries (plain and secure) from one <see cref="DisconnectedResourceSet"/>.
    /// </summary>
    public interface IDisconnectedResourceProvider : IResourceProvider, ISecureResourceProvider
    {
    }
}
