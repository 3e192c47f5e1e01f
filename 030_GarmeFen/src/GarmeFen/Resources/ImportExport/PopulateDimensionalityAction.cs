/*
 * Resource action that computes dimensionality for each queryable connection of a query-part
 * container, using one calculation service held by the singleton. Any other resource gets false
 * and is not saved.
 */
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
namespace GarmeFen.Resources.ImportExport
{
	public class PopulateDimensionalityAction : IResourceAction
	{
		private static PopulateDimensionalityAction _instance;

		private readonly IDimensionalityCalculator _dimensionalityCalculator;

		public static PopulateDimensionalityAction Instance => _instance ?? (_instance = new PopulateDimensionalityAction(new DimensionalityCalculationService()));

		private PopulateDimensionalityAction(IDimensionalityCalculator dimensionalityCalculator)
		{
			_dimensionalityCalculator = dimensionalityCalculator;
		}

		public bool Execute(Resource resource)
		{
			if (!(resource is IQueryPartContainer queryPartContainer))
			{
				return false;
			}
			// An OLAP or ADOMD error ends the loop quietly. The method still returns true, so the
			// resource is saved with whatever was populated before the failure.
			try
			{
				foreach (ICubeConnectionInfo item in from c in queryPartContainer.Connections
				    where c.CanQuery()
				    select c)
				{
					queryPartContainer.PopulateDimensionality(item, _dimensionalityCalculator);
				}
			}
			catch (OlapException)
			{
			}
			catch (AdomdErrorResponseException)
			{
			}
			return true;
		}
	}
}
