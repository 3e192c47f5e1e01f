/*
 * Adds financial-dimension lookup columns to a pipeline by joining it to another pipeline that
 * already holds one calculated column per dimension. Subclasses supply the table names that
 * qualify on each side and the join clauses. AddDimensionLookups first checks the pipeline's
 * primary source table and finds the target pipeline. It then tries each selected dimension: it
 * skips dimensions that already have the lookup or that the target lacks, imports a new
 * relationship, and adds a lookup on the pipeline's first step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.SageX3.Api;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
	public abstract class SageX3LookupFinancialDimensionFkColumnsFromOtherPipelinesUpdaterBase
	{
		/// <summary>
		/// Appended to each lookup column id, so a column this class added can be found again on
		/// later runs.
		/// </summary>
		internal static readonly Guid LookupIdMarker = new("98a1f0de-7a09-4840-81be-5c857776c739");

		private readonly ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator;

		private readonly IRelationshipImporter relationshipImporter;

		private readonly IAddLookupUpdater addLookupUpdater;

		private readonly IModelPipelineSearch pipelineSearch;

		private readonly IPipelineReferenceStateFactory pipelineReferenceStateFactory;

		/// <summary>
		/// Table name of the target pipeline that holds the dimension calculation columns.
		/// </summary>
		protected abstract string LookupSourceTableName { get; }

		protected SageX3LookupFinancialDimensionFkColumnsFromOtherPipelinesUpdaterBase(ISageX3ConfigurableSourceColumnNameGenerator sourceNameGenerator, IRelationshipImporter relationshipImporter, IAddLookupUpdater addLookupUpdater, IModelPipelineSearch pipelineSearch, IPipelineReferenceStateFactory pipelineReferenceStateFactory)
		{
			this.sourceNameGenerator = sourceNameGenerator;
			this.relationshipImporter = relationshipImporter;
			this.addLookupUpdater = addLookupUpdater;
			this.pipelineSearch = pipelineSearch;
			this.pipelineReferenceStateFactory = pipelineReferenceStateFactory;
		}

		/// <summary>
		/// Only pipelines loaded straight from a data source table can qualify, because every other
		/// loader kind yields a null table id.
		/// </summary>
		public bool ShouldUpdatePipeline(IPipeline pipeline)
		{
			var tableId = PipelineTableId(pipeline);
			return tableId != null && IsLookupFkTableName(tableId.Table);
		}

		public async Task AddDimensionLookups(IPipeline pipeline, IConfiguredDataSource dataSource, ISageX3AppliedDimensionsProvider selectedDimensions, CancellationToken cancellationToken)
		{
			// Exceptions for which AlwaysThrow() is false are swallowed, so lookups added before
			// the failure stay in place and the rest are skipped.
			try
			{
				if (!ShouldUpdatePipeline(pipeline))
				{
					return;
				}

				// Takes the first existing pipeline for the target table; when there is none, no
				// dimension gets a lookup.
				var targetPipeline = pipelineSearch.FindExistingPipelines(dataSource, new VirtualTableId(string.Empty, LookupSourceTableName)).FirstOrDefault();

				if (targetPipeline is not null)
				{
					foreach (var sx3Dimension in await selectedDimensions.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(continueOnCapturedContext: false))
					{
						AddLookupIfNotPresent(pipeline, dataSource, targetPipeline, sx3Dimension);
					}
				}
			}
			catch (Exception exception) when (!exception.AlwaysThrow())
			{
			}
		}

		/// <summary>
		/// Decides from the primary source table name whether this updater handles the pipeline.
		/// </summary>
		protected abstract bool IsLookupFkTableName(string tableName);

		/// <summary>
		/// Returns the join clauses from the pipeline to the target; a null entry means a needed
		/// column is missing.
		/// </summary>
		protected abstract IReadOnlyList<IRelationshipClauseState> GetRelationshipClauses(IPipeline pipeline, IConfiguredDataSource dataSource, IPipeline targetPipeline);

		private void AddLookupIfNotPresent(IPipeline pipeline, IConfiguredDataSource dataSource, IPipeline targetPipeline, SageX3Dimension dimension)
		{
			var columnId = LookupColumnId(dimension);

			// The id contains the dimension code and LookupIdMarker, for example "Dimension
			// CC_{LookupIdMarker}" for code CC, so a match means the lookup already exists and
			// rerunning adds nothing.
			if (pipeline.Steps.First().GetSchema()[columnId] is not null)
			{
				return;
			}

			var calculationsColumnId = CalculationColumnId(dimension);

			// The target must expose "Dimension CC_{CalculationIdMarker}" for the same code;
			// otherwise this dimension is skipped.
			if (targetPipeline.Schema[calculationsColumnId] is not { } targetColumn)
			{
				return;
			}

			// A new relationship is imported for each dimension that reaches this point, even when
			// the target pipeline is the same.
			var relationshipState = AddLookupRelationship(pipeline, dataSource, targetPipeline);

			if (relationshipState is null)
			{
				return;
			}

			var lookup = CreateLookup(columnId, relationshipState, targetColumn, LookupColumnName(dimension));
			// The lookup is attached to the pipeline's first step, the same step whose schema was
			// checked above.
			addLookupUpdater.AddLookup(pipeline, pipeline.Steps.First().Id, lookup);
		}

		private IRelationshipState AddLookupRelationship(IPipeline fromPipeline, IConfiguredDataSource dataSource, IPipeline targetPipeline)
		{
			IReadOnlyList<IRelationshipClauseState> relationshipClauses = GetRelationshipClauses(fromPipeline, dataSource, targetPipeline);

			// A null clause comes from ColumnMapping or LiteralMapping when a column could not be
			// found, so the whole relationship is dropped rather than built with a partial join.
			if (relationshipClauses.Any(c => c is null))
			{
				return null;
			}

			// The relationship gets a fresh id and points to the target pipeline, and its clauses
			// are grouped under a new group id.
			var relationshipState = new FlexibleRelationshipState(
				RelationshipId.CreateNew(),
				null,
				null,
				pipelineReferenceStateFactory.CreateReferenceState(targetPipeline),
				new ClauseGroupState<IRelationshipClauseState>(Guid.NewGuid(), relationshipClauses),
				RelationshipOrigin.FromDataSource,
				1d);
			// The imported state, not the locally built one, is what the lookup references.
			return relationshipImporter.Import(fromPipeline, relationshipState);
		}

		/// <summary>
		/// The lookup follows one relationship step and copies the target column's data type.
		/// </summary>
		private static ILookupSettings CreateLookup(ColumnId lookupColumnId, IRelationshipState relationship, IColumn targetColumn, DisplayName lookupColumnName)
		{
			return new LookupSettings(
				lookupColumnId,
				[new LookupPathPartState(new RelationshipReferenceState(relationship))],
				targetColumn,
				lookupColumnName,
				targetColumn.DataType);
		}

		/// <summary>
		/// Builds an equality clause between a local foreign-key column and a target column, or
		/// returns null if either column is missing.
		/// </summary>
		protected static IRelationshipClauseState ColumnMapping(IColumn foreignKeyColumn, IColumn primaryKeyColumn)
		{
			if (foreignKeyColumn is null || primaryKeyColumn is null)
			{
				return null;
			}

			return new RelationshipClauseState(Guid.NewGuid())
			{
				ForeignKeyExpression = new FlexibleRelationshipForeignKeyColumnClauseExpression(new LocalColumnReference(foreignKeyColumn)),
				PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(primaryKeyColumn)),
				Operator = OperatorType.Equal,
			};
		}

		/// <summary>
		/// Builds an equality clause that compares a fixed literal with a target column; it returns
		/// null only when the target column is missing.
		/// </summary>
		protected static IRelationshipClauseState LiteralMapping(string literal, IColumn primaryKeyColumn)
		{
			if (primaryKeyColumn is null)
			{
				return null;
			}

			return new RelationshipClauseState(Guid.NewGuid())
			{
				ForeignKeyExpression = new FlexibleRelationshipForeignKeyLiteralClauseExpression(literal),
				PrimaryKeyExpressionState = new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(new ColumnReferenceState(primaryKeyColumn)),
				Operator = OperatorType.Equal,
			};
		}

		/// <summary>
		/// Maps the domain column name to this data source's configured source column name, then
		/// looks it up in the schema, where a missing column gives null.
		/// </summary>
		protected IColumn GetColumn(IPipelineTableSchema pipelineSchema, IConfiguredDataSource dataSource, DomainColumnName domainColumnName)
			=> pipelineSchema[new((string)this.sourceNameGenerator.GetSourceColumnName(domainColumnName, dataSource))];

		/// <summary>
		/// Each loader kind other than a data source table loader returns null.
		/// </summary>
		protected static VirtualTableId PipelineTableId(IPipeline pipeline)
		{
			return pipeline.Loader.Match(
				(IFromDataSourceTableLoader dataSourceTableLoader) => dataSourceTableLoader.PrimarySourceTable,
				(IFromDataSourceQueryLoader _) => null,
				(IFromDateSettingsLoader _) => null,
				(IFromDataEntryLoader _) => null,
				(IFromPipelineLoader _) => null,
				(IFromWarehouseQueryLoader _) => null);
		}

		/// <summary>
		/// The code keeps the id stable across runs, while the display name below uses the
		/// dimension's name.
		/// </summary>
		private static ColumnId LookupColumnId(SageX3Dimension dimension)
		{
			return new ColumnId($"Dimension {dimension.Code}_{LookupIdMarker}");
		}

		private static DisplayName LookupColumnName(SageX3Dimension dimension)
		{
			return new DisplayName(@$"Dimension {dimension.Name}");
		}

		private static ColumnId CalculationColumnId(SageX3Dimension dimension)
		{
			return new ColumnId($"Dimension {dimension.Code}_{SageX3FinancialDimensionsHelper.CalculationIdMarker}");
		}
	}
}
