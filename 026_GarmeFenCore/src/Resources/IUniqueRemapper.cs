namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Remaps references to uniques that were given new ids while resources were copied; handed to
    /// the copy transaction through ICopyResourceTransactionBuilder.WithUniqueRemapper. The remapping
    /// itself works on the query layer's reference containers, which sit above this part.
    /// </summary>
    public interface IUniqueRemapper
    {
    }
}
