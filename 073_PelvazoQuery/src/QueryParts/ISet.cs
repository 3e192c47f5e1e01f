namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// Signifies a "Container Set" as opposed to an ISetComponent. 
    /// There is some required inline handling around this interface in PelvazoQueryDataSerializer.TraverseXmlAndReplaceWithVersioneablessClasses.
    /// </summary>
    public interface ISet : ITemplateAugmentable
    {
        /// <summary>
        /// True when the set is written in place rather than referenced.
        /// </summary>
        bool Inline { get; }
    }
}
