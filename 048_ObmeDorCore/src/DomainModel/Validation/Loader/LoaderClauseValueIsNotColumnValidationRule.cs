/*
 * Rule that fails a loader clause whose value is a column reference when the data source cannot
 * compare columns with columns.
 */
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

public class LoaderClauseValueIsNotColumnValidationRule : IValidationRule
{
    readonly LoaderClause _loaderClause;
    readonly IDataSourceCapabilities _dataSourceCapabilities;

    public LoaderClauseValueIsNotColumnValidationRule(IValidationContext validationContext, LoaderClause sourceClause, IDataSourceCapabilities capabilities)
    {
        _loaderClause = sourceClause;
        _dataSourceCapabilities = capabilities;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.SourceFilterClauseValueIsColumn;

    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        var valueExpression = _loaderClause.ValueExpression;

        // A clause with no value expression returns null, so the rule is left undecided.
        if (valueExpression == null)
            return null;

        // Match picks one branch by the kind of value. Literal and parameter values always pass. A
        // column value passes only if the data source capabilities allow column-to-column
        // comparison.
        return valueExpression.Match(
            column => _dataSourceCapabilities.CanCompareColumnsWithColumns,
            literal => true,
            parameter => true
        );
    }
}
