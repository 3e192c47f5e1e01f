/*
 * Lists and opens connections to model server resources that hold a cube server, limited to what
 * the user resource service makes visible. Identifiers come from a property search filtered on the
 * cube server flag; connection info comes from reading the full resource and asking the judge
 * about its cube. All joins the two, and a new instance is created for each dependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using Pelvazo.Serialization;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources
{
	[InstancePerDependency(As = new[]
	{
		typeof (IAnalysisServicesConnectionProvider)
	})]
	public class MicrosoftModelServerResourceConnectionProvider : IAnalysisServicesConnectionProvider
	{
		private IHasCubeServerJudge _hasCubeServerJudge;
		private IUserResourceService _resourceService;
		private IResourceAncestryService _resourceAncestryService;

		public MicrosoftModelServerResourceConnectionProvider(IHasCubeServerJudge hasCubeServerJudge, IUserResourceService resourceService, IResourceAncestryService resourceAncestryService)
		{
			_hasCubeServerJudge = hasCubeServerJudge;
			_resourceService = resourceService;
			_resourceAncestryService = resourceAncestryService;
		}

		public IEnumerable<AnalysisServicesConnectionIdentifier> GetAvailableConnectionIdentifiers(Guid organizationId)
		{
			// Deferred query: the search runs again each time the result is enumerated. FullName
			// appends the parent path in brackets, so a resource named Sales whose parent path is
			// Shared/Cubes becomes Sales (Shared/Cubes).
			return from r in _resourceService.SearchAllVisibleResourceProperties(new OrganizationId(organizationId), new CachedResourceTypeFilter<MicrosoftModelServerResource>()).Where(IsCubeServer)
				select new AnalysisServicesConnectionIdentifier
				{
					Id = r.Id, 
					Name = r.Name.DefaultCultureValue, 
					FullName = r.Name.DefaultCultureValue + " (" + _resourceAncestryService.ParentPath(r) + ")"
				};
		}

		private static bool IsCubeServer(ResourceProperties rp)
		{
			return ResourcePropertiesHelper.OfTypeOrDefault<MicrosoftModelServerResourceProperties>(rp.ExtendedProperties).IsCubeServer;
		}

		public IServerConnectionInfo GetServerConnectionInfo(Guid resourceId)
		{
			var resource = _resourceService.GetResourceForRead(resourceId) as MicrosoftModelServerResource;
			// The as cast yields null for a resource that is not a model server; anything that
			// does not pass the judge check returns ServerConnectionInfo.Null rather than null.
			if (!resource.Safe((MicrosoftModelServerResource r) => _hasCubeServerJudge.HasCubeServer(r.Data.Cube)))
			{
				return ServerConnectionInfo.Null;
			}
			IServerConnectionInfo result = new MicrosoftModelServerConnectionInfo(resource);
			return result;
		}

		public IEnumerable<IServerConnectionInfo> All(Guid organizationId)
		{
			// Reads each listed resource again in full and drops the Null results, so a resource
			// whose properties claim a cube server but whose cube the judge rejects is left out.
			return from c in GetAvailableConnectionIdentifiers(organizationId).Select((Func<AnalysisServicesConnectionIdentifier, IServerConnectionInfo>)((AnalysisServicesConnectionIdentifier id) => GetServerConnectionInfo(id.Id)))
				where !ServerConnectionInfo.IsNull(c)
				select c;
		}

		private AnalysisServicesConnectionIdentifier GetConnectionIdentifiers(ResourceProperties r)
		{
			return new AnalysisServicesConnectionIdentifier
			{
				Id = r.Id,
				Name = r.Name.DefaultCultureValue,
				FullName = r.Name.DefaultCultureValue + " (" + _resourceAncestryService.ParentPath(r) + ")"
			};
		}
	}
}
