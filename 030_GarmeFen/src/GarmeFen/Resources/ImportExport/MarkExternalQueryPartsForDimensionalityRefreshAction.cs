/*
 * Resource action that marks the top-level external query parts of a query-part container for
 * dimensionality refresh. Any other resource is left alone and gets false, so the applicator saves
 * only resources this action changed.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query;
using Pelvazo.Query;
namespace GarmeFen.Resources.ImportExport
{
	public class MarkExternalQueryPartsForDimensionalityRefreshAction : IResourceAction
	{
		private static MarkExternalQueryPartsForDimensionalityRefreshAction _instance;

		public static MarkExternalQueryPartsForDimensionalityRefreshAction Instance => _instance ?? (_instance = new MarkExternalQueryPartsForDimensionalityRefreshAction());

		private MarkExternalQueryPartsForDimensionalityRefreshAction()
		{
		}

		public bool Execute(Resource resource)
		{
			if (!(resource is IQueryPartContainer queryPartContainer))
			{
				return false;
			}
			QueryHelper.MarkExternalQueryPartsForDimensionalityRefresh(queryPartContainer.TopLevelQueryParts(), true);
			return true;
		}
	}
}
