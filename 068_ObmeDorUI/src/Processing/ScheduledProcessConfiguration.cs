/*
 * Presents scheduled process options as a process configuration, with nearly every member passed
 * straight through from the options. The exception is SelectedPipelineIds, which merges the
 * pipeline ids from tags with the ids selected in the options. Both inputs are kept as references
 * and read on each access, so nothing is copied at construction.
 */
using System.Collections.Generic;
using System.Linq;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;

using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.Processing
{
	public class ScheduledProcessConfiguration : IScheduledProcessConfiguration
	{
		private readonly ScheduledProcessOptions scheduledProcessOptions;
		/// <summary>
		/// Pipeline ids contributed by tags; they are merged into SelectedPipelineIds and not used
		/// anywhere else.
		/// </summary>
		private readonly IReadOnlyList<DomainObjectId> taggedPipelines;

		public ScheduledProcessConfiguration(
			ScheduledProcessOptions scheduledProcessOptions,
			IReadOnlyList<DomainObjectId> taggedPipelines
		)
		{
			this.scheduledProcessOptions = scheduledProcessOptions;
			this.taggedPipelines = taggedPipelines;
		}

		public Core.IncrementalLoad.ProcessDataLoadType ProcessDataLoadType => scheduledProcessOptions.ProcessDataLoadType;

		public bool MigrateSourceData => scheduledProcessOptions.MigrateSourceData;

		public bool ExcludeDependencies => scheduledProcessOptions.ExcludeDependencies;

		public bool MaterializeResult => scheduledProcessOptions.MaterializeResult;

		public bool ProcessCubeOffline => scheduledProcessOptions.ProcessCubeOffline;

		public bool BackupCube => scheduledProcessOptions.BackupCube;

		public bool ProcessCube => scheduledProcessOptions.ProcessCube;
		public bool ProcessWarehouse => scheduledProcessOptions.ProcessWarehouse;

		/// <summary>
		/// The two parallel limits are returned unchanged even when
		/// InheritParallelSettingsFromModel is true; this class does not apply that setting itself.
		/// </summary>
		public int MaxParallelMaterializeResult => scheduledProcessOptions.MaxParallelMaterializeResult;

		public int MaxParallelMaterializeSource => scheduledProcessOptions.MaxParallelMaterializeSource;

		public bool InheritParallelSettingsFromModel => scheduledProcessOptions.InheritParallelSettingsFromModel;

		/// <summary>
		/// Builds a new list on every read, tagged ids first and then selected ids, with duplicates
		/// removed by DomainObjectId equality while the first occurrence keeps its place. For
		/// example, tagged [A, B] and selected [B, C] give [A, B, C].
		/// </summary>
		public IReadOnlyList<DomainObjectId> SelectedPipelineIds => taggedPipelines.Concat(scheduledProcessOptions.SelectedPipelineIds).Distinct().ToList();

		/// <summary>
		/// Passed through unchanged, so it does not take the tagged pipelines into account.
		/// </summary>
		public bool AllPipelinesSelected => scheduledProcessOptions.AllPipelinesSelected;

		public IReadOnlyList<ProcessScriptId> SelectedDataScriptIds => scheduledProcessOptions.SelectedDataScriptIds;

		public bool AllDataScriptsSelected => scheduledProcessOptions.AllDataScriptsSelected;

		public IReadOnlyList<DomainObjectId> SelectedDataSourceIds => scheduledProcessOptions.SelectedDataSourceIds;

		public bool AllDataSourcesSelected => scheduledProcessOptions.AllDataSourcesSelected;

		public IReadOnlyList<CompanyValue> SelectedCompanies => scheduledProcessOptions.SelectedCompanies;

		public bool AllCompaniesSelected => scheduledProcessOptions.AllCompaniesSelected;
	}
}
