/*
 * Maps a from-pipeline loader's state between the domain IFromPipelineLoaderState and the
 * serialized SFromPipelineLoader, in both directions. Each nested part is handed to its own
 * injected converter: column selection, step data info, source pipeline reference, schema, key
 * column references and source system columns. The two incremental load types go through
 * EnumTypeHelper.ConvertByName. The class holds only readonly dependencies set once in the
 * constructor, so the single shared instance the container registers can serve every call in
 * either direction.
 */
using System.Linq;
using OneOf;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to from pipeline loaders.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFromPipelineLoaderConverter) })]
    public class FromPipelineLoaderConverter : ReferenceTypeConverter<IFromPipelineLoaderState, SFromPipelineLoader>, IFromPipelineLoaderConverter
    {
        // Each converter below handles one nested part of the loader, and every one is used by
        // both conversion methods.
        private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private readonly IColumnSelectionConverter _columnSelectionConverter;
        private readonly IStepDataInfoConverter _stepDataInfoConverter;
        private readonly IPipelineTableSchemaConverter _schemaConverter;
        private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;
        // _columnIdConverter is used only for SourceSystemColumns, while
        // _localColumnReferenceConverter serves both the primary key and each additional key
        // reference.
        private readonly IColumnIdConverter _columnIdConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FromPipelineLoaderConverter"/> class.
        /// </summary>
        /// <param name="persistedPipelineReferenceConverter">The converter for fetching the pipeline referenced by the given serialized model.</param>
        /// <param name="columnSelectionConverter">Converter for turning the column selection selection into something saved in the serialized model.</param>
        /// <param name="stepDataInfoConverter">Converter for the basic step info data.</param>
        /// <param name="schemaConverter">Converter for converting between domain and serialization schema representations.</param>
        /// <param name="localColumnReferenceConverter">The local column reference converter.</param>
        /// <param name="columnIdConverter">The column id converter.</param>
        public FromPipelineLoaderConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter, IColumnSelectionConverter columnSelectionConverter, IStepDataInfoConverter stepDataInfoConverter, IPipelineTableSchemaConverter schemaConverter, ILocalColumnReferenceConverter localColumnReferenceConverter, IColumnIdConverter columnIdConverter)
        {
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            _columnSelectionConverter = columnSelectionConverter;
            _stepDataInfoConverter = stepDataInfoConverter;
            _schemaConverter = schemaConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
            _columnIdConverter = columnIdConverter;
        }

        /// <inheritdoc />
        protected override IFromPipelineLoaderState ToDomainModelWhenNotNull(SFromPipelineLoader serializationModel)
        {
            // Constructor arguments are positional, and the default and quick incremental types
            // share the IncrementalLoadType type, so swapping them would compile yet silently
            // exchange the two settings. The two Select calls are not materialized here: each key
            // reference or system column is converted only when the resulting sequence is
            // enumerated, whether by the constructor or later.
            return new FromPipelineLoaderState(
                _columnSelectionConverter.ToDomainModel(serializationModel.ColumnSelection),
                _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                _persistedPipelineReferenceConverter.ToDomainModel(serializationModel.SourcePipelineReference),
                _schemaConverter.ToDomainModel(serializationModel.SourceSchema),
                _localColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference),
                serializationModel.AdditionalKeyReferences.Select(_localColumnReferenceConverter.ToDomainModel),
                EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.DefaultIncrementalType),
                EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.QuickIncrementalType),
                serializationModel.SourceSystemColumns.Select(_columnIdConverter.ToDomainModel));
        }

        /// <inheritdoc />
        protected override SFromPipelineLoader ToSerializationModelWhenNotNull(IFromPipelineLoaderState domainModel)
        {
            // The domain's CachedSourceSchema is stored as SourceSchema, and
            // AdditionalKeyColumnReferences as AdditionalKeyReferences. Reading back places that
            // schema into the constructor's fourth argument. Both collections are copied with
            // ToList, so the serialized model holds converted items rather than deferred queries.
            return new SFromPipelineLoader
            {
                SourcePipelineReference = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.SourcePipelineReference),
                ColumnSelection = _columnSelectionConverter.ToSerializationModel(domainModel.ColumnSelection),
                DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                SourceSchema = _schemaConverter.ToSerializationModel(domainModel.CachedSourceSchema),
                DefaultIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.DefaultIncrementalType),
                QuickIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.QuickIncrementalType),
                PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference),
                AdditionalKeyReferences = domainModel.AdditionalKeyColumnReferences.Select(_localColumnReferenceConverter.ToSerializationModel).ToList(),
                SourceSystemColumns = domainModel.SourceSystemColumns.Select(x => _columnIdConverter.ToSerializationModel(x)).ToList()
            };
        }
    }
}
