namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// An optional interface for disconnected resources to decide whether it should
    /// be copied based on business logic in the copy handler.
    /// </summary>
    public interface IResourceShouldBeCopied
    {
        /// <summary>
        /// Returns false to skip copying this disconnected resource.
        /// </summary>
        bool ShouldBeCopied(DisconnectedResourceItem<Resource> resource);
    }
}
