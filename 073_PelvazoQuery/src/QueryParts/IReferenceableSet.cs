namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A set that other query parts may reference by id.
    /// </summary>
    public interface IReferenceableSet : ISet
    {
    }
}
