/*
 * Works out a data-entry loader's staging schema by running the factory's schema transform over a
 * source schema.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IFromDataEntryStagingSchemaTransformer) })]
    public class FromDataEntryStagingSchemaTransformer : IFromDataEntryStagingSchemaTransformer
    {
        private IFromDataEntryLoaderStreamTransformFactory _streamTransformFactory;

        public FromDataEntryStagingSchemaTransformer(
            IFromDataEntryLoaderStreamTransformFactory streamTransformFactory) =>
            _streamTransformFactory = streamTransformFactory;

        public IPipelineTableSchema GetStagingSchema(IFromDataEntryLoader loader) =>
            _streamTransformFactory.CreateStreamSchemaTransformForLoader(loader)
                .StreamGenerateSchema(loader.SourceSchema);

        // A state has no source schema, so one is built from its columns, each keeping its id and
        // data type with its column name wrapped as a display name.
        public IPipelineTableSchema GetStagingSchema(FromDataEntryLoaderState loader) =>
            _streamTransformFactory.CreateStreamSchemaTransformForLoader(loader)
                .StreamGenerateSchema(
                    new PipelineTableSchema(loader.Columns.Select(c => new Column(c.Id, new DisplayName(c.ColumnName), c.DataType))));
    }
}
