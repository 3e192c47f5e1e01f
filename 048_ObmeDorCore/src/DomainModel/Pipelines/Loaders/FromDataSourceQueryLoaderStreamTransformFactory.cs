using ObmeDor.Core.DomainModel.Pipelines.Results;
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.Relational;

/// <summary>
/// The stream transforms of a query loader (written from its callers and the table loader's sibling; no implementation
/// was in the tree): as the table loader's, without the data-supplier columns and union merge (a query reads one data
/// source): timestamp, overrides, then string truncation and data validation.
/// </summary>
public class FromDataSourceQueryLoaderStreamTransformFactory : IFromDataSourceQueryLoaderStreamTransformFactory
{
    private readonly IInvariantStringToDataTypeConverter invariantStringConverter;

    public FromDataSourceQueryLoaderStreamTransformFactory(IInvariantStringToDataTypeConverter invariantStringConverter)
    {
        this.invariantStringConverter = invariantStringConverter;
    }

    public IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceQueryLoader loader)
        => CreateStreamSchemaTransform(loader.OverrideSettings);

    public IStreamSchemaTransform CreateStreamSchemaTransform(IFromDataSourceQueryLoaderState loader)
        => CreateStreamSchemaTransform(loader.OverrideSettings);

    private static IStreamSchemaTransform CreateStreamSchemaTransform(ILoaderOverrideProvider overrideSettings)
        => new CompositeStreamSchemaTransform(
            new AddTimestamp(),
            new LoaderOverrideTransform(overrideSettings)
        );

    public IStreamProcessTransform CreateStreamProcessTransform(IFromDataSourceQueryLoader loader, IPipelineTableSchema sourceSchema, ILogger logger)
    {
        var validationColumnsProvider = new DataValidationColumnsProvider(loader.OverrideSettings, sourceSchema,
            loader.DataSource.Resolve().Capabilities.HasUntrustworthyDataTypes);

        return new CompositeStreamProcessTransform(
            new AddTimestamp(),
            new LoaderOverrideTransform(loader.OverrideSettings),
            new TruncateStrings(logger),
            new DataValidationTransform(invariantStringConverter, validationColumnsProvider.ColumnsToValidate())
        );
    }
}
