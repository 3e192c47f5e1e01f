/*
 * Builds a data source summary from new properties, copying the compatible packages and
 * clean-on-update setting from the solution's existing summary with the same id, if there is one.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using ResourceHelper = ObmeDor.UI.Helper.ResourcePropertiesHelper;


namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
	[SingleInstance(As = new[] {typeof (ISolutionDataSourceSummaryBuilder)})]
	public class SolutionDataSourceSummaryBuilder : ISolutionDataSourceSummaryBuilder
	{
		public DataSourceSummary BuildSummary
			(SolutionResource solution,
			 ResourceProperties dataSourceProperties)
		{
			var summary = new DataSourceSummary (dataSourceProperties);
			var originalSummary = solution.DataSources.FirstOrDefault (d => d.Id == dataSourceProperties.Id);
			
			// With no matching id, the new summary keeps whatever its constructor set for these
			// two values.
			if (originalSummary != null)
			{
				summary.CompatibleDataSourcePackages = originalSummary.CompatibleDataSourcePackages;
				summary.CleanOnUpdate = originalSummary.CleanOnUpdate;
			}
				
			return summary;
		}
	}
}
