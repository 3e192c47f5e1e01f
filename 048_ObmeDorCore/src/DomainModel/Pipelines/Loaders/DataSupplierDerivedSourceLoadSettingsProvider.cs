using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The source load settings of one data supplier of a table loader: its cached source schema and the loader's staging
/// schema, with the supplier's own data source's timestamp settings as the default (the newer form of
/// <see cref="DataSupplierDerivedIncrementalSettingsProvider"/>). A supplier with no cached schema is invalid.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSupplierDerivedSourceLoadSettingsProvider) })]
public class DataSupplierDerivedSourceLoadSettingsProvider : IDataSupplierDerivedSourceLoadSettingsProvider
{
    private readonly IDerivedSourceLoadSettingsProvider _derivedSourceLoadSettingsProvider;
    private readonly IFromDataSourceTableLoaderStreamTransformFactory _streamTransformFactory;

    public DataSupplierDerivedSourceLoadSettingsProvider(IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider,
        IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory)
    {
        _derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
        _streamTransformFactory = streamTransformFactory;
    }

    public IDataSupplierDerivedSourceLoadSettingsResult GetDerivedSourceLoadSettings(IFromDataSourceTableLoader loader,
        IVirtualDataSupplier dataSupplier)
    {
        var schemas = loader.DataSupplierSourceTablesSchemas;
        if (!schemas.HasSchema(dataSupplier.DataSource, dataSupplier.TableId))
        {
            return new DataSupplierDerivedSourceLoadSettingsResult(false, dataSupplier, null);
        }
        var schemaSummary = new SourceTableMaterializationSchemas(schemas.GetSchema(dataSupplier.DataSource, dataSupplier.TableId),
            loader.StagingSchema, loader,
            new FromDataSourceLoaderInitialStreamTransform(new DatabaseObjectNameGenerator(new FriendlyNameGenerator())),
            _streamTransformFactory.CreateStreamSchemaTransform(loader));
        var settings = _derivedSourceLoadSettingsProvider.GetSettings(loader, schemaSummary.SourceSchema,
            schemaSummary.StagingSchema, dataSupplier.DataSource.IncrementalLoadSettings);
        return new DataSupplierDerivedSourceLoadSettingsResult(true, dataSupplier, settings);
    }
}

public record DataSupplierDerivedSourceLoadSettingsResult(bool IsDataSupplierValid, IVirtualDataSupplier DataSupplier,
    DerivedSourceLoadSettings Settings) : IDataSupplierDerivedSourceLoadSettingsResult;
