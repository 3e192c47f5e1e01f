/*
 * Reports an error when a loader's source table is missing from the source tables known to its
 * data source. When the data source is disabled, the rule reports the check as not applicable
 * instead. The reference is resolved on each Validate call. The message shows the formatted table
 * name and then the data source name.
 */
using System;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class TableExistsInDataSourceValidationRule : IValidationRule {
    public TableExistsInDataSourceValidationRule(IValidationContext validationContext,
                                                 VirtualTableId sourceTable,
                                                 IDataSourceReference dataSource) {
        _sourceTable      = sourceTable;
        _dataSource       = dataSource;
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.SourceTableDoesntExistInDataSource;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    /// <summary>
    /// Arguments come in this order: the formatted table name, then the data source name from the
    /// unresolved reference.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(FormatForValidationMessage(_sourceTable)).Add(_dataSource.Name);

    public bool? Validate() {
        IConfiguredDataSource dataSource = _dataSource.Resolve();

        // A table that is found passes whether or not the data source is enabled.
        if (dataSource.SourceTables.ContainsTable(_sourceTable)) {
            return true;
        }

        // if data source is disabled then don't validate against the source tables, since it hasn't been refreshed.
        return dataSource.Enabled ? false : null;
    }

    /// <summary>
    /// The schema is left out when it is null or empty. Schema dbo with table Orders gives
    /// "dbo.Orders", and no schema gives "Orders".
    /// </summary>
    private static string FormatForValidationMessage(VirtualTableId tableId) =>
        tableId.Schema.IsNullOrEmpty() ? tableId.Table : $"{tableId.Schema}.{tableId.Table}";

    private readonly VirtualTableId _sourceTable;
    private readonly IDataSourceReference _dataSource;
}
