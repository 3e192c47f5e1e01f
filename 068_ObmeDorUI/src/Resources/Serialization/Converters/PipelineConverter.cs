/*
 * Converts a pipeline between its domain state (IPipelineState) and its serialization model
 * (SPipeline), in both directions, by handing each part to an injected sub-converter. Going out,
 * one object initializer builds the SPipeline, and every collection is projected with Select and
 * copied with ToList. Coming in, four empty relationship containers are created first and passed
 * into the PipelineState constructor together with the converted scalar parts. Only after
 * construction are steps and relationships converted and added one by one, through AddStep and the
 * containers' Add methods. The same container objects given to the constructor are the ones filled
 * afterwards, so they must exist before construction and be populated after it.
 */
using ObmeDor.Serialization.Converters;
using System.Linq;
using JetBrains.Annotations;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.SerializationModel;
using GalveDor.Core;
using ColumnTranslationsWrapper = ObmeDor.Serialization.Converters.ColumnTranslationsWrapper;
using IColumnTranslationsWrapper = ObmeDor.Serialization.Converters.IColumnTranslationsWrapper;
using IFlexibleRelationshipConverter = ObmeDor.Serialization.Converters.IFlexibleRelationshipConverter;
using CubeRelationshipConverter = ObmeDor.Serialization.Converters.ICubeRelationshipConverter;
using IManyToManyRelationshipConverter = ObmeDor.Serialization.Converters.IManyToManyRelationshipConverter;
using SPipeline = ObmeDor.SerializationModel.SPipeline;
using SPipelineRelationship = ObmeDor.SerializationModel.SPipelineRelationship;
using SFlexibleRelationship = ObmeDor.SerializationModel.SFlexibleRelationship;
using SManyToManyRelationship = ObmeDor.SerializationModel.SManyToManyRelationship;
using IStepConverterDispatcher = ObmeDor.Serialization.Converters.IStepConverterDispatcher;
using ILoaderConverter = ObmeDor.Serialization.Converters.Core.ILoaderConverter;
using IPipelineAnalyticsConverter = ObmeDor.Serialization.Converters.IPipelineAnalyticsConverter;
using IPipelineErrorConfigurationConverter = ObmeDor.Serialization.Converters.IPipelineErrorConfigurationConverter;
using ILocalColumnReferenceConverter = ObmeDor.Serialization.Converters.ILocalColumnReferenceConverter;
using IPersistedProcessScriptReferenceConverter = ObmeDor.Serialization.Converters.Core.IPersistedProcessScriptReferenceConverter;
using ILocalizableStringConverter = ObmeDor.Serialization.Converters.ILocalizableStringConverter;
using IPipelineNameConverter = ObmeDor.Serialization.Converters.IPipelineNameConverter;
using IColumnTranslationsConverter = ObmeDor.Serialization.Converters.IColumnTranslationsConverter;
using IPipelineTableSchemaConverter = ObmeDor.Serialization.Converters.IPipelineTableSchemaConverter;
using IEnumConfigurationConverter = ObmeDor.Serialization.Converters.IEnumConfigurationConverter;
using IReferenceRelationshipConverter = ObmeDor.Serialization.Converters.IReferenceRelationshipConverter;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Works on IPipelineState on the domain side and SPipeline on the serialized side. It keeps no
    /// state of its own beyond the injected converters, and each of them is assigned exactly once
    /// in the constructor.
    /// </summary>
    public class PipelineConverter
        : ObmeDor.Serialization.Converters.ReferenceTypeConverter
          <
              IPipelineState,
              SPipeline
          >
    {
        private readonly IFlexibleRelationshipConverter _flexibleRelationshipConverter;
        /// <summary>
        /// The alias CubeRelationshipConverter names the ICubeRelationshipConverter interface. This
        /// field handles the SPipeline Relationships list, which maps to
        /// CubeRelationshipsState.CubeRelationshipStates on the domain side.
        /// </summary>
        private readonly CubeRelationshipConverter _pipelineRelationshipConverter;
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
        private readonly IPipelineTableSchemaConverter _tableSchemaConverter;
        /// <summary>
        /// Referenced by its full namespace-qualified name, while most other converter interfaces
        /// use aliases from the using list.
        /// </summary>
        private readonly ObmeDor.Serialization.Converters.IPipelineMaterializeModeConverter _pipelineMaterializeModeConverter;
        private readonly IPipelineIndexConverter _indexConverter;
        private readonly IEnumConfigurationConverter _enumConverter;
        private readonly IReferenceRelationshipConverter _referenceRelationshipConverter;

        /// <summary>
        /// The [NotNull] attributes come from JetBrains.Annotations and only guide static analysis.
        /// The constructor assigns the arguments without checking them, so a null converter would
        /// surface as a NullReferenceException the first time a conversion needs it.
        /// </summary>
        public PipelineConverter
        (
            [NotNull] IFlexibleRelationshipConverter flexibleRelationshipConverter,
            [NotNull] CubeRelationshipConverter pipelineRelationshipConverter,
            [NotNull] IManyToManyRelationshipConverter manyToManyRelationshipConverter,
            [NotNull] IStepConverterDispatcher stepConverterDispatcher,
            [NotNull] ILoaderConverter loaderConverter,
            [NotNull] IPipelineAnalyticsConverter pipelineAnalyticsConverter,
            [NotNull] IPipelineErrorConfigurationConverter errorConfigurationConverter,
            [NotNull] ILocalColumnReferenceConverter localColumnReferenceConverter,
            [NotNull] IPersistedProcessScriptReferenceConverter persistedProcessScriptReferenceConverter,
            [NotNull] ILocalizableStringConverter localizableStringConverter,
            [NotNull] IPipelineNameConverter pipelineNameConverter,
            [NotNull] IColumnTranslationsConverter columnTranslationsConverter,
            [NotNull] IPipelineTableSchemaConverter tableSchemaConverter,
            [NotNull] ObmeDor.Serialization.Converters.IPipelineMaterializeModeConverter pipelineMaterializeModeConverter,
            [NotNull] IPipelineIndexConverter indexConverter,
            [NotNull] IEnumConfigurationConverter enumConverter,
            [NotNull] IReferenceRelationshipConverter referenceRelationshipConverter
        )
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
            _columnTranslationsConverter = columnTranslationsConverter;
            _tableSchemaConverter = tableSchemaConverter;
            _pipelineMaterializeModeConverter = pipelineMaterializeModeConverter;
            _indexConverter = indexConverter;
            _enumConverter = enumConverter;
            _referenceRelationshipConverter = referenceRelationshipConverter;
        }

        /// <summary>
        /// Builds the whole SPipeline in a single initializer. Each collection ends in ToList, so
        /// the result holds materialized lists rather than deferred queries over the live domain
        /// state. An empty domain collection yields an empty list. Select keeps source order, so
        /// steps are written in the same order as domainModel.Steps.
        /// </summary>
        protected override SPipeline ToSerializationModelWhenNotNull([NotNull] IPipelineState domainModel)
        {
            // The four relationship lists are read from their container states, for example
            // CubeRelationshipsState.CubeRelationshipStates. This mirrors the inbound side, where
            // the lists are added back into fresh containers. Captions and descriptions are packed
            // together into one ColumnTranslationsWrapper, and the inbound side splits them again
            // through Captions and Descriptions. ForSerializationOnlySchema is cast explicitly to
            // PipelineTableSchema, so any other runtime type throws InvalidCastException here.
            // Disabled system indexes are stored as their raw Value, and the flags are copied as
            // plain values; the inbound side rewraps both in their domain types.
            return
                new SPipeline
                {
                    Id = domainModel.Id,
                    Name = _pipelineNameConverter.ToSerializationModel(domainModel.Name),
                    Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                    Loader = _loaderConverter.ToSerializationModel(domainModel.Loader),
                    ForReporting = domainModel.ForReporting,
                    MaterializationMode =
                        _pipelineMaterializeModeConverter.ToSerializationModel(domainModel.MaterializationMode),
                    Analytics = _pipelineAnalyticsConverter.ToSerializationModel(domainModel.Analytics),
                    Steps =
                        domainModel
                            .Steps
                            .Select
                            (
                                s =>
                                    _stepConverterDispatcher
                                        .ToSerializationModel(s)
                            )
                            .ToList(),
                    Relationships =
                        domainModel.CubeRelationshipsState.CubeRelationshipStates
                            .Select
                            (
                                r =>
                                    _pipelineRelationshipConverter
                                        .ToSerializationModel(r)
                            )
                            .ToList(),
                    FlexibleRelationships =
                        domainModel.FlexibleRelationshipsState.FlexibleRelationshipStates
                            .Select
                            (
                                r =>
                                    _flexibleRelationshipConverter
                                        .ToSerializationModel(r)
                            )
                            .ToList(),
                    ManyToManyRelationships =
                        domainModel.ManyToManyRelationshipsState.ManyToManyRelationshipStates
                            .Select
                            (
                                r =>
                                    _manyToManyRelationshipConverter
                                        .ToSerializationModel(r)
                            )
                            .ToList(),
                    ReferenceRelationships =
                        domainModel.ReferenceRelationshipsState.ReferenceRelationshipStates
                            .Select
                            (
                                r =>
                                    _referenceRelationshipConverter
                                        .ToSerializationModel(r)
                            )
                            .ToList(),
                    ErrorConfiguration =
                        _errorConfigurationConverter.ToSerializationModel
                            (domainModel.ErrorConfiguration),
                    SynchronizeDeletes = domainModel.SynchronizeDeletes,
                    EnforceUniqueness = domainModel.EnforceUniqueness,
                    PerformWarehouseIncrementalLoad = domainModel.PerformWarehouseIncrementalLoad,
                    AdditionalWarehouseKeys =
                        domainModel.AdditionalWarehouseKeys
                            .Select
                            (
                                k =>
                                    _localColumnReferenceConverter
                                        .ToSerializationModel(k)
                            )
                            .ToList(),
                    ProcessScriptDependencies =
                        domainModel.ProcessScriptDependencies
                            .Select
                            (
                                r =>
                                    _persistedProcessScriptReferenceConverter
                                        .ToSerializationModel(r)
                            )
                            .ToList(),
                    ColumnTranslations =
                        _columnTranslationsConverter.ToSerializationModel
                        (
                            new ColumnTranslationsWrapper
                            (
                                domainModel.ColumnCaptions,
                                domainModel.ColumnDescriptions
                            )
                        ),
                    Schema =
                        _tableSchemaConverter
                            .ToSerializationModel((PipelineTableSchema)domainModel.ForSerializationOnlySchema),
                    Indexes = domainModel.UserIndexes.Select(i => _indexConverter.ToSerializationModel(i)).ToList(),
                    DisabledSystemIndexes =
                        domainModel
                            .DisabledSystemIndexes
                            .Select(i => i.Value)
                            .ToList(),
                    EnumConfiguration =
                        _enumConverter.ToSerializationModel
                        (
                            domainModel
                                .PicklistConfiguration
                        )
                };
        }

        /// <summary>
        /// Rebuilds the domain pipeline in two phases. The first phase constructs PipelineState
        /// from the scalar parts and the empty containers. The second phase adds steps and
        /// relationships. If any sub-converter throws, the exception propagates and no partially
        /// built state is returned.
        /// </summary>
        protected override IPipelineState ToDomainModelWhenNotNull([NotNull] SPipeline serializationModel)
        {
            // These containers must exist before the constructor call because PipelineState takes
            // them as arguments. They stay empty until the fill loops near the end of the method
            // add the converted relationships to the same objects.
            var cubeRelationshipsState = new CubeRelationshipsState();
            var flexibleRelationshipsState = new FlexibleRelationshipsState();
            var manyToManyRelationshipsState = new ManyToManyRelationshipsState();
            var referenceRelationshipsState = new ReferenceRelationshipsState();

            // Converted once, then its Captions and Descriptions are passed to the constructor as
            // two separate arguments. This undoes the ColumnTranslationsWrapper built on the
            // outbound side.
            var columnTranslations =
                _columnTranslationsConverter.ToDomainModel
                    (serializationModel.ColumnTranslations);

            var name = _pipelineNameConverter.ToDomainModel(serializationModel.Name);
            // Materialized with ToList before construction, unlike AdditionalWarehouseKeys,
            // Indexes and DisabledSystemIndexes below. Those are passed as deferred Select
            // sequences, so their converters run only when PipelineState enumerates them, and they
            // run again on every repeated enumeration.
            var processingScripts =
                serializationModel
                    .ProcessScriptDependencies
                    .Select(r => _persistedProcessScriptReferenceConverter.ToDomainModel(r))
                    .ToList();

            // The raw serialized values are wrapped in domain types here. The Id becomes a
            // DomainObjectId, each disabled index value becomes a PipelineIndexId, and each of the
            // four flags gets its own type, such as SynchronizeDeletes or ForReporting. The order
            // of the constructor arguments must match the PipelineState signature. Several
            // arguments share similar shapes, such as the two column translation parts and the
            // four relationship containers, so a swap may not show up as a type error.
            var pipelineState =
                new PipelineState
                (
                    new DomainObjectId(serializationModel.Id),
                    name,
                    _loaderConverter.ToDomainModel(serializationModel.Loader),
                    _pipelineAnalyticsConverter.ToDomainModel(serializationModel.Analytics),
                    columnTranslations.Captions,
                    columnTranslations.Descriptions,
                    _localizableStringConverter.ToDomainModel(serializationModel.Description),
                    serializationModel
                        .AdditionalWarehouseKeys
                        .Select(k => _localColumnReferenceConverter.ToDomainModel(k)),
                    processingScripts,
                    cubeRelationshipsState,
                    flexibleRelationshipsState,
                    manyToManyRelationshipsState,
                    referenceRelationshipsState,
                    serializationModel.Indexes.Select(i => _indexConverter.ToDomainModel(i)),
                    serializationModel.DisabledSystemIndexes.Select(i => new PipelineIndexId(i)),
                    _pipelineMaterializeModeConverter.ToDomainModel(serializationModel.MaterializationMode),
                    _errorConfigurationConverter.ToDomainModel(serializationModel.ErrorConfiguration),
                    new SynchronizeDeletes(serializationModel.SynchronizeDeletes),
                    new EnforceUniqueness(serializationModel.EnforceUniqueness),
                    new PerformWarehouseIncrementalLoad(serializationModel.PerformWarehouseIncrementalLoad),
                    new ForReporting(serializationModel.ForReporting),
                    _enumConverter.ToDomainModel(serializationModel.EnumConfiguration)
                );

            // Steps are added after construction, one AddStep call per serialized step and in list
            // order. For example, a serialized list of three steps produces three AddStep calls in
            // that order. The Select is lazy, so each step is converted just before it is added.
            serializationModel
                .Steps
                .Select(step => _stepConverterDispatcher.ToDomainModel(step))
                .ForEach(pipelineState.AddStep);

            // Fills the cube relationship container that pipelineState already holds from its
            // constructor, so the relationships appear in the returned state without being passed
            // again.
            serializationModel
                .Relationships
                .Select(r => _pipelineRelationshipConverter.ToDomainModel(r))
                .ForEach(cubeRelationshipsState.AddCubeRelationship);

            // Same pattern for flexible relationships: each one is converted and then added to the
            // container given to the constructor.
            serializationModel
                .FlexibleRelationships
                .Select(r => _flexibleRelationshipConverter.ToDomainModel(r))
                .ForEach(flexibleRelationshipsState.AddFlexibleRelationship);

            // Same pattern for many-to-many relationships, added to the shared container in
            // serialized order.
            serializationModel
                .ManyToManyRelationships
                .Select(r => _manyToManyRelationshipConverter.ToDomainModel(r))
                .ForEach(manyToManyRelationshipsState.AddManyToManyRelationship);

            // Same pattern for reference relationships. This is the last fill step, after which
            // every list from the serialization model has been consumed.
            serializationModel
                .ReferenceRelationships
                .Select(r => _referenceRelationshipConverter.ToDomainModel(r))
                .ForEach(referenceRelationshipsState.AddReferenceRelationship);

            // Returned only after all five fill loops have run, so callers receive the state with
            // its steps and all four relationship kinds already populated.
            return pipelineState;
        }
    }
}
