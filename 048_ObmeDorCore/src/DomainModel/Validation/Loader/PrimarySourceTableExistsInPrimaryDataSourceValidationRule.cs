/*
 * Rule checking that a table loader's primary source table is among the tables of the loader's own
 * resolved data source. Additional data sources are not searched.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

class PrimarySourceTableExistsInPrimaryDataSourceValidationRule : IValidationRule
{
    readonly IFromDataSourceTableLoader _loader;

    public PrimarySourceTableExistsInPrimaryDataSourceValidationRule(IValidationContext validationContext, IFromDataSourceTableLoader loader)
    {
        _loader = loader;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.PrimarySourceTableMustExistInPrimaryDataSource;
    public Severity Severity => Severity.Error;
    public IValidationContext ValidationContext { get; }
    /// <summary>
    /// The arguments are the formatted table name followed by the data source name.
    /// </summary>
    public IStringFormatArguments MessageArguments => new StringFormatArguments(FormatForValidationMessage(_loader.PrimarySourceTable))
        .Add(_loader.DataSource.Name);

    /// <summary>
    /// Adds the schema in front of the table when one is set. Schema sales with table orders gives
    /// sales.orders, and a table with no schema gives orders alone.
    /// </summary>
    static string FormatForValidationMessage(VirtualTableId tableId)
    {
        if (!tableId.Schema.IsNullOrEmpty())
            return $"{tableId.Schema}.{tableId.Table}";

        return tableId.Table;
    }

    public bool? Validate() => _loader.DataSource.Resolve().SourceTables.ContainsTable(_loader.PrimarySourceTable);
}
