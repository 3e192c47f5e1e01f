/*
 * Checks that a column reference in a relationship clause resolves against a given table schema,
 * and reports an error naming the column when it does not.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class ColumnClauseExpressionExistsValidationRule : IValidationRule
{
    #region Constructors

    public ColumnClauseExpressionExistsValidationRule
        (IValidationContext validationContext, IColumnReference columnReference, IPipelineTableSchema schema)
    {
        _columnReference = columnReference;
        _schema = schema;
        ValidationContext = validationContext;
    }

    #endregion

    #region Fields

    private readonly IColumnReference _columnReference;
    private readonly IPipelineTableSchema _schema;

    #endregion

    #region Public Properties

    public Enum Code => ValidationCode.ColumnClauseExpressionDoesNotExist;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get { return new StringFormatArguments(_columnReference.Name); }
    }

    #endregion

    #region Public Methods

    public bool? Validate()
    {
        // A reference with no ColumnId yields null (not applicable), so this rule only reports
        // references that name a column which then fails to resolve; the missing-column case is
        // left to the HasColumn rule yielded beside it.
        if (_columnReference.ColumnId == null)
        {
            return null;
        }

        return Column != null;
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Resolved again on each access, against the schema passed in at construction.
    /// </summary>
    private IColumn? Column => _columnReference.Resolve(_schema);

    #endregion
}
