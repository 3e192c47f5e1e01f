/*
 * Adapts the generic loader filter-clause rules to a loader that queries a data source, giving
 * each rule its own validation code and message arguments. Each constructor hands its arguments
 * unchanged to the base rule, which does the checking. The classes here only choose the code,
 * sometimes the severity, and what fills the message. Column-existence rules name the column, the
 * operator rule names the localized operator, and the two data-type rules supply no arguments.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromDataSourceQueryLoaderClauseColumnExistsValidationRule : LoaderClauseColumnExistsValidationRule
{
    public FromDataSourceQueryLoaderClauseColumnExistsValidationRule(IValidationContext validationContext,
        ISourceSchema schema) : base(validationContext, schema)
    {
    }

    public override Enum Code => ValidationCode.SourceFilterClauseMissingColumn;

    /// <summary>
    /// Set to Error here. The operator and data-type rules below do not override Severity, so they
    /// keep whatever their base classes report.
    /// </summary>
    public override Severity Severity => Severity.Error;

    public override IStringFormatArguments MessageArguments
    {
        // The getter reads the clause from the validation context on every access instead of
        // capturing it at construction.
        get { return new StringFormatArguments(ValidationContext.LoaderFilterClause.ColumnName); }
    }
}

internal class FromDataSourceQueryLoaderClauseStringOperatorValidationRule : LoaderClauseStringOperatorValidationRule
{
    public FromDataSourceQueryLoaderClauseStringOperatorValidationRule(IValidationContext validationContext,
        ISourceSchema schema) : base(validationContext, schema)
    {
    }

    public override Enum Code => ValidationCode.SourceFilterClauseColumnOperatorInvalid;

    public override IStringFormatArguments MessageArguments
    {
        // The operator goes through GetLocalized from GarmeFen.Core.Localization before it is
        // placed in the message.
        get { return new StringFormatArguments(ValidationContext.LoaderFilterClause.Operator.GetLocalized()); }
    }
}

internal class FromDataSourceQueryLoaderClauseValueColumnExistsValidationRule :
    LoaderClauseValueColumnExistsValidationRule
{
    public FromDataSourceQueryLoaderClauseValueColumnExistsValidationRule(IValidationContext validationContext,
        ColumnLoaderClauseExpression expression, ISourceSchema schema) : base(validationContext, expression, schema)
    {
    }

    public override Enum Code => ValidationCode.SourceFilterClauseMissingValueColumn;

    public override Severity Severity => Severity.Error;

    public override IStringFormatArguments MessageArguments
    {
        // Names the column referenced by the value expression passed to the constructor, not the
        // clause's own column that the existence rule above uses.
        get { return new StringFormatArguments(Expression.ColumnName); }
    }
}

internal class FromDataSourceQueryLoaderClauseValueColumnDataTypeValidationRule :
    LoaderClauseValueColumnDataTypeValidationRule
{
    public FromDataSourceQueryLoaderClauseValueColumnDataTypeValidationRule(IValidationContext validationContext,
        ColumnLoaderClauseExpression expression, ISourceSchema schema,
        ISourceDataTypeCompatibilityChecker compatibilityChecker) : base(validationContext, expression, schema,
        compatibilityChecker)
    {
    }

    public override Enum Code => ValidationCode.SourceFilterClauseValueColumnDataTypeInvalid;

    public override IStringFormatArguments MessageArguments
    {
        // Returns an empty argument set, so the message for this code takes nothing from the
        // clause or the expression.
        get { return new StringFormatArguments(); }
    }
}

internal class FromDataSourceQueryLoaderClauseValueColumnDataTypeSameValidationRule :
    LoaderClauseValueColumnDataTypeSameValidationRule
{
    public FromDataSourceQueryLoaderClauseValueColumnDataTypeSameValidationRule(IValidationContext validationContext,
        ColumnLoaderClauseExpression expression, ISourceSchema schema,
        ISourceDataTypeCompatibilityChecker compatibilityChecker) : base(validationContext, expression, schema,
        compatibilityChecker)
    {
    }

    public override Enum Code => ValidationCode.SourceFilterClauseValueColumnDataTypeDifferent;

    public override IStringFormatArguments MessageArguments
    {
        get { return new StringFormatArguments(); }
    }
}
