/*
 * Presents a pipeline as a live view over one IPipelineState: simple properties read and write
 * that state directly, while relationships, steps, the loader and script references are rebuilt by
 * the injected hydraters and factories on every access. Because nothing hydrated is cached, each
 * read returns fresh objects, and changes made through setters or Add/Remove methods show up on
 * the next read. Some values are derived rather than stored: the name and warehouse table id come
 * from a common output step template when one resolves, and the materialization mode is mapped
 * from the stored mode. Identity is the state's Id, which drives equality and hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;

using ObmeDor.SqlGraph;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class Pipeline: IPipeline
    {
        /// <summary>
        /// Sole backing store; every mutator in this class writes here, and every hydrated view is
        /// built from it on demand.
        /// </summary>
        readonly IPipelineState state;

        readonly ILoaderHydrater loaderHydrater;

        readonly IStepHydrater stepHydrater;

        readonly ICubeRelationshipHydrater cubeRelationshipHydrater;

        readonly IFlexibleRelationshipHydrater flexibleRelationshipHydrater;

        readonly IManyToManyRelationshipHydrater manyToManyRelationshipHydrater;

        readonly IDataScriptsProvider dataScriptsProvider;

        readonly IMutableProcessScriptReferenceFactory processScriptReferenceFactory;

        readonly IPipelineDependenciesProvider pipelineDependenciesProvider;

        readonly IPipelineReferenceFactory pipelineReferenceFactory;

        readonly IDataSourceReferenceFactory dataSourceReferenceFactory;

        readonly IReferenceRelationshipHydrater referenceRelationshipHydrater;

        readonly ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater;

        readonly DerivedMaterializationModeProvider derivedMaterializationModeProvider;

        readonly IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider;

        public Pipeline(IPipelineState state,
            ILoaderHydrater loaderHydrater,
            IStepHydrater stepHydrater,
            ICubeRelationshipHydrater cubeRelationshipHydrater,
            IFlexibleRelationshipHydrater flexibleRelationshipHydrater,
            IManyToManyRelationshipHydrater manyToManyRelationshipHydrater,
            IDataScriptsProvider dataScriptsProvider,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            IPipelineDependenciesProvider pipelineDependenciesProvider,
            IPipelineReferenceFactory pipelineReferenceFactory,
            IDataSourceReferenceFactory dataSourceReferenceFactory,
            IReferenceRelationshipHydrater referenceRelationshipHydrater,
            ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
            DerivedMaterializationModeProvider derivedMaterializationModeProvider,
            IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
        {
            this.state = state;
            this.loaderHydrater = loaderHydrater;
            this.stepHydrater = stepHydrater;
            this.cubeRelationshipHydrater = cubeRelationshipHydrater;
            this.flexibleRelationshipHydrater = flexibleRelationshipHydrater;
            this.manyToManyRelationshipHydrater = manyToManyRelationshipHydrater;
            this.dataScriptsProvider = dataScriptsProvider;
            this.processScriptReferenceFactory = processScriptReferenceFactory;
            this.pipelineDependenciesProvider = pipelineDependenciesProvider;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
            this.dataSourceReferenceFactory = dataSourceReferenceFactory;
            this.referenceRelationshipHydrater = referenceRelationshipHydrater;
            this.templateReferenceHydrater = templateReferenceHydrater;
            this.derivedMaterializationModeProvider = derivedMaterializationModeProvider;
            this.optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
        }

        /// <summary>
        /// Holds only cube and flexible relationships, cube ones first; many-to-many and reference
        /// relationships are not included. Both lists are hydrated again on each call.
        /// </summary>
        public IReadOnlyList<IRelationship> AllRelationships => this.CubeRelationships.Concat<IRelationship>(this.FlexibleRelationships).ToArray();

        public IReadOnlyList<ICubeRelationship> CubeRelationships
        {
            get
            {
                // Hydrates each stored cube relationship state anew per access, so callers looping
                // over this should read it once and keep the array.
                return this.state.CubeRelationshipsState.CubeRelationshipStates
                   .Select((r) => this.cubeRelationshipHydrater.Hydrate(r, this.pipelineReferenceFactory))
                   .ToArray();
            }
        }

        public IReadOnlyList<IFlexibleRelationship> FlexibleRelationships
        {
            get
            {
                return this.state.FlexibleRelationshipsState
                   .FlexibleRelationshipStates
                   .Select((r) => this.flexibleRelationshipHydrater.Hydrate(r, new IsParentPipelineJudge(this.Id), this.pipelineReferenceFactory))
                   .ToArray();
            }
        }

        public IReadOnlyList<IManyToManyRelationship> ManyToManyRelationships
        {
            get
            {
                return this.state.ManyToManyRelationshipsState
                    .ManyToManyRelationshipStates
                    .Select(r => this.manyToManyRelationshipHydrater.Hydrate(r, this.pipelineReferenceFactory))
                    .ToArray();
            }
        }

        /// <summary>
        /// Reference relationships also receive a provider reference wrapping this pipeline's own
        /// state, alongside the parent judge and the reference factory.
        /// </summary>
        public IReadOnlyList<IReferenceRelationship> ReferenceRelationships => this.state.ReferenceRelationshipsState.ReferenceRelationshipStates
            .Select(r => this.referenceRelationshipHydrater.Hydrate(r,
                new InstanceRelationshipProviderReference(this.State),
                new IsParentPipelineJudge(this.Id),
                this.pipelineReferenceFactory))
            .ToArray();

        public DomainObjectId Id => this.state.Id;

        public IReadOnlyList<ColumnId> Keys => this.state.Keys;

        public bool IsKey(ColumnId columnId) => this.state.IsKey(columnId);

        /// <summary>
        /// Changes the Id that Equals and GetHashCode use, so a pipeline held in a hash set or
        /// dictionary must be removed before this call and re-added after.
        /// </summary>
        public void RegenerateId()
        {
            this.state.RegenerateId();
        }

        public IPipelineName Name
        {
            get => this.state.Name;
            set
            {
                this.state.Name = value;
            }
        }

        /// <summary>
        /// Uses the name of the template resolved from the first common output step; if there is no
        /// such step or its settings resolve no template, falls back to Name. For example, a
        /// pipeline with only ordinary steps returns Name unchanged.
        /// </summary>
        public IPipelineName DerivedPipelineName
        {
            get
            {
                var commonOutputStep = this.FindCommonOutputStep();

                var template = commonOutputStep.SelectMaybe(s => s.CommonOutputTransformSettings.ResolveTemplate());

                return template.Match(t => (IPipelineName)new PipelineName(t.Name), () => this.Name);
            }
        }

        public LocalizableString Description
        {
            get => this.state.Description;
            set
            {
                this.state.Description = value;
            }
        }

        public void AddWarehouseKey(ILocalColumnReference column)
        {
            this.state.AddWarehouseKey(column);
        }

        public void RemoveWarehouseKey(ColumnId columnId)
        {
            this.state.RemoveWarehouseKey(columnId);
        }

        public IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys => this.state.AdditionalWarehouseKeys;

        public void ClearAdditionalWarehouseKeys() => this.state.ClearAdditionalWarehouseKeys();

        public void ClearPrimaryKey()
        {
            this.state.ClearPrimaryKey();
        }

        /// <summary>
        /// The Database part of the derived name feeds either id type, so a resolved template can
        /// change the table id. ForReporting is cast to bool to pick the kind: true gives a
        /// reporting table id, false a supporting one.
        /// </summary>
        public IWarehouseTableId WarehouseTableId => (bool)this.ForReporting
            ? new ForReportingTableId(this.DerivedPipelineName.Database)
            : (IWarehouseTableId)new SupportingTableId(this.DerivedPipelineName.Database);
        /// <summary>
        /// Hydrated on each access from the stored loader state, with the pipeline and data source
        /// factories.
        /// </summary>
        public ILoader Loader => this.loaderHydrater.Hydrate(this.state.Loader, this.pipelineReferenceFactory, this.dataSourceReferenceFactory);

        /// <summary>
        /// Keeps the stored step order, which Schema relies on when it takes the last step.
        /// </summary>
        public IReadOnlyList<IStep> Steps => this.state.Steps.Select(this.HydrateStep).ToList();

        public IStep this[Guid stepId]
        {
            get
            {
                // Takes the first step whose Id matches, so if ids repeat, later steps are never
                // returned here.
                var stepState = this.state.Steps.FirstOrDefault(s => s.Id == stepId);
                if (stepState == null)
                {
                    // A missing id is reported by exception rather than null, so callers probing
                    // for a step should check Steps first.
                    throw new StepNotFoundException($"Cannot find step with Id {stepId}");
                }

                return HydrateStep(stepState);
            }
        }

        /// <summary>
        /// Shared by Steps, the indexer and FindCommonOutputStep so each hydrated step gets the
        /// same context: this pipeline's state, a parent judge on its Id, and the reference and
        /// template hydraters.
        /// </summary>
        IStep HydrateStep(IStepState stepState)
        {
            return this.stepHydrater.Hydrate(
                stepState,
                new InstanceRelationshipProviderReference(this.State),
                new IsParentPipelineJudge(this.Id),
                this.pipelineReferenceFactory,
                this.templateReferenceHydrater);
        }

        public ForReporting ForReporting
        {
            get { return this.state.ForReporting; }
            set { this.state.ForReporting = value; }
        }

        /// <summary>
        /// Retrieves a pipeline's "best" materialization mode, based on both the pipeline config and local pipeline configuration
        /// </summary>
        public WarehouseMaterializationMode GetDerivedMaterializationMode()
        {
            // Maps the stored mode to a warehouse mode; only Auto and OptimizedForReporting
            // consult an injected provider, the rest map one to one.
            switch (this.state.MaterializationMode)
            {
                case PipelineMaterializationMode.Auto:
                    // Passes this pipeline itself, so the provider decides from the pipeline's
                    // current configuration.
                    return this.derivedMaterializationModeProvider.DeriveMaterializationModeForAuto(this);
                case PipelineMaterializationMode.View:
                    return WarehouseMaterializationMode.View;
                case PipelineMaterializationMode.Table:
                    return WarehouseMaterializationMode.Table;
                case PipelineMaterializationMode.OptimizedForReporting:
                    // Reads the provider's flag on each call: true gives
                    // TableOptimizedForReporting, false gives plain Table.
                    return this.optimizeForWarehouseReportingProvider.OptimizeForWarehouseReporting.Value
                        ? WarehouseMaterializationMode.TableOptimizedForReporting
                        : WarehouseMaterializationMode.Table;
                case PipelineMaterializationMode.TrackChanges:
                    return WarehouseMaterializationMode.TrackChanges;
                default:
                    // Reached for any enum value not listed above, including undefined numeric
                    // values.
                    throw new ArgumentOutOfRangeException(nameof(MaterializationMode));
            }
        }

        public PipelineMaterializationMode MaterializationMode => this.state.MaterializationMode;

        /// <summary>
        /// Writes the stored mode, which the next call to GetDerivedMaterializationMode reads.
        /// </summary>
        public void OverrideMaterializationMode(PipelineMaterializationMode mode)
        {
            this.state.MaterializationMode = mode;
        }

        public SynchronizeDeletes SynchronizeDeletes
        {
            get { return this.state.SynchronizeDeletes; }
            set { this.state.SynchronizeDeletes = value; }
        }

        public EnforceUniqueness EnforceUniqueness
        {
            get { return this.state.EnforceUniqueness; }
            set { this.state.EnforceUniqueness = value; }
        }

        public PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad
        {
            get { return this.state.PerformWarehouseIncrementalLoad; }
            set { this.state.PerformWarehouseIncrementalLoad = value; }
        }

        public void AddCubeRelationship(ICubeRelationshipState relationship)
        {
            this.state.CubeRelationshipsState.AddCubeRelationship(relationship);
        }

        public void AddFlexibleRelationship(IFlexibleRelationshipState relationship)
        {
            this.state.FlexibleRelationshipsState.AddFlexibleRelationship(relationship);
        }

        public void AddManyToManyRelationship(IManyToManyRelationshipState relationship)
        {
            this.state.ManyToManyRelationshipsState.AddManyToManyRelationship(relationship);
        }

        public void AddReferenceRelationship(IReferenceRelationshipState relationship)
        {
            this.state.ReferenceRelationshipsState.AddReferenceRelationship(relationship);
        }

        /// <summary>
        /// The id is passed to all four relationship collections, so the caller need not know which
        /// kind of relationship it names.
        /// </summary>
        public void RemoveRelationship(RelationshipId relationshipId)
        {
            this.state.CubeRelationshipsState.RemoveRelationship(relationshipId);
            this.state.FlexibleRelationshipsState.RemoveRelationship(relationshipId);
            this.state.ManyToManyRelationshipsState.RemoveRelationship(relationshipId);
            this.state.ReferenceRelationshipsState.RemoveRelationship(relationshipId);
        }

        /// <summary>
        /// With at least one step, the schema is the last step's output; with none, it is the
        /// loader's staging schema. Steps is hydrated again for each of the two reads here.
        /// </summary>
        public IPipelineTableSchema Schema => this.Steps.Any() ? this.Steps.Last().GetSchema() : this.Loader.StagingSchema;

        public IPipelineAnalytics Analytics => this.state.Analytics;

        public IColumnTranslations ColumnCaptions => this.state.ColumnCaptions;

        public IColumnTranslations ColumnDescriptions => this.state.ColumnDescriptions;

        public PipelineErrorConfiguration ErrorConfiguration => this.state.ErrorConfiguration;

        public IReadOnlyList<IMutableProcessScriptReference> ProcessScriptDependencies
        {
            // Wraps each stored reference state in a new proxy per read.
            get => this.state.ProcessScriptDependencies.Select(r => this.processScriptReferenceFactory.CreateProcessScriptProxy(r, this.pipelineReferenceFactory)).ToList();
            // Stores only each proxy's State, so the proxy objects themselves are not kept and the
            // getter builds new ones.
            set => this.state.ProcessScriptDependencies = value.Select(r => r.State).ToList();
        }

        /// <summary>
        /// Built from freshly created process script proxies, so it follows any change made through
        /// the ProcessScriptDependencies setter.
        /// </summary>
        public IReadOnlyList<IDataScript> DataScriptDependencies => this.dataScriptsProvider.DataScripts(this.ProcessScriptDependencies);

        /// <summary>
        /// The provider works on the raw state; each dependency it returns is then wrapped through
        /// PipelineDependency.ViaHydration with this pipeline's reference factory.
        /// </summary>
        public IEnumerable<PipelineDependency> CategorizedDependencies => this.pipelineDependenciesProvider.CategorizedDependencies(this.state, this.pipelineReferenceFactory, this.templateReferenceHydrater)
            .Select(dep => PipelineDependency.ViaHydration(dep, this.pipelineReferenceFactory));

        public IPipelineState State => this.state;

        public IReadOnlyList<IUserPipelineIndex> UserIndexes => this.state.UserIndexes;

        public void AddIndex(IUserPipelineIndex index)
        {
            // Replaces the stored list with a new one that has the index appended, rather than
            // mutating it in place; an index with an existing id is appended again.
            this.state.UserIndexes = this.state.UserIndexes.Append(index).ToList();
        }

        public void RemoveIndex(PipelineIndexId id)
        {
            // Drops every index with the given id; an unknown id leaves the contents unchanged but
            // still stores a new list.
            this.state.UserIndexes = this.state.UserIndexes.Where(i => i.Id != id).ToList();
        }

        public PicklistConfiguration PicklistConfiguration
        {
            get => this.state.PicklistConfiguration;
            set => this.state.PicklistConfiguration = value;
        }


        /// <summary>
        /// Takes the pipeline from each categorized dependency, passes them through ResolveValid,
        /// then keeps one pipeline per Id, the first seen.
        /// </summary>
        public IEnumerable<IPipeline> Dependencies => this.CategorizedDependencies
            .Select(d => d.Pipeline)
            .ResolveValid()
            .DistinctBy(p => p.Id);

        /// <summary>
        /// Equal to any IPipeline with the same Id, whatever its concrete type; null or a
        /// non-pipeline object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pipeline = obj as IPipeline;
            return pipeline != null
                && this.Id.Equals(pipeline.Id);
        }

        public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares, keeping the two consistent.
            return this.Id.GetHashCode();
        }

        Maybe<ICommonOutputStep> FindCommonOutputStep()
        {
            // Only the ninth MatchSpecific handler is given, turning a common output step state
            // into a present Maybe; the other slots are passed null, and Values keeps only the
            // present results.
            var commonOutputSteps = this.state.Steps
                .Select(s => s.MatchSpecific<Maybe<CommonOutputStepState>>(
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        co => co.Maybe(),
                        null,
                        null,
                        null,
                        null
                    ))
                .Values();

            // Hydrates only the first common output step found, through the shared HydrateStep,
            // and casts the result to the common output step interface.
            return commonOutputSteps.FirstOrNone()
                .Select(commonOutputStepState => (ICommonOutputStep)this.HydrateStep(commonOutputStepState));
        }
    }   
}
