/*
 * Maps the state of a query-based loader between IFromWarehouseQueryLoaderState and
 * SFromWarehouseQueryLoader. That state covers the statement text, the pipelines it depends on,
 * the source schema, the last schema setting summary, the key columns and the incremental load
 * types. Nested values go through injected converters, and the query text and validation message
 * are copied without conversion. The incremental types go through EnumTypeHelper.ConvertByName in
 * both directions. The converter keeps only readonly dependencies, which lets the container share
 * one instance.
 */
using System.Linq;
using OneOf;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.Serialization.Converters
{
    using Autofac.AttributeExtensions;

    /// <summary>
    /// Converts between domain models and serialization models related to from warehouse query loaders.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFromWarehouseQueryLoaderConverter) })]
    public class FromWarehouseQueryLoaderConverter : ReferenceTypeConverter<IFromWarehouseQueryLoaderState, SFromWarehouseQueryLoader>, IFromWarehouseQueryLoaderConverter
    {
        private readonly IStepDataInfoConverter _stepDataInfoConverter;
        private readonly IPipelineTableSchemaConverter _pipelineTableSchemaConverter;
        private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private readonly ISqlStatementSettingSummaryConverter _sqlStatementSettingSummaryConverter;
        // _persistedPipelineReferenceConverter converts each dependency, and
        // _localColumnReferenceConverter converts both the primary key and every additional key
        // reference.
        private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="FromWarehouseQueryLoaderConverter"/> class.
        /// </summary>
        /// <param name="stepDataInfoConverter">Converter for the basic step info data.</param>
        /// <param name="pipelineTableSchemaConverter">The pipeline table schema converter.</param>
        /// <param name="persistedPipelineReferenceConverter">The persisted pipeline reference converter.</param>
        /// <param name="sqlStatementSettingSummaryConverter">The sql statement setting summary converter.</param>
        /// <param name="localColumnReferenceConverter">The column reference converter.</param>
        public FromWarehouseQueryLoaderConverter(IStepDataInfoConverter stepDataInfoConverter, IPipelineTableSchemaConverter pipelineTableSchemaConverter, IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter, ISqlStatementSettingSummaryConverter sqlStatementSettingSummaryConverter, ILocalColumnReferenceConverter localColumnReferenceConverter)
        {
            _stepDataInfoConverter = stepDataInfoConverter;
            _pipelineTableSchemaConverter = pipelineTableSchemaConverter;
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            _sqlStatementSettingSummaryConverter = sqlStatementSettingSummaryConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
        }

        /// <inheritdoc />
        protected override IFromWarehouseQueryLoaderState ToDomainModelWhenNotNull(SFromWarehouseQueryLoader serializationModel)
        {
            // Arguments are positional, and the default and quick incremental types come last with
            // the same IncrementalLoadType type, so swapping them compiles but exchanges the
            // values. Dependencies are converted at once into a list. Additional key references
            // stay a deferred Select that converts each item only when enumerated.
            return new FromWarehouseQueryLoaderState(
                _pipelineTableSchemaConverter.ToDomainModel(serializationModel.SourceSchema),
                _stepDataInfoConverter.ToDomainModel(serializationModel.DataInfo),
                serializationModel.Query,
                serializationModel.Dependencies.Select(d => _persistedPipelineReferenceConverter.ToDomainModel(d)).ToList(),
                serializationModel.ValidationMessage,
                _sqlStatementSettingSummaryConverter.ToDomainModel(serializationModel.LastSourceSchemaSettingSummary),
                _localColumnReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyColumnReference),
                serializationModel.AdditionalKeyReferences.Select(k => _localColumnReferenceConverter.ToDomainModel(k)),
                EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.DefaultIncrementalType),
                EnumTypeHelper.ConvertByName<IncrementalLoadType>(serializationModel.QuickIncrementalType));
        }

        /// <inheritdoc />
        protected override SFromWarehouseQueryLoader ToSerializationModelWhenNotNull(IFromWarehouseQueryLoaderState domainModel)
        {
            // Names differ between the two models: the domain SqlStatement is written as Query,
            // and its Tokens as Dependencies, with each token passing through the persisted
            // pipeline reference converter. On reading, Dependencies goes back into the
            // constructor's fourth argument, so a correct round trip depends on that positional
            // match. ToList materializes both lists, so the serialized model carries converted
            // items.
            return new SFromWarehouseQueryLoader
            {
                DataInfo = _stepDataInfoConverter.ToSerializationModel(domainModel.DataInfo),
                Query = domainModel.SqlStatement,
                SourceSchema = _pipelineTableSchemaConverter.ToSerializationModel(domainModel.SourceSchema),
                Dependencies = domainModel.Tokens.Select(pipeline => _persistedPipelineReferenceConverter.ToSerializationModel(pipeline)).ToList(),
                ValidationMessage = domainModel.ValidationMessage,
                LastSourceSchemaSettingSummary = _sqlStatementSettingSummaryConverter.ToSerializationModel(domainModel.LastSourceSchemaSettingSummary),
                DefaultIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.DefaultIncrementalType),
                QuickIncrementalType = EnumTypeHelper.ConvertByName<SIncrementalLoadType>(domainModel.QuickIncrementalType),
                PrimaryKeyColumnReference = _localColumnReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyColumnReference),
                AdditionalKeyReferences = domainModel.AdditionalKeyColumnReferences.Select(k => _localColumnReferenceConverter.ToSerializationModel(k)).ToList()
            };
        }
    }
}
