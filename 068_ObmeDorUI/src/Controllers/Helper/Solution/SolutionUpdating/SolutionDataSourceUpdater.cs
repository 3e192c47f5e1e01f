/*
 * Replaces a solution's data source list with summaries rebuilt from new properties, then chooses
 * the primary data source. The builder runs for each entry while the solution still holds the old
 * list, because ToArray completes before the assignment, so settings carry over by id. The primary
 * is then matched by id, then by name, then falls back to the first new entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;


namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
	[SingleInstance(As = new[] { typeof(ISolutionDataSourceUpdater) })]
	public class SolutionDataSourceUpdater : ISolutionDataSourceUpdater
	{
		private ISolutionDataSourceSummaryBuilder solutionDataSourceSummaryBuilder;


		public SolutionDataSourceUpdater
			(ISolutionDataSourceSummaryBuilder solutionDataSourceSummaryBuilder)
		{
			this.solutionDataSourceSummaryBuilder = solutionDataSourceSummaryBuilder;
		}


		public void UpdateDataSources
			(SolutionResource solution,
			 IEnumerable<ResourceProperties> dataSourceProperties)
		{
			// Captured first because the assignment below replaces the array that the primary
			// lookup still needs.
			var oldDataSources = solution.DataSources;

			solution.DataSources = dataSourceProperties
				.Select(ds => solutionDataSourceSummaryBuilder.BuildSummary(solution, ds))
				.ToArray();

			solution.PrimaryDataSourceId =
				GetUpdatedSolutionPrimaryDataSourceId
					(solution.DataSources,
					 oldDataSources,
					 solution.PrimaryDataSourceId);
		}


		// Example: if the old primary was removed but a new entry has its name, that entry's id
		// wins. With no name match the first new entry is used, and First throws if the new list
		// is empty.
		private static Guid GetUpdatedSolutionPrimaryDataSourceId(DataSourceSummary[] newDataSources, DataSourceSummary[] oldSolutionDataSources, Guid oldPrimaryDataSourceId)
		{
			if (newDataSources.Select(ds => ds.Id).Contains(oldPrimaryDataSourceId))
				return oldPrimaryDataSourceId;

			return TryGetNewSummaryWithSameNameAsOldPrimarySummary(newDataSources, oldSolutionDataSources, oldPrimaryDataSourceId)?.Id
				?? newDataSources.First().Id;
		}


		private static DataSourceSummary TryGetNewSummaryWithSameNameAsOldPrimarySummary
			(DataSourceSummary[] updatedDataSources,
			 DataSourceSummary[] oldSolutionDataSources,
			 Guid oldPrimaryDataSourceId)
		{
			var previousPrimarySummary = oldSolutionDataSources.FirstOrDefault(ds => ds.Id == oldPrimaryDataSourceId);

			if (previousPrimarySummary != null)
			{
				return updatedDataSources.FirstOrDefault(ds => ds.Name == previousPrimarySummary.Name);
			}

			return null;
		}
	}
}
