namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// The stored state behind a domain object (model, data source, pipeline, role, process script):
    /// what a modeller resource holds as its data.
    /// </summary>
    public interface IDomainState : IHasDomainId
    {
    }
}
