/*
 * Wraps an existing IPipeline so it can be used through the generic IPipeline<TLoader> interface,
 * which gives callers the loader typed as TLoader instead of ILoader. The wrapper keeps no state
 * of its own: every property getter, setter and method forwards to the wrapped pipeline. Changes
 * made through either object are therefore visible through the other. Equality and hash code
 * depend only on Id, so a wrapper compares equal to any IPipeline whose Id compares equal.
 */
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Indexes;
	using Loaders;
	using Picklists;
	using Processing.Scripts;
	using Results;
	using Steps;
	using GarmeFen.Core.Localization;
	using ObmeDor.Core.Relational;
	using ObmeDor.SqlGraph;

	/// <summary>
	/// The debugger text reads Name.Database, which goes through the forwarded Name property to the
	/// inner pipeline.
	/// </summary>
	[DebuggerDisplay("Pipeline: {Name.Database}")]
    public class Pipeline<TLoader> : IPipeline<TLoader>
       where TLoader : ILoader
	{
		/// <summary>
		/// Holds all the state behind this wrapper and is assigned only in the constructor.
		/// </summary>
		private IPipeline innerPipeline;

		/// <summary>
		/// The argument is stored without a null check, so a null pipeline fails only when a member
		/// is first used. The loader type is not checked here either.
		/// </summary>
		public Pipeline ( IPipeline pipeline )
		{
			innerPipeline = pipeline;
		}


		public IEnumerable<IPipeline> Dependencies
        {
	        get
	        {
		       return innerPipeline.Dependencies;
	        }
        }

		public IEnumerable<PipelineDependency> CategorizedDependencies
        {
	        get
	        {
		        return innerPipeline.CategorizedDependencies;
	        }
        }

		public IPipelineState State
        {
	        get
	        {
		       return innerPipeline.State;
	        }
        }

		public IReadOnlyList<IUserPipelineIndex> UserIndexes
        {
	        get
	        {
		       return innerPipeline.UserIndexes;
	        }
        }

		public void AddIndex ( IUserPipelineIndex index )
        {
	        innerPipeline.AddIndex(index);
        }

		public void RemoveIndex ( PipelineIndexId id )
        {
	        innerPipeline.RemoveIndex(id);
        }

		public IReadOnlyList<ICubeRelationship> CubeRelationships
        {
	        get
	        {
		       return innerPipeline.CubeRelationships;
	        }
        }

		public IReadOnlyList<IFlexibleRelationship> FlexibleRelationships
        {
	        get
	        {
		       return innerPipeline.FlexibleRelationships;
	        }
        }

		public IReadOnlyList<IManyToManyRelationship> ManyToManyRelationships
        {
	        get
	        {
		       return innerPipeline.ManyToManyRelationships;
	        }
        }

		public IReadOnlyList<IReferenceRelationship> ReferenceRelationships
        {
	        get
	        {
		       return innerPipeline.ReferenceRelationships;
	        }
        }

		public IReadOnlyList<IRelationship> AllRelationships
        {
	        get
	        {
		       return innerPipeline.AllRelationships;
	        }
        }

		public ObmeDor.Core.DomainModel.DomainObjectId Id
        {
	        get
	        {
		       return innerPipeline.Id;
	        }
        }

		public IReadOnlyList<ColumnId> Keys
        {
	        get
	        {
		       return innerPipeline.Keys;
	        }
        }

		/// <summary>
		/// The key check is made by the inner pipeline against its own Keys list.
		/// </summary>
		public bool IsKey ( ColumnId columnId )
        {
	        return innerPipeline.IsKey(columnId);
        }

		/// <summary>
		/// This goes to the inner pipeline, and Id is read from it, so after this call Equals and
		/// GetHashCode on this wrapper use the new Id.
		/// </summary>
		public void RegenerateId ()
        {
	        innerPipeline.RegenerateId();
        }

		/// <summary>
		/// The setter writes straight through to the inner pipeline. DerivedPipelineName below has
		/// no setter.
		/// </summary>
		public IPipelineName Name
		{
			get
			{
				return innerPipeline.Name;
			}
			set
			{
				innerPipeline.Name = value;
			}
		}

		public IPipelineName DerivedPipelineName
        {
	        get
	        {
		       return innerPipeline.DerivedPipelineName;
	        }
        }

		public LocalizableString Description
		{
			get
			{
				return innerPipeline.Description;
			}
			set
			{
				innerPipeline.Description = value;
			}
		}

		/// <summary>
		/// A key is added from a column reference but removed by ColumnId.
		/// ClearAdditionalWarehouseKeys and ClearPrimaryKey are separate calls and each forwards on
		/// its own.
		/// </summary>
		public void AddWarehouseKey ( ILocalColumnReference column )
        {
	        innerPipeline.AddWarehouseKey(column);
        }

		public void RemoveWarehouseKey ( ColumnId columnId )
        {
	        innerPipeline.RemoveWarehouseKey(columnId);
        }

		public IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys
        {
	        get
	        {
		       return innerPipeline.AdditionalWarehouseKeys;
	        }
        }

		public void ClearAdditionalWarehouseKeys ()
        {
	        innerPipeline.ClearAdditionalWarehouseKeys();
        }

		public void ClearPrimaryKey ()
		{
			innerPipeline.ClearPrimaryKey();
		}

		public IWarehouseTableId WarehouseTableId
        {
	        get
	        {
		       return innerPipeline.WarehouseTableId;
	        }
        }

		/// <summary>
		/// The cast runs on every read, not once at construction. If the inner loader is not a
		/// TLoader, the cast throws InvalidCastException at that read.
		/// </summary>
		public TLoader Loader
        {
	        get
	        {
		       return (TLoader)innerPipeline.Loader;
	        }
        }

        /// <summary>
        /// Explicit implementation for callers that hold only IPipeline. It returns the inner
        /// loader uncast, so it cannot hit the cast failure of the typed property.
        /// </summary>
        ILoader IPipeline.Loader
		{
			get
			{
				return innerPipeline.Loader;
			}
		}

		public IReadOnlyList<IStep> Steps
        {
	        get
	        {
		       return innerPipeline.Steps;
	        }
        }

        /// <summary>
        /// The step is looked up by Guid in the inner pipeline. Any behaviour for an unknown id
        /// comes from there.
        /// </summary>
        public IStep this[Guid stepId]
        {
	        get
	        {
		       return innerPipeline[stepId];
	        }
        }

		public ForReporting ForReporting
        {
	        get
	        {
		       return innerPipeline.ForReporting;
	        }
	        set
	        {
		        innerPipeline.ForReporting = value;
	        }
        }

		/// <summary>
		/// Returns a WarehouseMaterializationMode, a different type from the
		/// PipelineMaterializationMode held by the MaterializationMode property below.
		/// </summary>
		public WarehouseMaterializationMode GetDerivedMaterializationMode ()
        {
	        return innerPipeline.GetDerivedMaterializationMode();
        }

		/// <summary>
		/// MaterializationMode has no setter here, so this method is how a mode is written through
		/// the wrapper.
		/// </summary>
		public void OverrideMaterializationMode ( PipelineMaterializationMode mode )
        {
	        innerPipeline.OverrideMaterializationMode(mode);
        }

		public PipelineMaterializationMode MaterializationMode
        {
	        get
	        {
		       return innerPipeline.MaterializationMode;
	        }
        }

		public SynchronizeDeletes SynchronizeDeletes
        {
	        get
	        {
		       return innerPipeline.SynchronizeDeletes;
	        }
	        set
	        {
		        innerPipeline.SynchronizeDeletes = value;
	        }
        }

		public EnforceUniqueness EnforceUniqueness
        {
	        get
	        {
		       return innerPipeline.EnforceUniqueness;
	        }
	        set
	        {
		        innerPipeline.EnforceUniqueness = value;
	        }
        }

		public PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad
        {
	        get
	        {
		       return innerPipeline.PerformWarehouseIncrementalLoad;
	        }
	        set
	        {
		        innerPipeline.PerformWarehouseIncrementalLoad = value;
	        }
        }

		/// <summary>
		/// The add methods take *State objects, while the relationship lists above expose
		/// ICubeRelationship and the like. Any conversion between the two happens in the inner
		/// pipeline.
		/// </summary>
		public void AddCubeRelationship ( ICubeRelationshipState relationship )
        {
	        innerPipeline.AddCubeRelationship(relationship);
        }

		public void AddFlexibleRelationship ( IFlexibleRelationshipState relationship )
        {
	        innerPipeline.AddFlexibleRelationship(relationship);
        }

		public void AddManyToManyRelationship ( IManyToManyRelationshipState relationship )
        {
	        innerPipeline.AddManyToManyRelationship(relationship);
        }

		public void AddReferenceRelationship ( IReferenceRelationshipState relationship )
        {
	        innerPipeline.AddReferenceRelationship(relationship);
        }

		/// <summary>
		/// Relationships of all four kinds are removed through this single call by RelationshipId.
		/// </summary>
		public void RemoveRelationship ( RelationshipId relationshipId )
        {
	        innerPipeline.RemoveRelationship(relationshipId);
        }

		public IPipelineTableSchema Schema
        {
	        get
	        {
		       return innerPipeline.Schema;
	        }
        }

        public IPipelineAnalytics Analytics
        {
	        get
	        {
		       return innerPipeline.Analytics;
	        }
        }

        public IColumnTranslations ColumnCaptions
        {
	        get
	        {
		       return innerPipeline.ColumnCaptions;
	        }
        }

        public IColumnTranslations ColumnDescriptions
        {
	        get
	        {
		       return innerPipeline.ColumnDescriptions;
	        }
        }

        public PipelineErrorConfiguration ErrorConfiguration
        {
	        get
	        {
		       return innerPipeline.ErrorConfiguration;
	        }
        }

        /// <summary>
        /// The setter replaces the whole list reference on the inner pipeline rather than changing
        /// items in it.
        /// </summary>
        public IReadOnlyList<IMutableProcessScriptReference> ProcessScriptDependencies
        {
	        get
	        {
		       return innerPipeline.ProcessScriptDependencies;
	        }
	        set
	        {
		        innerPipeline.ProcessScriptDependencies = value;
	        }
        }

        public PicklistConfiguration PicklistConfiguration
        {
	        get
	        {
		       return innerPipeline.PicklistConfiguration;
	        }
	        set
	        {
		        innerPipeline.PicklistConfiguration = value;
	        }
        }

        public IReadOnlyList<IDataScript> DataScriptDependencies
        {
	        get
	        {
		       return innerPipeline.DataScriptDependencies;
	        }
        }

        /// <summary>
        /// The `as` cast makes null and non-IPipeline arguments return false. For an IPipeline,
        /// only the Ids are compared, so two objects with different other settings but equal Ids
        /// count as equal.
        /// </summary>
        public override bool Equals ( object obj )
        {
			var item = obj as IPipeline;
			return item != null && Id.Equals(item.Id);
		}

        /// <summary>
        /// Built from Id alone to match Equals. If the inner pipeline's Id changes, for example
        /// through RegenerateId, this value changes as well. A wrapper used as a key in a
        /// hash-based collection would then have to be removed and added again.
        /// </summary>
        public override int GetHashCode ()
        {
			return Id.GetHashCode();
		}
	}
}
