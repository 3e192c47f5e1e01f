/*
 * Wraps domain data of type T as a persisted resource with properties; the out variance lets it
 * pass where IModellerResource<IDomainState> is expected, as in IRepositoryFactory.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources
{
    public interface IModellerResource<out T> : IResource, IPersistedObject
    {
        T Data { get; }

        ResourceProperties Properties { get; }

        IModellerResource<T> Clone();
    }
}
