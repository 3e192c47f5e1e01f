namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A set component naming a cube hierarchy by its unique name.
    /// </summary>
    public interface IHierarchy : ISetComponent, IHasAUniqueName, ITemplateAugmentable, ISchemaPart
    {
    }
}
