/*
 * Points at a resource by id and name, and can be redirected to a persisted resource id or to
 * another resource's properties.
 */
using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePointer
	{
		System.Guid Id { get; }
		LocalizableString Name { get;  }
		void RedirectToPersistedResource(System.Guid persistedResourceId);
		void RedirectToResource(ResourceProperties resourceProperties);
	}
}
