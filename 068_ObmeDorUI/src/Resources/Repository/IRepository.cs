/*
 * Repository for domain objects that also resolves resources: it saves or creates, deletes, and
 * attaches pipelines to resource Ids.
 */
using System;
using GarmeFen.Core.Persistence;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.Repository
{
    public interface IRepository : IResourceResolver
    {
        void SaveOrCreate(IDomainObject domainObject, ResourceRevision revision = default);
        /// <summary>
        /// Unlike SaveOrCreate, takes no revision argument.
        /// </summary>
        void SystemSaveOrCreate(IDomainObject domainObject);
        void Delete<T>(T domainObject) where T : IDomainObject;
        void Attach(IPipeline pipeline, Guid resourceId);
    }
}
