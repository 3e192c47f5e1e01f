/*
 * Holds a loader's data in memory as rows of data-entry cells with their column definitions. Every
 * property reads and writes through one FromDataEntryLoaderState, which is also handed to the base
 * Loader, so both see the same values. The source schema is built from the column list, while the
 * staging schema is delegated to the injected transformer. Per-column update overrides are
 * forwarded to the state's override settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromDataEntryLoader : Loader, IFromDataEntryLoader
{
	#region Private Members

	private readonly FromDataEntryLoaderState State;

	private readonly IFromDataEntryStagingSchemaTransformer StagingSchemaTransformer;

	#endregion


	#region Constructors

	public FromDataEntryLoader(
		FromDataEntryLoaderState state,
		IFromDataEntryStagingSchemaTransformer stagingSchemaTransformer)
		: base(state)
	{
		this.State = state;
		this.StagingSchemaTransformer = stagingSchemaTransformer;
	}

	#endregion

	#region Properties

	public DataEntryCell[][] Data
	{
		get => State.Data;
		set => State.Data = value;
	}

	public IReadOnlyList<DataEntryColumn> Columns
	{
		get => State.Columns;
		// ToList copies the incoming sequence, so later changes to the caller's collection do not
		// reach the stored columns.
		set => State.Columns = value.ToList();
	}

	public IncrementalLoadType DefaultIncrementalType
	{
		get => State.DefaultIncrementalType;
		set => State.DefaultIncrementalType = value;
	}

	public IncrementalLoadType QuickIncrementalType
	{
		get => State.QuickIncrementalType;
		set => State.QuickIncrementalType = value;
	}

	#endregion

	#region IOverridesManager Overrides

	public LoaderColumnUpdateOptions GetOverride(ColumnId columnId) => State.OverrideSettings.GetOverride(columnId);

	public void SetOverride(ColumnId columnId, LoaderColumnUpdateOptions options) => State.OverrideSettings.SetOverride(columnId, options);

	public FromSourceLoaderOverrideSettings OverrideSettings => State.OverrideSettings;

	#endregion

	#region ILoader Implementations

	/// <summary>
	/// Rebuilt on every access, each column mapped with its id, display name and data type.
	/// </summary>
	public override IPipelineTableSchema SourceSchema =>
		new PipelineTableSchema(Columns.Select(c => new Column(c.Id, new DisplayName(c.ColumnName), c.DataType)));

	/// <summary>
	/// The transformer receives this loader itself and is called again on each read.
	/// </summary>
	public override IPipelineTableSchema StagingSchema => StagingSchemaTransformer.GetStagingSchema(this);

	/// <summary>
	/// An empty array, so this loader reports no references to other pipelines.
	/// </summary>
	public override IReadOnlyList<IPipelineReference> PipelineReferences => Array.Empty<IPipelineReference>();

	public object PreviewTableLock => State.PreviewTableLock;

	#endregion
}
