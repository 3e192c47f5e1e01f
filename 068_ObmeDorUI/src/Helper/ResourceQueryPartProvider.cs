/*
 * Turns a list of resource ids into named set query parts for one cube connection. Ids that don't
 * resolve to a named set, and named sets whose connection is missing or names another database,
 * are dropped.
 */
using ObmeDor.UI.Controllers.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace ObmeDor.UI.Helper
{
	internal class ResourceQueryPartProvider : IQueryPartsProvider
	{
		private readonly IReadOnlyList<Guid> resourceIds;
		private readonly IInsecureResourceService insecureResourceService;

		public ResourceQueryPartProvider(IReadOnlyList<Guid> resourceIds, IInsecureResourceService insecureResourceService)
		{
			this.resourceIds = resourceIds;
			this.insecureResourceService = insecureResourceService;
		}

		public IEnumerable<IQueryPart> GetQueryParts(ICubeConnectionInfo cubeConnectionInfo)
		{
			// SelectMany flattens each lookup, so an unknown id yields nothing instead of failing.
			// The query is deferred, and the lookups run again on every enumeration.
			return resourceIds
				.SelectMany(id => insecureResourceService.TryGetResource<PelvazoNamedSet>(id))
				.Where(r => r.Connection != null && r.Connection.DatabaseName == cubeConnectionInfo.DatabaseName)
				.Select(r => new PelvazoNamedSetInstance(new ResourceReference<PelvazoNamedSet>(r, ResourceReferenceType.ToConnectionTarget)));
		}
	}
}
