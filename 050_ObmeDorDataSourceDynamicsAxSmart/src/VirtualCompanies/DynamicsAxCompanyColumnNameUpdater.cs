/*
 * Gives the Dynamics AX company column of a pipeline a display name that includes the name of the
 * table collection holding the pipeline's primary source table. UpdateCompanyColumnNames looks up
 * that table collection asynchronously and stops if there is none. It then gets the company column
 * from a provider built for this pipeline and data source. The rename goes ahead only when a
 * company column exists and the loader has no display-name override for it yet. The new name
 * formats only the display part, keeps the database part, and is applied through a
 * DatabaseObjectNameOverrideUpdater bound to the same pipeline.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;

public class DynamicsAxCompanyColumnNameUpdater
{
    private readonly IDynamicsAxTableCollections _tableCollectionsProvider;
    private readonly IChangeColumnNameUpdater _changeColumnNameUpdater;
    private readonly ILoaderCompanyColumnProviderFactory _companyColumnProviderFactory;

    public DynamicsAxCompanyColumnNameUpdater(IDynamicsAxTableCollections tableCollectionsProvider,
        IChangeColumnNameUpdater changeColumnNameUpdater,
        ILoaderCompanyColumnProviderFactory companyColumnProviderFactory)
    {
        _tableCollectionsProvider = tableCollectionsProvider;
        _changeColumnNameUpdater = changeColumnNameUpdater;
        _companyColumnProviderFactory = companyColumnProviderFactory;
    }

    public async Task UpdateCompanyColumnNames(IPipeline<IFromDataSourceTableLoader> pipeline,
        IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        var tableCollection = await TableCollection(pipeline, dataSource, cancellationToken).ConfigureAwait(false);
        if (tableCollection is null)
        {
            return;
        }

        var companyColumn = _companyColumnProviderFactory.Create(pipeline, dataSource).GetCompanyColumn();
        if (ShouldUpdateCompanyColumnName(pipeline, companyColumn))
        {
            UpdateCompanyColumnName(pipeline, companyColumn, tableCollection);
        }
    }

    private Task<TableCollection?> TableCollection(IPipeline<IFromDataSourceTableLoader> pipeline,
        IConfiguredDataSource dataSource, CancellationToken cancellationToken) =>
        _tableCollectionsProvider.GetTableCollection(dataSource, pipeline.Loader.PrimarySourceTable,
            cancellationToken);

    /// <summary>
    /// NotNullWhen(true) lets callers treat the column as non-null after a true result. A missing
    /// override, missing name options or a null display all count as no override, so a display name
    /// that is already set is left unchanged.
    /// </summary>
    private static bool ShouldUpdateCompanyColumnName(IPipeline<IFromDataSourceTableLoader> pipeline,
        [NotNullWhen(true)] IColumn? companyColumn) =>
        companyColumn != null &&
        pipeline.Loader.GetOverride(companyColumn.Id)?.NameUpdateOptions?.Display == null;

    private void UpdateCompanyColumnName(IPipeline<IFromDataSourceTableLoader> pipeline, IColumn companyColumn,
        TableCollection tableCollection)
    {
        var databaseName = GetNameOverride(companyColumn, tableCollection);

        // The updater is created per call because it holds the pipeline it works on.
        var databaseObjectNameOverrideUpdater =
            new DatabaseObjectNameOverrideUpdater(_changeColumnNameUpdater, pipeline);
        databaseObjectNameOverrideUpdater.SetNameOverride(databaseName, companyColumn.Id);
    }

    /// <summary>
    /// Only the display part is replaced; the database part is copied from the column, so the
    /// database-side name stays as it was.
    /// </summary>
    private static IDatabaseObjectName GetNameOverride(IColumn companyColumn, TableCollection tableCollection) =>
        new DatabaseObjectName(GetVirtualCompanyColumnName(companyColumn.Name.Display, tableCollection.Name),
            companyColumn.Name.Database);

    private static DisplayName GetVirtualCompanyColumnName(DisplayName companyColumnName, string tableCollectionName) =>
        new(DynamicsAxSmartText.VirtualCompanyColumnNameFormat.FormatWith(companyColumnName, tableCollectionName));
}
