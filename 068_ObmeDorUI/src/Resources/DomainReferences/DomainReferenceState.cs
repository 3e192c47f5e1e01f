/*
 * Base state for a reference that points at a stored resource by id and also carries a domain
 * object id and a name. RedirectToPersistedResource changes only the resource id.
 * RedirectToResource also copies the domain id and the default-culture name from the target's
 * properties.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Resources.DomainReferences
{
	public abstract class DomainReferenceState : IDomainReferenceState, IResourcePointer
	{
		/// <summary>The constructor the three reference states (pipeline, data source, process script) call.</summary>
		protected DomainReferenceState(DomainObjectId id, Guid resourceId, string name)
		{
			Id = id;
			ResourceId = resourceId;
			Name = name;
		}

		public DomainObjectId Id { get; set; }

		/// <summary>
		/// The explicit interface members expose Name as a LocalizableString and ResourceId as the
		/// pointer Id, while the public Id stays the domain id.
		/// </summary>
		LocalizableString IResourcePointer.Name => new LocalizableString(Name);

		public void RedirectToPersistedResource(Guid persistedResourceId)
		{
			ResourceId = persistedResourceId;
		}

		public void RedirectToResource(ResourceProperties resourceProperties)
		{
			ResourceId = resourceProperties.Id;
			// The direct cast needs the target's extended properties to implement
			// IModellerResourceProperties; any other type throws InvalidCastException.
			Id = new DomainObjectId(((IModellerResourceProperties)resourceProperties.ExtendedProperties.Value).DomainId);
			Name = resourceProperties.Name.DefaultCultureValue;
		}

		public Guid ResourceId { get; set; }

		Guid IResourcePointer.Id => ResourceId;

		public string Name { get; set; }
	}
}
