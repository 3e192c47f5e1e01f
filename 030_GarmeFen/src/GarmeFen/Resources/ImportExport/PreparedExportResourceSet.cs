using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections.Threading;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.ImportExport
{
	/// <summary>
	/// Resource set for export that works on clones, so the stored resources are never changed by
	/// export preparation.
	/// </summary>
	public class PreparedExportResourceSet : WithSupportingAndDescendantsPreparedResourceSet, IPreparedExportResourceSet
	{
		public PreparedExportResourceSet(IEnumerable<Guid> rootResourceIds) : base(rootResourceIds)
		{
		}

		public PreparedExportResourceSet(IReadOnlyList<Resource> rootResources) : base(rootResources)
		{
		}

		protected override IEnumerable<Resource> GetResourcesAndDescendants()
		{
			// Export hooks run on the clones, not on the stored resources.
			return Clone(base.GetResourcesAndDescendants());
		}

		protected override bool ShouldInclude(Resource resource)
		{
			var typeInfo = ResourceTypeInfoManager.Instance.GetTypeInfo(resource.GetType());
			
			return typeInfo.IsExportable;
		}

		protected override IEnumerable<Resource> GetSupportingResources()
		{			
			return CloneAndPruneSupporting(base.GetSupportingResources());
		}

		private IEnumerable<Resource> CloneAndPruneSupporting(IEnumerable<Resource> resources)
		{
			// A supporting resource is exported only if it opts in and its type is exportable.
			return Clone(resources.Where(r => r.IncludeIfSupporting && ShouldInclude(r)));
		}

		private static IEnumerable<Resource> Clone(IEnumerable<Resource> resources)
		{
			var clonedResources = resources.Select(r => r.Clone()).ToList();
			// Text snapshots run before OnExport, so export notifications already see the cached
			// query text.
			SnapshotQueryPartText(clonedResources);
			NotifyExportedResources(clonedResources);

			return clonedResources;
		}

		/// <summary>
		/// Populate the named query text cache for all query parts (that have a named query).
		/// This ensures we populate the cache for calculated member and for cases where dimension
		/// ordering report items may be used to derive names in export.
		/// This is a bit unscalable because we need to deserialize workstyles just to 
		/// get the text of query parts.
		/// </summary>
		private static void SnapshotQueryPartText(IEnumerable<Resource> resources)
		{
			try
			{
				QueryPartConnectionUtility.GroupQueryPartsWithConnections(resources)
					.AsParallelInContext(WebContext.Current).ForAll(QueryPartTextSnapshotContainer.SnapshotText);
			}
			catch (Exception)
			{
				//We don't want to fail export if snapshot cache building fails. 
			}
		}

		private static void NotifyExportedResources(IEnumerable<Resource> resources)
		{
			foreach(var notifyOnExport in resources.OfType<INotifyOnExport>())
				notifyOnExport.OnExport();
		}

		/// <summary>
		/// Return the root resources that are being exported
		/// </summary>
		public IEnumerable<Resource> SelectedResources
		{
			// Membership test is against the root ids given to the constructor.
			get { return Resources.Where(r => RootResourceIds.Contains(r.Id)); }
		}
	}
}
