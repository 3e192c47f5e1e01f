/*
 * Rule checking that a table used by a loader is found in the loader's data source or in one of
 * its additional data sources. The result is left undecided when a disabled source might hold the
 * table.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

class TableExistsInLoaderDataSourcesValidationRule : IValidationRule
{
    readonly VirtualTableId _sourceTable;
    readonly IFromDataSourceTableLoader _loader;

    public TableExistsInLoaderDataSourcesValidationRule(IValidationContext validationContext, VirtualTableId sourceTable, IFromDataSourceTableLoader loader)
    {
        _sourceTable = sourceTable;
        _loader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.SourceTableDoesntExistInAnyDataSources;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments(FormatForValidationMessage(_sourceTable));

    static string FormatForValidationMessage(VirtualTableId tableId)
    {
        if (!tableId.Schema.IsNullOrEmpty())
            return $"{tableId.Schema}.{tableId.Table}";

        return tableId.Table;
    }

    /// <summary>
    /// The primary source is searched first, then each additional source; any match returns true.
    /// </summary>
    public bool? Validate()
    {
        var dataSource = _loader.DataSource.Resolve();

        if (dataSource.SourceTables.ContainsTable(_sourceTable))
            return true;

        if (dataSource.AdditionalDataSources.Any(d => d.SourceTables.ContainsTable(_sourceTable)))
            return true;

        // Append adds the primary source to the additional ones, so false is returned only when
        // every source, the primary included, is enabled. If any source is disabled, the result is
        // null. For example, with two additional sources, one of them disabled, and no match, the
        // table may be in that disabled source.
        if (!dataSource.AdditionalDataSources.Append(dataSource).Any(d => !d.Enabled))
            return false;

        return null;
    }
}
