/*
 * Records a staging table's materialization summary after materialization, through a repository
 * built over the caller's command executor; nothing happens before materialization.
 */
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Registered with Autofac as one shared instance, resolved through its interface.
/// </summary>
[SingleInstance(As = [typeof(IDataEntryTimestampRepositoryMaterializationUpdater)])]
public class DataEntryTimestampRepositoryMaterializationUpdater : IDataEntryTimestampRepositoryMaterializationUpdater
{
	#region Fields

	private readonly ISourceLoadRepositoryFactory sourceLoadRepositoryFactory;


	#endregion

	#region Constructors
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	public DataEntryTimestampRepositoryMaterializationUpdater(ISourceLoadRepositoryFactory sourceLoadRepositoryFactory)
	{
		this.sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Left empty, so no timestamp work is done before materialization.
	/// </summary>
	public void UpdateTimestampPreMaterialization(IStagingTableMaterializationDefinition materializationDefinition)
	{
	}

	public void UpdateTimestampPostMaterialization(IStagingTableMaterializationDefinition materializationDefinition, ProcessTimeStamp processTimestamp,
		IWarehouseCommandExecutor commandExecutor)
	{
		// A repository is created on each call so that its writes go through the executor passed
		// in by the caller.
		var repo = sourceLoadRepositoryFactory.CreateRepository(commandExecutor);

		// Stores the table's settings summary with the process timestamp, keyed by the staging
		// table id.
		repo.SetMaterializationSummary(
			materializationDefinition.StagingTableId,
			materializationDefinition.StagingTableSettingSummary,
			processTimestamp);
	}


	#endregion
}
