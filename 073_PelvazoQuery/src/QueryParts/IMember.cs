namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A set component that stands for one member (a cube member, a formula or a wrapped part); it
    /// carries template instances, e.g. the time context template of a current time member.
    /// </summary>
    public interface IMember : ISetComponent, ITemplateAugmentable
    {
    }
}
