/*
 * Adapts the generic filter-clause rules to a loader that reads a data source table through
 * virtual data suppliers, and adds a rule checking that the loader holds a schema for each
 * supplier. Most rules keep the supplier they check against and add its table name and data source
 * name to the message, after the column name where there is one. Rules about the primary supplier
 * report an Error, while the matching rules for an additional supplier report a Warning. The
 * schema rule compares the supplier schemas stored on the loader with the suppliers the provider
 * computes for that same loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

/// <summary>
/// Runs the same base column check as the additional-supplier variant below, but for the primary
/// supplier, and reports Error.
/// </summary>
internal class FromDataSourceTableLoaderClauseColumnExistsInPrimaryDataSupplierValidationRule :
    LoaderClauseColumnExistsValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseColumnExistsInPrimaryDataSupplierValidationRule(
        IValidationContext validationContext, ISourceSchema schema, IVirtualDataSupplier dataSupplier) : base(
        validationContext, schema)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClausePrimaryDataSupplierMissingColumn;

    public override Severity Severity => Severity.Error;

    public override IStringFormatArguments MessageArguments
    {
        get
        {
            // The arguments are positional: column name first, then the supplier's table, then its
            // data source name. Reordering the Add calls changes which value each placeholder
            // receives.
            return new StringFormatArguments(ValidationContext.LoaderFilterClause.ColumnName)
                .Add(_dataSupplier.TableId.Table)
                .Add(_dataSupplier.DataSource.Name);
        }
    }
}

internal class FromDataSourceTableLoaderClauseColumnExistsInAdditionalDataSupplierValidationRule :
    LoaderClauseColumnExistsValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseColumnExistsInAdditionalDataSupplierValidationRule(
        IValidationContext validationContext, ISourceSchema schema, IVirtualDataSupplier dataSupplier) : base(
        validationContext, schema)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClauseAdditionalDataSupplierMissingColumn;

    /// <summary>
    /// A column missing from an additional supplier is only a Warning, unlike the Error reported
    /// for the primary supplier.
    /// </summary>
    public override Severity Severity => Severity.Warning;

    public override IStringFormatArguments MessageArguments
    {
        get
        {
            return new StringFormatArguments(ValidationContext.LoaderFilterClause.ColumnName)
                .Add(_dataSupplier.TableId.Table).Add(_dataSupplier.DataSource.Name);
        }
    }
}

/// <summary>
/// Checks that every stored supplier schema is valid and that the stored suppliers match, one for
/// one, the suppliers the provider returns for the loader.
/// </summary>
internal class FromDataSourceTableLoaderDataSupplierSchemasExistValidationRule : IValidationRule
{
    private readonly IFromDataSourceTableLoader _loader;

    private readonly IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;

    public FromDataSourceTableLoaderDataSupplierSchemasExistValidationRule(IValidationContext validationContext,
        IFromDataSourceTableLoader loader, IVirtualDataSuppliersProvider dataSuppliersProvider)
    {
        _loader = loader;
        _virtualDataSuppliersProvider = dataSuppliersProvider;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.SourceTableSchemasMissing;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // Any invalid schema fails the rule at once, before the provider is asked for suppliers.
        if (_loader.DataSupplierSourceTablesSchemas.InvalidSchemas.Any())
        {
            return false;
        }

        // Both sequences are materialised with ToList, so the count comparison and the Difference
        // call work on the same snapshot instead of enumerating twice.
        var allDataSuppliers =
            _virtualDataSuppliersProvider.GetVirtualDataSuppliers(_loader)
                .ToList();
        var loaderDataSuppliers = LoaderDataSuppliers().ToList();
        // The count comparison catches a supplier without a schema, or a schema for an extra
        // supplier. For example, 2 stored schemas against 3 provider suppliers gives false, and
        // Difference is never called because && stops at the first false operand. When the counts
        // are equal, the rule passes only if Difference yields nothing.
        return loaderDataSuppliers.Count == allDataSuppliers.Count &&
               !loaderDataSuppliers.Difference(allDataSuppliers).Any();
    }

    private IEnumerable<IVirtualDataSupplier> LoaderDataSuppliers()
    {
        // Lazily projects each stored schema to its DataSupplier; Validate materialises the
        // result.
        return _loader.DataSupplierSourceTablesSchemas.Schemas.Select(s => s.DataSupplier);
    }
}

/// <summary>
/// Adds the column's friendly data type name and the localized operator to the message, showing
/// which type the operator was rejected for.
/// </summary>
internal class FromDataSourceTableLoaderClauseStringOperatorValidationRule : LoaderClauseStringOperatorValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;
    private readonly IFriendlySourceDataTypeNameProvider _friendlyDataTypeNameProvider;
    /// <summary>
    /// Kept here as well as in the base so the message can look up the type of the clause's column.
    /// </summary>
    private readonly ISourceSchema _schema;

    public FromDataSourceTableLoaderClauseStringOperatorValidationRule(IValidationContext validationContext,
        ISourceSchema schema, IVirtualDataSupplier dataSupplier,
        IFriendlySourceDataTypeNameProvider friendlyDataTypeNameProvider) : base(validationContext, schema)
    {
        _dataSupplier = dataSupplier;
        _friendlyDataTypeNameProvider = friendlyDataTypeNameProvider;
        _schema = schema;
    }

    public override Enum Code => ValidationCode.SourceFilterClauseColumnOperatorInvalidInDataSupplier;

    public override IStringFormatArguments MessageArguments
    {
        get
        {
            // Positional order: column, table, data source name, friendly type name, localized
            // operator.
            return new StringFormatArguments(ValidationContext.LoaderFilterClause.ColumnName)
                .Add(_dataSupplier.TableId.Table).Add(_dataSupplier.DataSource.Name).Add(ColumnFriendlyTypeName)
                .Add(ValidationContext.LoaderFilterClause.Operator.GetLocalized());
        }
    }

    /// <summary>
    /// Resolved only when MessageArguments is read. It looks up the clause's column name in the
    /// schema given to the constructor and turns that column's DataType into a friendly name.
    /// </summary>
    private string ColumnFriendlyTypeName
    {
        get
        {
            var columnName = ValidationContext.LoaderFilterClause.ColumnName;
            var column = _schema.GetColumn(columnName);
            return _friendlyDataTypeNameProvider.GenerateDataTypeName(column.DataType);
        }
    }
}

internal class FromDataSourceTableLoaderClauseValueColumnExistsInAdditionalDataSupplierValidationRule :
    LoaderClauseValueColumnExistsValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseValueColumnExistsInAdditionalDataSupplierValidationRule(
        IValidationContext validationContext, ColumnLoaderClauseExpression expression, ISourceSchema schema,
        IVirtualDataSupplier dataSupplier) : base(validationContext, expression, schema)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClauseAdditionalDataSupplierMissingValueColumn;

    /// <summary>
    /// Warning for an additional supplier; the primary-supplier counterpart below reports Error.
    /// </summary>
    public override Severity Severity => Severity.Warning;

    public override IStringFormatArguments MessageArguments
    {
        get
        {
            // Uses the value expression's column name, not the clause's column.
            return new StringFormatArguments(Expression.ColumnName).Add(_dataSupplier.TableId.Table)
                .Add(_dataSupplier.DataSource.Name);
        }
    }
}

internal class FromDataSourceTableLoaderClauseValueColumnExistsInPrimaryDataSupplierValidationRule :
    LoaderClauseValueColumnExistsValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseValueColumnExistsInPrimaryDataSupplierValidationRule(
        IValidationContext validationContext, ColumnLoaderClauseExpression expression, ISourceSchema schema,
        IVirtualDataSupplier dataSupplier) : base(validationContext, expression, schema)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClausePrimaryDataSupplierMissingValueColumn;

    public override Severity Severity => Severity.Error;

    public override IStringFormatArguments MessageArguments
    {
        get
        {
            return new StringFormatArguments(Expression.ColumnName).Add(_dataSupplier.TableId.Table)
                .Add(_dataSupplier.DataSource.Name);
        }
    }
}

internal class FromDataSourceTableLoaderClauseValueColumnDataTypeValidationRule :
    LoaderClauseValueColumnDataTypeValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseValueColumnDataTypeValidationRule(IValidationContext validationContext,
        ColumnLoaderClauseExpression expression, ISourceSchema schema, IVirtualDataSupplier dataSupplier,
        ISourceDataTypeCompatibilityChecker compatibilityChecker) : base(validationContext, expression, schema,
        compatibilityChecker)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClauseValueColumnDataTypeInvalidForDataSupplier;

    public override IStringFormatArguments MessageArguments
    {
        // Supplies only the supplier's table and data source name; the message does not name the
        // column.
        get { return new StringFormatArguments(_dataSupplier.TableId.Table).Add(_dataSupplier.DataSource.Name); }
    }
}

internal class FromDataSourceTableLoaderClauseValueColumnDataTypeSameValidationRule :
    LoaderClauseValueColumnDataTypeSameValidationRule
{
    private readonly IVirtualDataSupplier _dataSupplier;

    public FromDataSourceTableLoaderClauseValueColumnDataTypeSameValidationRule(IValidationContext validationContext,
        ColumnLoaderClauseExpression expression, ISourceSchema schema, IVirtualDataSupplier dataSupplier,
        ISourceDataTypeCompatibilityChecker compatibilityChecker) : base(validationContext, expression, schema,
        compatibilityChecker)
    {
        _dataSupplier = dataSupplier;
    }

    public override Enum Code => ValidationCode.SourceFilterClauseValueColumnDataTypeDifferentForDataSupplier;

    public override IStringFormatArguments MessageArguments
    {
        // Same argument shape as the data-type rule above: table, then data source name.
        get { return new StringFormatArguments(_dataSupplier.TableId.Table).Add(_dataSupplier.DataSource.Name); }
    }
}
