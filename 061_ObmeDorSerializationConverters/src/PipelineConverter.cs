/*
 * Converts a whole pipeline between its domain state and its serialization model by handing each
 * part to a dedicated converter injected through the constructor. Serializing is one object
 * initializer that copies scalar settings directly and turns every child collection into a list,
 * with one child converter call per element. Deserializing first builds the PipelineState with
 * empty relationship containers, then adds the converted steps to the pipeline and the converted
 * relationships to those containers. Private Convert overloads, one per serialized child type, let
 * the Select calls pick the matching child converter by overload resolution.
 */
using Autofac.AttributeExtensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance behind IPipelineConverter; the child converters are fixed
    /// at construction and reused for every call.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPipelineConverter) })]
    public class PipelineConverter : ReferenceTypeConverter<IPipelineState, SPipeline>, IPipelineConverter
    {
        private readonly IFlexibleRelationshipConverter _flexibleRelationshipConverter;
        // Named for pipeline relationships but typed as the cube relationship converter; it
        // handles the Relationships list in both directions.
        private readonly ICubeRelationshipConverter _pipelineRelationshipConverter;
        private readonly IManyToManyRelationshipConverter _manyToManyRelationshipConverter;
        private readonly IStepConverterDispatcher _stepConverterDispatcher;
        private readonly ILoaderConverter _loaderConverter;
        private readonly IPipelineAnalyticsConverter _pipelineAnalyticsConverter;
        private readonly IPipelineErrorConfigurationConverter _errorConfigurationConverter;
        private readonly ILocalColumnReferenceConverter _localColumnReferenceConverter;
        private readonly IPersistedProcessScriptReferenceConverter _persistedProcessScriptReferenceConverter;
        private readonly ILocalizableStringConverter _localizableStringConverter;
        private readonly IPipelineNameConverter _pipelineNameConverter;
        private readonly IColumnTranslationsConverter _columnTranslationsConverter;
        // Used only when serializing: the schema is written from ForSerializationOnlySchema and is
        // not read back when the domain state is built.
        private readonly IPipelineTableSchemaConverter _tableSchemaConverter;
        private readonly IPipelineMaterializeModeConverter _pipelineMaterializeModeConverter;
        private readonly IPipelineIndexConverter _indexConverter;
        private readonly IEnumConfigurationConverter _enumConverter;
        private readonly IReferenceRelationshipConverter _referenceRelationshipConverter;

        // Only stores the seventeen collaborators; no conversion happens until one of the
        // overrides runs.
        public PipelineConverter(
            IFlexibleRelationshipConverter flexibleRelationshipConverter,
            ICubeRelationshipConverter pipelineRelationshipConverter,
            IManyToManyRelationshipConverter manyToManyRelationshipConverter,
            IStepConverterDispatcher stepConverterDispatcher,
            Core.ILoaderConverter loaderConverter,
            IPipelineAnalyticsConverter pipelineAnalyticsConverter,
            IPipelineErrorConfigurationConverter errorConfigurationConverter,
            ILocalColumnReferenceConverter localColumnReferenceConverter,
            IPersistedProcessScriptReferenceConverter persistedProcessScriptReferenceConverter,
            ILocalizableStringConverter localizableStringConverter,
            IPipelineNameConverter pipelineNameConverter,
            IColumnTranslationsConverter columnTranslationsConverter,
            IPipelineTableSchemaConverter tableSchemaConverter,
            IPipelineMaterializeModeConverter pipelineMaterializeModeConverter,
            IPipelineIndexConverter indexConverter,
            IEnumConfigurationConverter enumConverter,
            IReferenceRelationshipConverter referenceRelationshipConverter)
        {
            _flexibleRelationshipConverter = flexibleRelationshipConverter;
            _pipelineRelationshipConverter = pipelineRelationshipConverter;
            _manyToManyRelationshipConverter = manyToManyRelationshipConverter;
            _stepConverterDispatcher = stepConverterDispatcher;
            _loaderConverter = loaderConverter;
            _pipelineAnalyticsConverter = pipelineAnalyticsConverter;
            _errorConfigurationConverter = errorConfigurationConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
            _persistedProcessScriptReferenceConverter = persistedProcessScriptReferenceConverter;
            _localizableStringConverter = localizableStringConverter;
            _pipelineNameConverter = pipelineNameConverter;
            this._columnTranslationsConverter = columnTranslationsConverter;
            this._tableSchemaConverter = tableSchemaConverter;
            this._pipelineMaterializeModeConverter = pipelineMaterializeModeConverter;
            this._indexConverter = indexConverter;
            _enumConverter = enumConverter;
            _referenceRelationshipConverter = referenceRelationshipConverter;
        }

        protected override SPipeline ToSerializationModelWhenNotNull(IPipelineState domainModel)
        {
            // The Id is read through the IHasDomainId view of the state. The materialization mode
            // goes through an explicit cast to the ISerializationConverter interface, so that
            // interface's conversion is the one invoked, matching the same cast used when reading
            // back. Captions and descriptions are wrapped together in ColumnTranslationsWrapper so
            // one converter writes both into ColumnTranslations. ForSerializationOnlySchema is
            // cast to PipelineTableSchema, which throws InvalidCastException for any other
            // non-null schema type. Every collection is materialized with ToList, so each child
            // converter runs here, and a null domain collection makes Select throw
            // ArgumentNullException.
            return new SPipeline
            {
                Id = ((IHasDomainId)domainModel).Id,
                Name = this._pipelineNameConverter.ToSerializationModel(domainModel.Name),
                Description = this._localizableStringConverter.ToSerializationModel(domainModel.Description),
                Loader = this._loaderConverter.ToSerializationModel(domainModel.Loader),
                ForReporting = domainModel.ForReporting,
                MaterializationMode = ((ISerializationConverter<PipelineMaterializationMode, SPipelineMaterializationMode>)_pipelineMaterializeModeConverter).ToSerializationModel(domainModel.MaterializationMode),
                Analytics = this._pipelineAnalyticsConverter.ToSerializationModel(domainModel.Analytics),

                Steps = domainModel.Steps.Select(s => this._stepConverterDispatcher.ToSerializationModel(s)).ToList(),
                Relationships = domainModel.CubeRelationshipsState.CubeRelationshipStates.Select(r => this._pipelineRelationshipConverter.ToSerializationModel(r)).ToList(),
                FlexibleRelationships = domainModel.FlexibleRelationshipsState.FlexibleRelationshipStates.Select(r => _flexibleRelationshipConverter.ToSerializationModel(r)).ToList(),
                ManyToManyRelationships = domainModel.ManyToManyRelationshipsState.ManyToManyRelationshipStates.Select(r => _manyToManyRelationshipConverter.ToSerializationModel(r)).ToList(),
                ReferenceRelationships = domainModel.ReferenceRelationshipsState.ReferenceRelationshipStates.Select(r => _referenceRelationshipConverter.ToSerializationModel(r)).ToList(),

                ErrorConfiguration = _errorConfigurationConverter.ToSerializationModel(domainModel.ErrorConfiguration),
                SynchronizeDeletes = domainModel.SynchronizeDeletes,
                EnforceUniqueness = domainModel.EnforceUniqueness,
                PerformWarehouseIncrementalLoad = domainModel.PerformWarehouseIncrementalLoad,
                AdditionalWarehouseKeys = domainModel.AdditionalWarehouseKeys.Select(k => _localColumnReferenceConverter.ToSerializationModel(k)).ToList(),

                ProcessScriptDependencies = domainModel.ProcessScriptDependencies.Select(r => _persistedProcessScriptReferenceConverter.ToSerializationModel(r)).ToList(),

                ColumnTranslations = _columnTranslationsConverter.ToSerializationModel(new ColumnTranslationsWrapper(domainModel.ColumnCaptions, domainModel.ColumnDescriptions)),
                Schema = _tableSchemaConverter.ToSerializationModel((PipelineTableSchema)domainModel.ForSerializationOnlySchema),
                Indexes = domainModel.UserIndexes.Select(i => this._indexConverter.ToSerializationModel(i)).ToList(),
                EnumConfiguration = _enumConverter.ToSerializationModel(domainModel.PicklistConfiguration)
            };
        }

        // These one-line Convert overloads differ only by parameter type, so a call such as
        // Convert(r) inside a Select binds to the child converter for that element's serialized
        // type.
        private IMutableProcessScriptReferenceState Convert(SProcessScriptReference r) =>
            _persistedProcessScriptReferenceConverter.ToDomainModel(r);

        private ILocalColumnReference Convert(SColumnReference k) =>
            _localColumnReferenceConverter.ToDomainModel(k);

        private IUserPipelineIndex Convert(SPipelineIndex i) =>
            _indexConverter.ToDomainModel(i);

        private IStepState Convert(SStep step) =>
            _stepConverterDispatcher.ToDomainModel(step);

        private ICubeRelationshipState Convert(SPipelineRelationship r) =>
            _pipelineRelationshipConverter.ToDomainModel(r);

        private IFlexibleRelationshipState Convert(SFlexibleRelationship r) =>
            _flexibleRelationshipConverter.ToDomainModel(r);

        private IManyToManyRelationshipState Convert(SManyToManyRelationship r) =>
            _manyToManyRelationshipConverter.ToDomainModel(r);

        private IReferenceRelationshipState Convert(SReferenceRelationship r) =>
            _referenceRelationshipConverter.ToDomainModel(r);

        protected override IPipelineState ToDomainModelWhenNotNull(SPipeline serializationModel)
        {
            // The four relationship containers start empty and are passed to the PipelineState
            // constructor below. They are filled afterwards only through these local variables, so
            // the same instances must be the ones handed to the constructor.
            var cubeRelationshipsState = new CubeRelationshipsState();
            var flexibleRelationshipsState = new FlexibleRelationshipsState();
            var manyToManyRelationshipsState = new ManyToManyRelationshipsState();
            var referenceRelationshipsState = new ReferenceRelationshipsState();

            var name = _pipelineNameConverter.ToDomainModel(serializationModel.Name);
            // Process script dependencies are materialized into a list here. The warehouse keys
            // and indexes below are instead passed as lazy Select sequences, which convert their
            // elements whenever they are enumerated.
            var processScriptReferences = serializationModel.ProcessScriptDependencies.Select(r => Convert(r)).ToList();
            // Returns captions and descriptions together; they are split into two separate
            // constructor arguments below.
            var columnTranslations = _columnTranslationsConverter.ToDomainModel(serializationModel.ColumnTranslations);

            // Arguments are positional, so their order must match the PipelineState constructor.
            // The four boolean settings are wrapped in their own types: SynchronizeDeletes,
            // EnforceUniqueness, PerformWarehouseIncrementalLoad and ForReporting. The
            // materialization mode uses the same interface cast as serialization. A null
            // collection on the serialization model makes the Select calls throw
            // ArgumentNullException.
            var pipeline = new PipelineState(
                new DomainObjectId(serializationModel.Id),
                name,
                _loaderConverter.ToDomainModel(serializationModel.Loader),
                _pipelineAnalyticsConverter.ToDomainModel(serializationModel.Analytics),
                columnTranslations.Captions,
                columnTranslations.Descriptions,
                _localizableStringConverter.ToDomainModel(serializationModel.Description),
                serializationModel.AdditionalWarehouseKeys.Select(k => Convert(k)),
                processScriptReferences,
                cubeRelationshipsState,
                flexibleRelationshipsState,
                manyToManyRelationshipsState,
                referenceRelationshipsState,
                serializationModel.Indexes.Select(i => Convert(i)),
                ((ISerializationConverter<PipelineMaterializationMode, SPipelineMaterializationMode>)_pipelineMaterializeModeConverter).ToDomainModel(serializationModel.MaterializationMode),
                _errorConfigurationConverter.ToDomainModel(serializationModel.ErrorConfiguration),
                new SynchronizeDeletes(serializationModel.SynchronizeDeletes),
                new EnforceUniqueness(serializationModel.EnforceUniqueness),
                new PerformWarehouseIncrementalLoad(serializationModel.PerformWarehouseIncrementalLoad),
                new ForReporting(serializationModel.ForReporting),
                _enumConverter.ToDomainModel(serializationModel.EnumConfiguration));

            // Each step is converted through the step dispatcher and passed to pipeline.AddStep,
            // in the order Select yields them from the serialized Steps list.
            serializationModel.Steps.Select(step => Convert(step)).ForEach(pipeline.AddStep);
            // Each relationship kind is converted and added to its container created at the top of
            // the method, which the pipeline constructor has already received.
            serializationModel.Relationships.Select(r => Convert(r)).ForEach(cubeRelationshipsState.AddCubeRelationship);
            serializationModel.FlexibleRelationships.Select(r => Convert(r)).ForEach(flexibleRelationshipsState.AddFlexibleRelationship);
            serializationModel.ManyToManyRelationships.Select(r => Convert(r)).ForEach(manyToManyRelationshipsState.AddManyToManyRelationship);
            serializationModel.ReferenceRelationships.Select(r => Convert(r)).ForEach(referenceRelationshipsState.AddReferenceRelationship);

            // The steps were added directly to the pipeline; the relationships sit in the
            // containers it was constructed with.
            return pipeline;
        }
    }
}
