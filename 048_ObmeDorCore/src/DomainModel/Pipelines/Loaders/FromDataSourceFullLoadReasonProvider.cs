using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Why a data-source loader's staging table must be fully reloaded this run, through its data-entry sibling
/// (FromDataEntryFullLoadReasonProvider), whose rules are the same: a full refresh asked for this run, else the reason the source load
/// repository recorded (table newly created or recreated), else a staging table not wholly materialized; null lets
/// SourceLoadPlanResolver follow the load settings. Written from its caller (no file held it).
/// </summary>
public class FromDataSourceFullLoadReasonProvider : IFromDataSourceFullLoadReasonProvider
{
    private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;

    public FromDataSourceFullLoadReasonProvider(ISourceLoadRepositoryFactory sourceLoadRepositoryFactory)
    {
        _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
    }

    public Task<IFullLoadReason> GetFullLoadReason(IPipeline<IFromDataSourceLoader> pipeline, DerivedSourceLoadSettings sourceLoadSettings,
        ISourceTableMaterializationDefinition materializationDefinition, ProcessOptions processOptions, IWarehouseCommandExecutor commandExecutor,
        CancellationToken cancellationToken)
        => Task.FromResult(new FromDataEntryFullLoadReasonProvider(_sourceLoadRepositoryFactory, processOptions)
            .GetFullLoadReason(materializationDefinition, commandExecutor, cancellationToken));
}
