/*
 * Builds ModelProcessWorkItem instances from either a manual ModelProcessConfiguration or a
 * scheduled configuration, copying the options into an XmlSerializableProcessConfiguration. The
 * two overloads copy the same core flags and selections but force different options. The manual
 * overload takes the publish, skip-migrated, maintenance and reorganize settings from the
 * configuration and forces InheritParallelSettingsFromModel off. The scheduled overload forces
 * those five off and takes InheritParallelSettingsFromModel from the configuration. Neither sets
 * Attempts, EmailTo or TaskId, so items keep zero attempts, an empty list and a fresh id.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.DataSource.Schema;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Processing
{
	/// <summary>
	/// Registered with Autofac as a single instance; the class keeps no fields, so one shared
	/// instance serves all callers.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IModelProcessWorkItemFactory) })]
	public class ModelProcessWorkItemFactory : IModelProcessWorkItemFactory
	{
		// Each selection list is projected to its underlying values and copied into an array, so
		// later changes to the configuration's lists do not reach the work item.
		public ModelProcessWorkItem CreateModelProcessWorkItem( Guid modelId, ModelProcessConfiguration configuration, User runAsUser, TriggerInfo triggerInfo )
		{
			var workItem = new ModelProcessWorkItem
			{
				ModelId = modelId,
				ProcessConfiguration =
					new XmlSerializableProcessConfiguration
					{
						AllCompaniesSelected = configuration.AllCompaniesSelected,
						AllDataScriptsSelected = configuration.AllDataScriptsSelected,
						AllDataSourcesSelected = configuration.AllDataSourcesSelected,
						AllPipelinesSelected = configuration.AllPipelinesSelected,
						BackupCube = configuration.BackupCube,
						ExcludeDependencies = configuration.ExcludeDependencies,
						MaterializeResult = configuration.MaterializeResult,
						MaxParallelMaterializeResult = configuration.MaxParallelMaterializeResult,
						MaxParallelMaterializeSource = configuration.MaxParallelMaterializeSource,
						MigrateSourceData = configuration.MigrateSourceData,
						ProcessCube = configuration.ProcessCube,
						ProcessCubeOffline = configuration.ProcessCubeOffline,
						ProcessDataLoadType = configuration.ProcessDataLoadType,
						ProcessWarehouse = configuration.ProcessWarehouse,
						PublishCube = configuration.PublishCube,
						PublishWarehouse = configuration.PublishWarehouse,
						SelectedCompanies = configuration.SelectedCompanies.Select(company => company.Value).ToArray(),
						SelectedDataScriptIds = configuration.SelectedDataScriptIds.Select(id => id.Value).ToArray(),
						SelectedDataSourceIds = configuration.SelectedDataSourceIds.Select(id => id.Value).ToArray(),
						SelectedPipelineIds = configuration.SelectedPipelineIds.Select(id => id.Value).ToArray(),
						SkipPreviouslyMigratedPipelines = configuration.SkipPreviouslyMigratedPipelines,
						RunWarehouseMaintenance = configuration.RunWarehouseMaintenance,
						Reorganize = configuration.Reorganize,
						InheritParallelSettingsFromModel = false
					},
				RunAs = runAsUser,
				TriggerInfo = triggerInfo
			};
			// ProcessConfigurationId is left null here. Unless a caller sets it, two items for the
			// same model from this factory count as conflicting in CanBeQueuedWith.
			return workItem;
		}

		// A scheduled run gets PublishCube, PublishWarehouse, SkipPreviouslyMigratedPipelines,
		// RunWarehouseMaintenance and Reorganize fixed to false.
		public ModelProcessWorkItem CreateModelProcessWorkItem( Guid modelId, IScheduledProcessConfiguration configuration, User runAsUser, TriggerInfo triggerInfo )
		{
			var workItem = new ModelProcessWorkItem
			{
				ModelId = modelId,
				ProcessConfiguration =
					new XmlSerializableProcessConfiguration
					{
						AllCompaniesSelected = configuration.AllCompaniesSelected,
						AllDataScriptsSelected = configuration.AllDataScriptsSelected,
						AllDataSourcesSelected = configuration.AllDataSourcesSelected,
						AllPipelinesSelected = configuration.AllPipelinesSelected,
						BackupCube = configuration.BackupCube,
						ExcludeDependencies = configuration.ExcludeDependencies,
						MaterializeResult = configuration.MaterializeResult,
						MaxParallelMaterializeResult = configuration.MaxParallelMaterializeResult,
						MaxParallelMaterializeSource = configuration.MaxParallelMaterializeSource,
						MigrateSourceData = configuration.MigrateSourceData,
						ProcessCube = configuration.ProcessCube,
						ProcessCubeOffline = configuration.ProcessCubeOffline,
						ProcessDataLoadType = configuration.ProcessDataLoadType,
						ProcessWarehouse = configuration.ProcessWarehouse,
						PublishCube = false,
						PublishWarehouse = false,
						SelectedCompanies = configuration.SelectedCompanies.Select(company => company.Value).ToArray(),
						SelectedDataScriptIds = configuration.SelectedDataScriptIds.Select(id => id.Value).ToArray(),
						SelectedDataSourceIds = configuration.SelectedDataSourceIds.Select(id => id.Value).ToArray(),
						SelectedPipelineIds = configuration.SelectedPipelineIds.Select(id => id.Value).ToArray(),
						SkipPreviouslyMigratedPipelines = false,
						RunWarehouseMaintenance = false,
						Reorganize = false,
						InheritParallelSettingsFromModel = configuration.InheritParallelSettingsFromModel
					},
				RunAs = runAsUser,
				TriggerInfo = triggerInfo
			};

			return workItem;
		}
	}
}
