/*
 * Creates an IRepository bound to one modeller resource that holds IDomainState data.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.Repository
{
    public interface IRepositoryFactory
    {
        IRepository CreateForResource(IModellerResource<IDomainState> resource);
    }
}
