/*
 * Builds the ordered transform chains applied to streams from a data source table loader: schema
 * transforms describe the resulting columns, and process transforms act on the rows. Normal loads
 * add a timestamp, data supplier columns and loader overrides, and the row chain also merges union
 * sources, truncates strings and validates values. Delete loads skip the timestamp and data
 * supplier steps.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;

/// <summary>
/// Registered as a single shared instance exposed only through its interface; its only field is the
/// injected converter, set once in the constructor.
/// </summary>
[SingleInstance(As = [typeof(IFromDataSourceTableLoaderStreamTransformFactory)])]
public class FromDataSourceTableLoaderStreamTransformFactory : IFromDataSourceTableLoaderStreamTransformFactory
{
    private readonly IInvariantStringToDataTypeConverter invariantStringConverter;

    public FromDataSourceTableLoaderStreamTransformFactory(IInvariantStringToDataTypeConverter invariantStringConverter)
    {
        this.invariantStringConverter = invariantStringConverter;
    }

    public IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceTableLoader loader)
        => CreateStreamSchemaTransform(loader.OverrideSettings);

    public IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceTableLoaderState loader)
        => CreateStreamSchemaTransform(loader.OverrideSettings);

    /// <summary>
    /// Both public schema overloads end here, so loaders and loader states get the same chain built
    /// from their override settings.
    /// </summary>
    private static IStreamSchemaTransform CreateStreamSchemaTransform(ILoaderOverrideProvider overrideSettings)
        => new CompositeStreamSchemaTransform(
            new AddTimestamp(),
            new DataSupplierSchemaTransform(new DataSupplierTransformSchema()),
            new LoaderOverrideTransform(overrideSettings)
        );

    public IStreamProcessTransform CreateStreamProcessTransform(IFromDataSourceTableLoader loader, IDataSupplier dataSupplier,
        IPipelineTableSchema sourceSchema, ILogger logger)
    {
        // Which columns get validated depends on the override settings, the source schema and
        // whether the supplier's data source reports untrustworthy data types.
        var validationColumnsProvider = new DataValidationColumnsProvider(loader.OverrideSettings, sourceSchema,
            dataSupplier.DataSource.Capabilities.HasUntrustworthyDataTypes);

        return new CompositeStreamProcessTransform(
            new AddTimestamp(),
            new DataSupplierProcessTransform(dataSupplier, new DataSupplierTransformSchema()),
            new SourceUnionMergeSchemaTransform(loader),
            new LoaderOverrideTransform(loader.OverrideSettings),
            new TruncateStrings(logger),
            new DataValidationTransform(invariantStringConverter, validationColumnsProvider.ColumnsToValidate())
        );
    }

    /// <summary>
    /// For deletes the schema chain applies only the overrides, while the row chain below also runs
    /// union merge, truncation and validation.
    /// </summary>
    public IStreamSchemaTransform CreateStreamSchemaTransformForDeletes(IFromDataSourceTableLoader loader)
        => new LoaderOverrideTransform(loader.OverrideSettings);

    public IStreamProcessTransform CreateStreamProcessTransformForDeletes(IFromDataSourceTableLoader loader, IDataSupplier dataSupplier,
        IPipelineTableSchema sourceSchema, ILogger logger)
    {
        var validationColumnsProvider = new DataValidationColumnsProvider(loader.OverrideSettings, sourceSchema,
            dataSupplier.DataSource.Capabilities.HasUntrustworthyDataTypes);

        return new CompositeStreamProcessTransform(
            new SourceUnionMergeSchemaTransform(loader),
            new LoaderOverrideTransform(loader.OverrideSettings),
            new TruncateStrings(logger),
            new DataValidationTransform(invariantStringConverter, validationColumnsProvider.ColumnsToValidate())
        );
    }
}
