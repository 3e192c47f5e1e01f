namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// An object of the model that is stored as a resource of its own (pipeline, data source, process
    /// script), known by its domain id.
    /// </summary>
    public interface IDomainObject : IHasDomainId
    {
    }
}
