/*
 * Holds the settings of a processing run as flat properties. Each property is required, so an
 * object initializer must set all of them. Pipelines, data scripts and data sources each pair an
 * array of Guid ids with an "All" flag, and companies pair string names with one. Parallel limits
 * for source and result materialization sit beside a flag naming the model as their source.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Processing;

public class XmlSerializableProcessConfiguration
{
  public required bool PublishWarehouse { get; set; }

  public required bool PublishCube { get; set; }

  public required ProcessDataLoadType ProcessDataLoadType { get; set; }

  public required bool MigrateSourceData { get; set; }

  public required bool ExcludeDependencies { get; set; }

  public required bool MaterializeResult { get; set; }

  public required bool ProcessCubeOffline { get; set; }

  public required bool BackupCube { get; set; }

  public required bool ProcessCube { get; set; }

  public required bool ProcessWarehouse { get; set; }

  public required int MaxParallelMaterializeResult { get; set; }

  public required int MaxParallelMaterializeSource { get; set; }

  public required bool InheritParallelSettingsFromModel { get; set; }

  public required Guid[] SelectedPipelineIds { get; set; }

  public required bool AllPipelinesSelected { get; set; }

  public required Guid[] SelectedDataScriptIds { get; set; }

  public required bool AllDataScriptsSelected { get; set; }

  public required Guid[] SelectedDataSourceIds { get; set; }

  public required bool AllDataSourcesSelected { get; set; }

  public required string[] SelectedCompanies { get; set; }

  public required bool AllCompaniesSelected { get; set; }

  public required bool SkipPreviouslyMigratedPipelines { get; set; }

  public required bool RunWarehouseMaintenance { get; set; }

  public required bool Reorganize { get; set; }
}
