namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// An object of the model saved as (part of) a resource of its own, known by its domain id:
    /// a pipeline, a data source, a process script.
    /// </summary>
    public interface IDomainObject : IHasDomainId
    {
    }
}
