namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Remaps references to uniques that were given new ids while resources were copied; handed to
    /// the copy transaction through ICopyResourceTransactionBuilder.WithUniqueRemapper. The remapping
    /// itself works on the query layer's reference containers, which sit above this part.
    /// </summary>
    public interface IUniqueRemapper
    {
        /// <summary>Points the resource's references to uniques at their new ids (old id to new id).</summary>
        void Remap(System.Collections.Generic.IReadOnlyDictionary<System.Guid, System.Guid> remappedUniqueIds, Resource resource);
    }
}
