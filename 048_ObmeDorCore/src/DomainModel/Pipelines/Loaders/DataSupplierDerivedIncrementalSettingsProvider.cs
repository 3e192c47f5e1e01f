/*
 * Derives incremental load settings for one virtual data supplier of a table loader. The
 * supplier's source schema is looked up in the loader's supplier schemas. If it is missing, an
 * invalid result is returned. Otherwise the schema is combined with the loader's staging schema
 * and two stream transforms, and the resulting source and staging schemas go to the derived
 * settings provider. Callers must read IsDataSupplierValid before Settings, because the invalid
 * result throws on Settings.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] {typeof(IDataSupplierDerivedIncrementalSettingsProvider)})]
    public class DataSupplierDerivedIncrementalSettingsProvider : IDataSupplierDerivedIncrementalSettingsProvider
    {
        private IDerivedIncrementalLoadSettingsProvider derivedIncrementalLoadSettingsProvider;
        private IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory;

        public DataSupplierDerivedIncrementalSettingsProvider(IDerivedIncrementalLoadSettingsProvider derivedIncrementalLoadSettingsProvider, IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory)
        {
            this.derivedIncrementalLoadSettingsProvider = derivedIncrementalLoadSettingsProvider;
            this.streamTransformFactory = streamTransformFactory;
        }

        public IDataSupplierDerivedIncrementalSettingsResult GetDerivedIncrementalLoadSettings(IFromDataSourceTableLoader loader, IVirtualDataSupplier dataSupplier, IncrementalLoadTimestampColumnSettings primaryDataSourceIncrementalSettings)
        {
            var schemas = loader.DataSupplierSourceTablesSchemas;
            // A supplier with no registered schema yields an invalid result rather than an
            // exception, so a caller mapping over many suppliers still gets a result for each one.
            if (!schemas.HasSchema(dataSupplier.DataSource, dataSupplier.TableId))
            {
                return new InvalidDataSupplierDerivedIncrementalSettingsResult();
            }
            // Only the SourceSchema and StagingSchema of this summary are used below. The
            // transforms passed here are a fresh initial transform and one the factory builds for
            // this loader.
            var schemaSummary = new SourceTableMaterializationSchemas(schemas.GetSchema(dataSupplier.DataSource, dataSupplier.TableId), loader.StagingSchema, loader, new FromDataSourceLoaderInitialStreamTransform(new DatabaseObjectNameGenerator(new FriendlyNameGenerator())), streamTransformFactory.CreateStreamSchemaTransform(loader));
            var settings = derivedIncrementalLoadSettingsProvider.GetSettings(loader, schemaSummary.SourceSchema, schemaSummary.StagingSchema, primaryDataSourceIncrementalSettings);
            return new ValidDataSupplierDerivedIncrementalSettingsResult(settings);
        }
    }

    public class ValidDataSupplierDerivedIncrementalSettingsResult : IDataSupplierDerivedIncrementalSettingsResult
    {
        public ValidDataSupplierDerivedIncrementalSettingsResult(IIncrementalLoadSettings settings)
        {
            this.Settings = settings;
        }

        public bool IsDataSupplierValid
        {
            get
            {
                return true;
            }
        }

        public IIncrementalLoadSettings Settings { get; }
    }

    public class InvalidDataSupplierDerivedIncrementalSettingsResult : IDataSupplierDerivedIncrementalSettingsResult
    {
        public bool IsDataSupplierValid
        {
            get
            {
                return false;
            }
        }

        public IIncrementalLoadSettings Settings
        {
            get
            {
                // An invalid supplier has no settings, so reading this throws; check
                // IsDataSupplierValid first.
                throw new System.NotSupportedException();
            }
        }
    }
}
