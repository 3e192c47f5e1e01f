/*
 * Describes resolved resources and the ways to find them: by resource Id and name, or by domain
 * Id, each limited to a Resource subtype, or by loading a modeller resource.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.Repository
{
	public interface IResourceInfo
	{
		/// <summary>
		/// Nullable, so a resolved resource can have no Id.
		/// </summary>
		Guid? Id { get; }
		string Name { get; }
		DomainObjectId DomainId { get; }
		string ResourceType { get; }
	}

	public interface IResourceResolver
	{
		IResourceInfo Resolve<T>(Guid resourceId, string name) where T: Resource;
		IResourceInfo Resolve<T>(DomainObjectId domainId) where T: Resource;

		TResource LoadResource<TResource>(Guid resourceId) where TResource : IModellerResource<IDomainState>;
	}
}
