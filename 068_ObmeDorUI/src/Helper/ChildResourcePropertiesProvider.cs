/*
 * Fetches the properties of a resource's child resources from the static secure resource service,
 * searching as the current user with an empty filter list.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Helper
{
	[SingleInstance(As = [typeof(IChildResourcePropertiesProvider)])]
	public class ChildResourcePropertiesProvider : IChildResourcePropertiesProvider
	{
		public IEnumerable<ResourceProperties> GetChildResourceProperties(Guid resourceId)
		{
			return SecureResourceService.Static.SearchChildResourceProperties(
				resourceId,
				User.CurrentUser,
				Array.Empty<ISearchFilter>());
		}
	}
}
