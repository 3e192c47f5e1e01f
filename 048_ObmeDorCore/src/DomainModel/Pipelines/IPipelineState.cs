/*
 * Mutable state of a pipeline: its name and description, loader, ordered steps, warehouse keys,
 * reporting and load options, relationship collections, analytics, column translations, error
 * configuration, process script dependencies, user indexes and picklists.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[CannotApplyEqualityOperator]
	public interface IPipelineState : IDomainState, IHasDomainId
	{
		void RegenerateId();

		IPipelineName Name { get; set; }

		LocalizableString Description { get; set; }



		/// <summary>
		/// Warehouse keys are added as column references but removed by ColumnId alone.
		/// </summary>
		void AddWarehouseKey(ILocalColumnReference column);

		void RemoveWarehouseKey(ColumnId columnId);

		IEnumerable<ILocalColumnReference> AdditionalWarehouseKeys { get; }


		void ClearAdditionalWarehouseKeys();

		void ClearPrimaryKey();
		
		/// <summary>
		/// Keys exposes the key columns only as ids. IsKey tests a single id against them.
		/// </summary>
		IReadOnlyList<ColumnId> Keys { get; }

		bool IsKey(ColumnId columnId);



		ILoaderState Loader { get; }

		IEnumerable<IStepState> Steps { get; }
		void AddStep(IStepState step);
		/// <summary>
		/// InsertStep places the new step relative to the existing step whose Guid is given;
		/// AddStep takes no position.
		/// </summary>
		void InsertStep(Guid previousStepId, IStepState step);
		/// <summary>
		/// Steps are removed by Guid, not by passing the step state object.
		/// </summary>
		void RemoveStep(Guid stepId);
		ForReporting ForReporting { get; set; }

		SynchronizeDeletes SynchronizeDeletes { get; set; }

		EnforceUniqueness EnforceUniqueness { get; set; }
		
		PerformWarehouseIncrementalLoad PerformWarehouseIncrementalLoad { get; set; }

		PipelineMaterializationMode MaterializationMode { get; set; }
		
		ICubeRelationshipsState CubeRelationshipsState { get; }
		
		IFlexibleRelationshipsState FlexibleRelationshipsState { get; }
		
		IManyToManyRelationshipsState ManyToManyRelationshipsState { get; }
		
		IReferenceRelationshipsState ReferenceRelationshipsState { get; }

		IPipelineAnalytics Analytics { get; }

		IColumnTranslations ColumnCaptions { get; }

		IColumnTranslations ColumnDescriptions { get; }

		PipelineErrorConfiguration ErrorConfiguration { get; }
		
		/// <summary>
		/// Process script dependencies and user indexes are replaced as whole lists through their
		/// setters. Steps, by contrast, change through AddStep, InsertStep and RemoveStep.
		/// </summary>
		IReadOnlyList<IMutableProcessScriptReferenceState> ProcessScriptDependencies { get; set; }
		
		IReadOnlyList<IUserPipelineIndex> UserIndexes { get; set; }

		PicklistConfiguration PicklistConfiguration { get; set; }

		IPipelineTableSchema ForSerializationOnlySchema { get; set; }
	}
}
