namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A set declared straight from cube objects (chosen members, a level, a measure group), as
    /// opposed to sets built by templates, filters or containers. KPI and drill-through generation
    /// treat such sets as statically declared; a slicer keeps their captions.
    /// </summary>
    public interface IPrimitiveSet : ISet
    {
    }
}
