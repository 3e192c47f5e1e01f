using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Source
{
    /// <summary>
    /// Stored reference to a data source of the model (its domain id, resource id and name).
    /// </summary>
    public interface IDataSourceReferenceState : IDomainReferenceState
    {
    }
}
