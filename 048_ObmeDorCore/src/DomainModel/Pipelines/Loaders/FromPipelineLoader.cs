/*
 * Loads from another pipeline: it resolves the source pipeline reference, clones that pipeline's
 * columns into a schema cached in state, and tracks which columns are selected. The source and
 * staging schema getters fill the cache on first use and return empty schemas on any exception not
 * marked AlwaysThrow. A refresh rebuilds the cache and the system-column set. It moves selections
 * onto columns whose display name stays the same but whose id changes, and when nothing is cached
 * and no selection exists it selects every column. IsSourceSchemaFresh compares the cached state
 * with a fresh read of the source pipeline.
 */
using System.Diagnostics.CodeAnalysis;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class FromPipelineLoader :
    Loader,
    IFromPipelineLoader
{
    private readonly IFromPipelineLoaderState _state;
    private readonly IPipelineReferenceFactory _pipelineReferenceFactory;
    private readonly ILoaderSystemColumnsProvider _loaderSystemColumnsProvider;


    public FromPipelineLoader(IFromPipelineLoaderState state, IPipelineReferenceFactory pipelineReferenceFactory,
        ILoaderSystemColumnsProvider loaderSystemColumnsProvider)
        : base(state)
    {
        _state = state;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _loaderSystemColumnsProvider = loaderSystemColumnsProvider;
        
    }

    /// <summary>
    /// On first read with no selection, every source column is selected. Reading SourceSchema here
    /// may itself trigger a refresh that sets a selection, which this call then replaces with an
    /// equivalent one.
    /// </summary>
    public ColumnSelection ColumnSelection
    {
        get
        {
            if (_state.ColumnSelection == null)
            {
                SetInitialColumnSelection(SourceSchema.Columns.Select(c => c.Id));
            }

            return _state.ColumnSelection;
        }
    }

    /// <summary>
    /// Always replaces any existing selection with a new one holding exactly the given ids.
    /// </summary>
    private void SetInitialColumnSelection(IEnumerable<ColumnId> selectedColumns)
    {
        _state.ColumnSelection = new ColumnSelection();

        foreach (var columnId in selectedColumns)
        {
            _state.ColumnSelection.AddColumn(columnId);
        }
    }

    public IPipelineReference SourcePipeline => _pipelineReferenceFactory.CreatePipelineReference(_state.SourcePipelineReference);

    public void SetSourcePipeline(IPipelineReferenceState pipeline)
    {
        _state.SourcePipelineReference = pipeline;
    }

    public IncrementalLoadType DefaultIncrementalType
    {
        get => _state.DefaultIncrementalType;
        set => _state.DefaultIncrementalType = value;
    }

    public IncrementalLoadType QuickIncrementalType
    {
        get => _state.QuickIncrementalType;
        set => _state.QuickIncrementalType = value;
    }

    /// <summary>
    /// The cache lives in state, so it persists with the state rather than with this loader
    /// instance.
    /// </summary>
    private IPipelineTableSchema? CachedSourceSchema
    {
        get => _state.CachedSourceSchema;
        set => _state.CachedSourceSchema = value;
    }

    public HashSet<ColumnId>? SourceSystemColumns
    {
        get => _state.SourceSystemColumns;
        private set => _state.SourceSystemColumns = value;
    }

    /// <summary>
    /// Fills the cache if it is empty, then keeps only the cached columns that are selected. Errors
    /// other than AlwaysThrow give an empty schema instead of propagating.
    /// </summary>
    public override IPipelineTableSchema StagingSchema
    {
        get
        {
            try
            {
                if (CachedSourceSchema == null)
                {
                    RefreshInputSchemaInner();
                }

                return new PipelineTableSchema(SelectedColumns);
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                return new PipelineTableSchema();
            }
        }
    }

    /// <summary>
    /// Empty when nothing is cached. The column order follows the cached schema, not the order of
    /// selection.
    /// </summary>
    private IEnumerable<IColumn> SelectedColumns =>
        CachedSourceSchema?.Columns.Where(c => ColumnSelection?.ContainsColumn(c.Id) ?? false) ?? new List<IColumn>();

    public override IPipelineTableSchema SourceSchema
    {
        get
        {
            try
            {
                if (CachedSourceSchema == null)
                {
                    RefreshInputSchemaInner();
                }

                return CachedSourceSchema;
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                return new PipelineTableSchema();
            }
        }
    }

    /// <summary>
    /// Exactly one dependency: the source pipeline.
    /// </summary>
    public override IReadOnlyList<IPipelineReference> PipelineReferences => [SourcePipeline];

    /// <summary>
    /// The refresh runs synchronously and returns a completed task. Unlike the schema getters, it
    /// lets exceptions reach the caller.
    /// </summary>
    public Task RefreshInputSchema(ILogger logger, CancellationToken cancellationToken)
    {
        RefreshInputSchemaInner();
        return Task.CompletedTask;
    }
    
    [MemberNotNull(nameof(CachedSourceSchema))]
    private void RefreshInputSchemaInner()
    {
        // The previous cache is kept so that selections can be remapped by name after the rebuild.
        var originalSchema = CachedSourceSchema;
        
        CachedSourceSchema = new PipelineTableSchema(SourceColumns());
        SourceSystemColumns = DataSourceSystemColumns();

        // With a previous schema, selections are remapped. With none and no selection, all columns
        // are selected. With none but an existing selection, that selection is left as is.
        if (originalSchema != null)
        {
            UpdateColumnSelectionsWithMatchingNames(originalSchema, CachedSourceSchema);
        }
        else if (_state.ColumnSelection == null)
        {
            SetInitialColumnSelection(SourceSchema.Columns.Select(c => c.Id));
        }
    }

    /// <summary>
    /// When a column keeps its display name but gets a new id, its selection moves to the new id.
    /// Example: "Amount" changing from id A to B removes A and adds B. The swap runs only if A was
    /// selected.
    /// </summary>
    private void UpdateColumnSelectionsWithMatchingNames(
        IPipelineTableSchema previousSchema,
        IPipelineTableSchema newSchema)
    {
        // Columns with no name match in the old schema, or whose old id was not selected, are left
        // unselected.
        foreach (var newColumn in newSchema.Columns)
        {
            if (previousSchema.GetColumnByName(newColumn.Name.Display) is { } 
                columnInOldSchema
                && columnInOldSchema.Id != newColumn.Id
                && ColumnSelection.ContainsColumn(columnInOldSchema.Id))
            {
                ColumnSelection.RemoveColumn(columnInOldSchema.Id);
                ColumnSelection.AddColumn(newColumn.Id);
            }
        }
    }

    /// <summary>
    /// True when every selected cached column is still in the source and the system-column sets
    /// match exactly. With no columns selected, the first test passes trivially.
    /// </summary>
    public bool IsSourceSchemaFresh
    {
        get
        {
            var sourceColumns = SourceColumns().ToList();
            var dataSourceSystemColumns = DataSourceSystemColumns();

            return SelectedColumns.All(c => sourceColumns.Contains(c)) &&
                   SourceSystemColumns.SetEquals(dataSourceSystemColumns);
        }
    }

    /// <summary>
    /// Each call resolves the source pipeline again and clones its columns.
    /// </summary>
    private IEnumerable<IColumn> SourceColumns() =>
        SourcePipeline.Resolve().Schema.Columns.Select(c => c.Clone());

    /// <summary>
    /// Each system column becomes a ColumnId through its string form, and duplicates collapse in
    /// the set.
    /// </summary>
    private HashSet<ColumnId> DataSourceSystemColumns() =>
        _loaderSystemColumnsProvider.GetSystemColumns(SourcePipeline.Resolve().Loader)
            .Select(c => new ColumnId(c.ToString()))
            .ToHashSet();
}
