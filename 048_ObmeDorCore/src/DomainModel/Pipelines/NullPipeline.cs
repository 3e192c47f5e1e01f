/*
 * Stands in for a pipeline that does not exist, implementing both IPipeline and IPipelineState
 * with inert members. Mutators do nothing, collections come back empty, the loader and warehouse
 * table id are null, and looking up a step by id throws. A few settable auto-properties, such as
 * Name, Description, MaterializationMode and UserIndexes, do keep what is assigned. State returns
 * the same object, so the state view and the pipeline view read the same stored values.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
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

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class NullPipeline : IPipeline, IPipelineState
    {
        /// <summary>
        /// Leaves Name and Description null; the string overload instead builds a name whose
        /// database name follows its display text.
        /// </summary>
        public NullPipeline()
        {
        }

        /// <summary>A null pipeline named for what it stands in for (e.g. a reference that no longer resolves).</summary>
        public NullPipeline(string name) => Name = new PipelineName(new LocalizableString(name));

        public IEnumerable<IPipeline> Dependencies => Array.Empty<IPipeline>();
        /// <summary>
        /// Id is the empty DomainObjectId and RegenerateId leaves it alone, so every instance
        /// reports that same id.
        /// </summary>
        public DomainObjectId Id => DomainObjectId.Empty;

        public void RegenerateId()
        {
        }

        public IPipelineName Name { get; set; }

        /// <summary>
        /// The derived name is simply Name, so it is null after the parameterless constructor.
        /// </summary>
        public IPipelineName DerivedPipelineName => Name;

        public LocalizableString Description { get; set; }

        public void AddWarehouseKey(ILocalColumnReference column)
        {
        }

        public void RemoveWarehouseKey(ColumnId columnId)
        {
        }

        public IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys => Array.Empty<ILocalColumnReference>();

        public void ClearAdditionalWarehouseKeys()
        {
        }

        public void ClearPrimaryKey()
        {
        }

        public IWarehouseTableId WarehouseTableId => null;


        /// <summary>
        /// Both the explicit and the public Loader members return null rather than an empty loader.
        /// </summary>
        ILoaderState IPipelineState.Loader => null;

        IEnumerable<IStepState> IPipelineState.Steps => Array.Empty<IStepState>();

        public void AddStep(IStepState step)
        {
        }

        public void InsertStep(Guid previousStepId, IStepState step)
        {
        }

        public void RemoveStep(Guid stepId)
        {
        }

        public IReadOnlyList<ColumnId> Keys => Array.Empty<ColumnId>();

        public bool IsKey(ColumnId columnId) => false;

        public ILoader Loader => null;

        /// <summary>
        /// Each read builds a fresh empty list; nothing is kept between reads.
        /// </summary>
        public IReadOnlyList<IStep> Steps => new List<IStep>();

        /// <summary>
        /// Through IPipelineState the getter returns the public auto-property but the setter
        /// discards the value, so a value set through the interface is lost while one set on the
        /// class itself is kept; EnforceUniqueness works the same way.
        /// </summary>
        ForReporting IPipelineState.ForReporting
        {
            get => ForReporting;
            set { }
        }

        /// <summary>
        /// SynchronizeDeletes and PerformWarehouseIncrementalLoad read as a new false value on
        /// every read through either view, since their public setters also discard.
        /// </summary>
        SynchronizeDeletes IPipelineState.SynchronizeDeletes
        {
            get => SynchronizeDeletes;
            set { }
        }

        EnforceUniqueness IPipelineState.EnforceUniqueness
        {
            get => EnforceUniqueness;
            set { }
        }

        PerformWarehouseIncrementalLoad IPipelineState.PerformWarehouseIncrementalLoad
        {
            get => PerformWarehouseIncrementalLoad;
            set { }
        }

        public bool OverrideMaterializationMode { get; set; }

        /// <summary>
        /// Any step id throws StepNotFoundException, as the pipeline holds no steps.
        /// </summary>
        public IStep this[Guid stepId] => throw new StepNotFoundException($"Cannot find step with Id {stepId}");

        public ForReporting ForReporting { get; set; }
        

        public PipelineMaterializationMode MaterializationMode { get; set; }

        public WarehouseMaterializationMode GetDerivedMaterializationMode()
        {
            // Always reports View, whatever MaterializationMode or the OverrideMaterializationMode
            // property hold.
            return WarehouseMaterializationMode.View;
        }

        /// <summary>
        /// This IPipeline method ignores the mode; the public OverrideMaterializationMode bool
        /// property is separate and keeps its value.
        /// </summary>
        void IPipeline.OverrideMaterializationMode(PipelineMaterializationMode mode)
        {
        }

        public SynchronizeDeletes SynchronizeDeletes { get=> new SynchronizeDeletes(false); set { } }

        public EnforceUniqueness EnforceUniqueness { get; set; }

        public PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad
        {
            get => new PerformWarehouseIncrementalLoad(false);
            set { }
        }

        public IReadOnlyList<ICubeRelationship> CubeRelationships => Array.Empty<ICubeRelationship>();
        public IReadOnlyList<IFlexibleRelationship> FlexibleRelationships => Array.Empty<IFlexibleRelationship>();
        public IReadOnlyList<IManyToManyRelationship> ManyToManyRelationships => Array.Empty<IManyToManyRelationship>();
        public IReadOnlyList<IReferenceRelationship> ReferenceRelationships => Array.Empty<IReferenceRelationship>();
        public IReadOnlyList<IRelationship> AllRelationships => Array.Empty<IRelationship>();

        public void AddCubeRelationship(ICubeRelationshipState relationship)
        {
        }

        public void AddFlexibleRelationship(IFlexibleRelationshipState relationship)
        {
        }

        public void AddManyToManyRelationship(IManyToManyRelationshipState relationship)
        {
        }

        public void AddReferenceRelationship(IReferenceRelationshipState relationship)
        {
        }

        public void RemoveRelationship(RelationshipId relationshipId)
        {
        }

        /// <summary>
        /// Schema and the four relationship states are built anew on each read, so changes made to
        /// a returned object are not kept.
        /// </summary>
        public IPipelineTableSchema Schema => new PipelineTableSchema();
        public ICubeRelationshipsState CubeRelationshipsState => new CubeRelationshipsState();
        public IFlexibleRelationshipsState FlexibleRelationshipsState => new FlexibleRelationshipsState();
        public IManyToManyRelationshipsState ManyToManyRelationshipsState => new ManyToManyRelationshipsState();
        public IReferenceRelationshipsState ReferenceRelationshipsState => new ReferenceRelationshipsState();
        /// <summary>
        /// Each read builds new analytics around the current Name.
        /// </summary>
        public IPipelineAnalytics Analytics => new PipelineAnalytics(Name);
        /// <summary>
        /// Errors are set to continue; a new configuration object is created per read.
        /// </summary>
        public PipelineErrorConfiguration ErrorConfiguration => new PipelineErrorConfiguration() {ErrorMode = PipelineErrorMode.Continue};

        /// <summary>
        /// Both process-script lists return a fresh empty list and ignore assignment.
        /// </summary>
        IReadOnlyList<IMutableProcessScriptReferenceState> IPipelineState.ProcessScriptDependencies
        {
            get => new List<IMutableProcessScriptReferenceState>();
            set { }
        }

        public IPipelineTableSchema ForSerializationOnlySchema { get; set; }
        public IReadOnlyList<IMutableProcessScriptReference> ProcessScriptDependencies
        {
            get => new List<IMutableProcessScriptReference>();
            set { }
        }
        
        public IReadOnlyList<IDataScript> DataScriptDependencies => Array.Empty<IDataScript>();
        public IEnumerable<PipelineDependency> CategorizedDependencies => Array.Empty<PipelineDependency>();
        /// <summary>
        /// The state view is this same object, so both views share the stored properties.
        /// </summary>
        public IPipelineState State => this;

        /// <summary>
        /// UserIndexes keeps whatever is assigned, while AddIndex and RemoveIndex do nothing.
        /// </summary>
        public IReadOnlyList<IUserPipelineIndex> UserIndexes { get; set; }

        public void AddIndex(IUserPipelineIndex index)
        {

        }

        public void RemoveIndex(PipelineIndexId id)
        {

        }

        public PicklistConfiguration PicklistConfiguration { get; set; }
        /// <summary>
        /// The caption and description translations are never assigned, so they read as null.
        /// </summary>
        public IColumnTranslations ColumnCaptions { get; }
        public IColumnTranslations ColumnDescriptions { get; }
    }
}
