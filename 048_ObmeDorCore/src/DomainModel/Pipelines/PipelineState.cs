/*
 * Holds the editable state of one pipeline: identity, name, loader, ordered steps, keys,
 * relationship states, indexes, scripts and load settings. The short constructor fills in defaults
 * and delegates to the full one, which routes extra warehouse keys through AddWarehouseKey so
 * validation and deduplication apply there too. Keys merges the analytics keys with the additional
 * warehouse keys, and equality depends only on Id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.Results;
namespace ObmeDor.Core.DomainModel.Pipelines
{
    [NoAutomaticRegistration]
    [DebuggerDisplay("Pipeline: {Name.Database}")]
    public class PipelineState : IPipelineState
    {
        /// <summary>
        /// Defaults: a new Id, empty collections and translations, Auto materialization when the
        /// switch is enabled and Table otherwise, deletes not synchronized, uniqueness enforced,
        /// incremental load and reporting on, picklists not configured.
        /// </summary>
        public PipelineState(IPipelineName name, ILoaderState loader)
            : this(DomainObjectId.New(), name, loader, new PipelineAnalytics(name), new ColumnTranslations(), new ColumnTranslations(), new LocalizableString(),
                Array.Empty<ILocalColumnReference>(), Array.Empty<IMutableProcessScriptReferenceState>(),
                new CubeRelationshipsState(), new FlexibleRelationshipsState(), new ManyToManyRelationshipsState(), new ReferenceRelationshipsState(),
                Array.Empty<IUserPipelineIndex>(),
                ModellerCoreSwitch.AutoMaterializationMode.Enabled ? PipelineMaterializationMode.Auto : PipelineMaterializationMode.Table,
                new PipelineErrorConfiguration(),
                new SynchronizeDeletes(false), new EnforceUniqueness ( true ), new PerformWarehouseIncrementalLoad (true ), new ForReporting(true), PicklistConfiguration.NotConfigured)
        { }

        private readonly List<IStepState> _steps = new List<IStepState>();

        public PipelineState(DomainObjectId id, IPipelineName name, ILoaderState loader, IPipelineAnalytics pipelineAnalytics, IColumnTranslations columnCaptions
            , IColumnTranslations columnDescriptions, LocalizableString description, IEnumerable<ILocalColumnReference> additionalWarehouseKeys, 
            IEnumerable<IMutableProcessScriptReferenceState> processScripts, ICubeRelationshipsState cubeRelationshipsState, IFlexibleRelationshipsState flexibleRelationshipsState, IManyToManyRelationshipsState manyToManyRelationshipsState, IReferenceRelationshipsState referenceRelationshipsState, IEnumerable<IUserPipelineIndex> userIndexes, PipelineMaterializationMode materializationMode, PipelineErrorConfiguration errorConfiguration, SynchronizeDeletes synchronizeDeletes,
            EnforceUniqueness enforceUniqueness, PerformWarehouseIncrementalLoad performWarehouseIncrementalLoad, ForReporting forReporting,
             PicklistConfiguration picklistConfiguration)
        {
            Id = id;
            Name = name;
            Loader = loader;
            Analytics = pipelineAnalytics;
            ColumnCaptions = columnCaptions;
            ColumnDescriptions = columnDescriptions;
            Description = description;
            // The key collection declared further down is a field initializer, so it already
            // exists when this body calls AddWarehouseKey.
            additionalWarehouseKeys.ForEach(AddWarehouseKey);

            // ToList copies the scripts and indexes, so later changes to the caller's sequences do
            // not reach this state.
            ProcessScriptDependencies = processScripts.ToList();
            CubeRelationshipsState = cubeRelationshipsState;
            FlexibleRelationshipsState = flexibleRelationshipsState;
            ManyToManyRelationshipsState = manyToManyRelationshipsState;
            ReferenceRelationshipsState = referenceRelationshipsState;
            UserIndexes = userIndexes.ToList();
            MaterializationMode = materializationMode;
            ErrorConfiguration = errorConfiguration;
            SynchronizeDeletes = synchronizeDeletes;
            EnforceUniqueness = enforceUniqueness;
            PerformWarehouseIncrementalLoad = performWarehouseIncrementalLoad;
            ForReporting = forReporting;
            PicklistConfiguration = picklistConfiguration;
        }

        public DomainObjectId Id { get; private set; }

        public void RegenerateId()
        {
            // A new Id changes Equals and GetHashCode, so regenerate it only while the state is
            // not held in a hash-based set or dictionary.
            Id = DomainObjectId.New();
        }

        public IPipelineName Name { get; set; }
        public LocalizableString Description { get; set; }

        public void AddWarehouseKey(ILocalColumnReference column)
        {
            // A reference without a ColumnId is rejected before it can reach the keyed collection.
            if (column.ColumnId == null)
            {
                throw new ArgumentException("Cannot add invalid column reference as additional key column", nameof(column));
            }

            // A duplicate ColumnId is ignored and the first reference is kept; the check also
            // avoids the exception KeyedCollection throws on a duplicate key.
            if (!_additionalWarehouseKeys.Contains(column.ColumnId))
            {
                _additionalWarehouseKeys.Add(column);
            }
        }

        public void RemoveWarehouseKey(ColumnId columnId)
        {
            // Removing an id that is not present does nothing.
            _additionalWarehouseKeys.Remove(columnId);
        }

        public void ClearAdditionalWarehouseKeys()
        {
            _additionalWarehouseKeys.Clear();
        }

        public void ClearPrimaryKey()
        {
            // Clears the extra keys and also the analytics primary key column, unlike
            // ClearAdditionalWarehouseKeys.
            _additionalWarehouseKeys.Clear();
            Analytics.SetPrimaryKeyColumn(null);
        }

        public IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys => _additionalWarehouseKeys;

        /// <summary>
        /// Rebuilt on each read: analytics keys first, then extra keys, duplicates dropped.
        /// Example: analytics [A] and extra [A, B] give [A, B].
        /// </summary>
        public IReadOnlyList<ColumnId> Keys =>
            Analytics.Keys.Concat(AdditionalWarehouseKeys.Select(r => r.ColumnId)).Distinct().ToArray();

        public bool IsKey(ColumnId columnId)
        {
            // Recomputes Keys on every call.
            return Keys.Contains(columnId);
        }

        /// <summary>
        /// Exposes the live step list in insertion order.
        /// </summary>
        public IEnumerable<IStepState> Steps => _steps;

        public void AddStep(IStepState step)
        {
            _steps.Add(step);
        }

        public void InsertStep(Guid previousStepId, IStepState step)
        {
            // Places the step directly after the one whose Id matches previousStepId, shifting
            // later steps down.
            _steps.Insert(_steps.IndexOf(s => s.Id == previousStepId) + 1, step);
        }

        public void RemoveStep(Guid stepId)
        {
            // Removes every step with this Id; an unknown id removes nothing.
            _steps.RemoveAll(s => s.Id == stepId);
        }

        public ForReporting ForReporting { get; set; }
        public SynchronizeDeletes SynchronizeDeletes { get; set; }
        public EnforceUniqueness EnforceUniqueness { get; set; }
        public PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad { get; set; }
        public PipelineMaterializationMode MaterializationMode { get; set; }
        /// <summary>
        /// Loader, the relationship states and Analytics cannot be replaced after construction.
        /// </summary>
        public ILoaderState Loader { get; }
        public ICubeRelationshipsState CubeRelationshipsState { get; }
        public IFlexibleRelationshipsState FlexibleRelationshipsState { get; }

        public IManyToManyRelationshipsState ManyToManyRelationshipsState { get; }

        public IReferenceRelationshipsState ReferenceRelationshipsState { get; }

        public PipelineErrorConfiguration ErrorConfiguration { get; set; }
        public IReadOnlyList<IMutableProcessScriptReferenceState> ProcessScriptDependencies { get; set; }
        public PicklistConfiguration PicklistConfiguration { get; set; }
        public IPipelineTableSchema ForSerializationOnlySchema { get; set; }
        public IReadOnlyList<IUserPipelineIndex> UserIndexes { get; set; }
        public IPipelineAnalytics Analytics { get; }

        private readonly LocalColumnReferenceCollection _additionalWarehouseKeys = new LocalColumnReferenceCollection();
        public IColumnTranslations ColumnCaptions { get; }
        public IColumnTranslations ColumnDescriptions { get; }

        /// <summary>
        /// Two states are equal when their Ids match, whatever their other contents.
        /// </summary>
        private bool Equals(IPipelineState other)
        {
            return Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return obj is IPipelineState state && Equals(state);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Keys the extra warehouse columns by ColumnId so lookups and removals go by column id.
        /// </summary>
        private class LocalColumnReferenceCollection : KeyedCollection<ColumnId, ILocalColumnReference>
        {
            protected override ColumnId GetKeyForItem(ILocalColumnReference item)
            {
                return item.ColumnId;
            }
        }
    }




}
