/*
 * Re-resolves the column references stored throughout a pipeline against current schemas, so each
 * reference points at its column's latest form. Update runs a fixed sequence of steps.
 * Flexible-relationship clauses go first, against an accumulated step schema. Next come warehouse
 * keys, loader keys, analytics, cube relationships and step filters, then the settings of
 * individual steps, lookups, calculations, user indexes and the picklist caption. Most steps swap
 * a reference for its GetLatestReference result; key lists are rebuilt by clearing and re-adding,
 * and immutable records are replaced through with-expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
	public class PipelineColumnReferencesUpdater : IPipelineColumnReferencesUpdater
	{
		/// <summary>
		/// Used only when updating flexible relationships, to build the schema that foreign-key
		/// clause expressions are resolved against.
		/// </summary>
		private readonly IAccumulatedSchemaGenerator accumulatedSchemaGenerator;
		/// <summary>
		/// The hydrater, the primary-key clause hydrater and the reference factory are all used
		/// only by UpdateReferences, to turn a stored relationship state into a relationship whose
		/// primary-key side can be resolved.
		/// </summary>
		private readonly IFlexibleRelationshipHydrater flexibleRelationshipHydrater;
		private readonly IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater flexibleRelationshipPrimaryKeyClauseExpressionHydrater;
		private readonly IPipelineReferenceFactory pipelineReferenceFactory;

		public PipelineColumnReferencesUpdater(IAccumulatedSchemaGenerator accumulatedSchemaGenerator, IFlexibleRelationshipHydrater flexibleRelationshipHydrater,
			IFlexibleRelationshipPrimaryKeyClauseExpressionHydrater flexibleRelationshipPrimaryKeyClauseExpressionHydrater, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			this.accumulatedSchemaGenerator = accumulatedSchemaGenerator;
			this.flexibleRelationshipHydrater = flexibleRelationshipHydrater;
			this.flexibleRelationshipPrimaryKeyClauseExpressionHydrater = flexibleRelationshipPrimaryKeyClauseExpressionHydrater;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
		}
		
		/// <summary>
		/// Reads pipeline.Schema once and passes that same instance to every pipeline-level update,
		/// so they resolve against one schema object rather than reading the property again between
		/// steps.
		/// </summary>
		public void Update(IPipeline pipeline)
		{
			var pipelineSchema = pipeline.Schema;

			// These updates update columns in steps, so they must run first to ensure
			// references remain valid
			UpdateAccumulatedSchema(pipeline);
			UpdateAdditionalWarehouseKeys(pipeline, pipelineSchema);
			UpdateLoader(pipeline, pipelineSchema);
			UpdateAnalytics(pipeline, pipelineSchema);
			UpdateReportingRelationships(pipeline, pipelineSchema);
			UpdateStepFilters(pipeline);

			UpdateSteps(pipeline);
			UpdateLookups(pipeline);
			UpdateCalculations(pipeline);
			UpdateUserIndexes(pipeline, pipelineSchema); // This must occur after steps update to use merged schema of pipeline columns with historized columns in Editing, Committed Prod and Uncommitted Prod
			UpdateEnumConfiguration(pipeline, pipelineSchema);
		}

		/// <summary>
		/// Each step's filter clauses resolve against that step's own schema, so a new
		/// ClauseReferenceUpdater is built per step. The root clause group must be an
		/// IMutableFilterNode&lt;Clause&gt;, or the cast throws InvalidCastException.
		/// </summary>
		private static void UpdateStepFilters(IPipeline pipeline)
		{
			pipeline.Steps.ForEach(step =>
			{
				var clauseReferenceUpdater = new ClauseReferenceUpdater(step.GetSchema());
				((IMutableFilterNode<Clause>)step.FilterSettings.RootClauseGroup).Clauses<Clause>().ForEach(c => clauseReferenceUpdater.UpdateClause(c));
			});
		}

		private static void UpdateLookups(IPipeline pipeline)
		{
			pipeline.Steps.ForEach(UpdateStepLookups);
		}

		private static void UpdateStepLookups(IStep step)
		{
			// Returning early skips building the pre-lookup schema for steps that have no lookup
			// columns.
			if (step.LookupTransformSettings.ColumnSettings.None())
			{
				return;
			}

			// Lookup columns resolve against the schema before the lookup is applied, so they
			// cannot point at columns the lookup itself adds.
			var preLookupSchema = step.GetPreLookupSchema();
			step.LookupTransformSettings.ColumnSettings.ForEach(s => s.UpdateLocalColumnReference(preLookupSchema));
		}

		private static void UpdateCalculations(IPipeline pipeline)
		{
			pipeline.Steps.ForEach(UpdateStepCalculations);
		}

		private static void UpdateStepCalculations(IStep step)
		{
			if (step.CalculationTransformSettings.ColumnSettings.None())
			{
				return;
			}

			// Calculation inputs resolve against the schema before calculations run;
			// SQL-expression settings are left as they are, and only time-zone conversion and
			// template settings are updated.
			var preCalculationSchema = step.GetPreCalculationSchema();
			step.CalculationTransformSettings.ColumnSettings.ForEach(s => s.Switch
			(
				sqlExpression => { },
				timeZoneConversion => timeZoneConversion.UpdateInputColumnReference(preCalculationSchema),
				template => template.UpdateColumnReferences(preCalculationSchema)
			));
		}

		private static void UpdateAdditionalWarehouseKeys(IPipeline pipeline, IPipelineTableSchema schema)
		{
			// ToArray materializes the new references before the clear below; otherwise the query
			// would read a list that has already been emptied. Keys whose latest reference is null
			// are dropped, so three keys with one removed column come back as two.
			var updatedReferences = pipeline.AdditionalWarehouseKeys
				.Select(k => k.GetLatestReference(schema))
				.NotNull()
				.ToArray();
			pipeline.ClearAdditionalWarehouseKeys();
			updatedReferences.ForEach(pipeline.AddWarehouseKey);
		}
		
		private void UpdateAccumulatedSchema(IPipeline pipeline)
		{
			// The accumulated schema is built from the pipeline's steps, and every flexible
			// relationship's foreign-key side is resolved against it.
			var accumulatedSchema = accumulatedSchemaGenerator.GenerateAccumulatedStepSchema(pipeline);

			pipeline.State.FlexibleRelationshipsState.FlexibleRelationshipStates.ForEach(r => UpdateReferences(r, accumulatedSchema, pipeline));
		}

		/// <summary>
		/// Hydrates one relationship state, picks the schema for its primary-key side, and rewrites
		/// every clause in the relationship's clause tree.
		/// </summary>
		private void UpdateReferences(IFlexibleRelationshipState relationshipState, IPipelineTableSchema accumulatedSchema, IPipeline parentPipeline)
		{
			var parentPipelineJudge = new IsParentPipelineJudge(parentPipeline.Id);
			var hydratedRelationship = flexibleRelationshipHydrater.Hydrate(relationshipState, parentPipelineJudge, pipelineReferenceFactory);

			// If the primary key resolves to this same pipeline, its columns are checked against
			// the accumulated schema. Otherwise the other pipeline's schema is used, and an empty
			// PipelineTableSchema is used when the primary key does not resolve.
			var primaryKeyAccumulatedSchema = parentPipeline.Equals(hydratedRelationship.ResolvePrimaryKey())
				? accumulatedSchema
				: hydratedRelationship.ResolvePrimaryKey()?.Schema ?? new PipelineTableSchema();

			var clauseReferenceUpdater = new RelationshipClauseReferencesUpdater(
				new FlexibleRelationshipForeignKeyClauseExpressionReferenceUpdater(accumulatedSchema),
				new FlexibleRelationshipPrimaryKeyClauseExpressionReferenceUpdater(primaryKeyAccumulatedSchema, flexibleRelationshipPrimaryKeyClauseExpressionHydrater, relationshipState, parentPipelineJudge, pipelineReferenceFactory)
			);

			// PostOrder visits child clauses before their parent groups.
			relationshipState.RootClauseGroup.PostOrder().ForEach(clauseReferenceUpdater.UpdateReferences);
		}
		
		private static void UpdateLoader(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			// The additional keys are captured before ClearKeys empties the loader.
			var updatedAdditionalKeyReferences = pipeline.Loader.AdditionalKeyReferences
				.Select(k => k.GetLatestReference(pipelineSchema))
				.NotNull()
				.ToArray();
			var updatedPrimaryKeyReference = pipeline.Loader.PrimaryKeyColumnReference?.GetLatestReference(pipelineSchema);
			pipeline.Loader.ClearKeys();
			// Keys are restored only if the primary key still resolves to a column id. Otherwise
			// the loader is left with no keys at all, and resolved additional keys are discarded
			// too.
			if (updatedPrimaryKeyReference?.ColumnId != null)
			{
				pipeline.Loader.SetKeys(updatedPrimaryKeyReference, updatedAdditionalKeyReferences);
			}
		}
		
		private static void UpdateAnalytics(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			// Follows the same clear-and-restore rule as the loader: no primary key means no
			// additional keys either.
			var updatedAdditionalKeyReferences = pipeline.Analytics.AdditionalKeys
				.Select(k => k.GetLatestReference(pipelineSchema))
				.NotNull()
				.ToArray();
			var updatedPrimaryKeyReference = pipeline.Analytics.PrimaryKeyColumnReference?.GetLatestReference(pipelineSchema);
			pipeline.Analytics.ClearKeys();
			if (updatedPrimaryKeyReference?.ColumnId != null)
			{
				pipeline.Analytics.SetKeys(updatedPrimaryKeyReference, updatedAdditionalKeyReferences);
			}

			// Every column's attribute analytics is updated, whatever the outcome of the key
			// handling above.
			foreach (var columnAnalytics in pipeline.Analytics.ColumnAnalytics)
			{
				UpdateAttribute(columnAnalytics.Value.AttributeAnalytics, pipelineSchema);
			}
		}

		private static void UpdateReportingRelationships(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			// Update any relationships to latest reference
			foreach (var relationship in pipeline.CubeRelationships)
			{
				// A null inference column stays null; a non-null one is replaced by its latest
				// reference.
				relationship.HistoryRevisionInferenceColumn = relationship.HistoryRevisionInferenceColumn?.GetLatestReference(pipelineSchema);
			}

			// Mappings with no foreign key are skipped, and the rest are updated in place.
			foreach (var mapping in pipeline.CubeRelationships.SelectMany(r => r.Mappings))
			{
				if (mapping.ForeignKey != null)
				{
					mapping.ForeignKey = mapping.ForeignKey.GetLatestReference(pipelineSchema);
				}
			}
		}

		private static void UpdateAttribute(IAttributeAnalytics attributeAnalytics, IPipelineTableSchema pipelineSchema)
		{
			// Each single reference is updated only when present; a null stays null.
			attributeAnalytics.NameColumn = attributeAnalytics.NameColumn?.GetLatestReference(pipelineSchema);
			attributeAnalytics.PropertyOf = attributeAnalytics.PropertyOf?.GetLatestReference(pipelineSchema);
			attributeAnalytics.OrderByAttribute = attributeAnalytics.OrderByAttribute?.GetLatestReference(pipelineSchema);

			// Additional key columns that no longer resolve are dropped before the list is
			// rebuilt.
			var updatedAdditionalKeyReferences = attributeAnalytics.AdditionalKeyColumns
				.Select(k => k.GetLatestReference(pipelineSchema))
				.NotNull()
				.ToArray();
			attributeAnalytics.ClearAdditionalKeyColumns();
			updatedAdditionalKeyReferences.ForEach(attributeAnalytics.AddAdditionalKeyColumn);

			// Keys are kept as they are and only the values are re-resolved. Null results are not
			// filtered out here, unlike the key columns above.
			var updatedLinkFormatAttributes = attributeAnalytics.LinkFormatAttributes
				.Select(la => (la.Key, la.Value.GetLatestReference(pipelineSchema)));
			attributeAnalytics.SetLinkFormatAttributes(updatedLinkFormatAttributes);
		}
		
		private static void UpdateUserIndexes(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			pipeline.UserIndexes.ForEach(u => u.SetColumns(UpdateIndexColumns(u, pipelineSchema)));
		}

		/// <summary>
		/// Each index column keeps its Id and gets a new PipelineIndexColumn holding the latest
		/// reference. Column is dereferenced without a null check, so every index column must have
		/// one.
		/// </summary>
		private static IReadOnlyList<IPipelineIndexColumn> UpdateIndexColumns(IUserPipelineIndex userPipelineIndex, IPipelineTableSchema pipelineSchema)
		{
			return userPipelineIndex.Columns.Select(c => new PipelineIndexColumn(c.Id, c.Column.GetLatestReference(pipelineSchema))).ToArray();
		}

		private static void UpdateEnumConfiguration(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
		{
			var updatedPicklistConfigurationCaptionColumn = pipeline.PicklistConfiguration.CaptionColumn?.GetLatestReference(pipelineSchema);
			// The configuration is replaced with a with-expression copy instead of being mutated,
			// so only CaptionColumn changes.
			pipeline.PicklistConfiguration = pipeline.PicklistConfiguration with { CaptionColumn = updatedPicklistConfigurationCaptionColumn };
		}

		/// <summary>
		/// Switch needs a handler for every step kind, so each kind is listed. Only unpivot,
		/// classification, rest and forecasting steps carry column references updated here, and the
		/// other handlers do nothing.
		/// </summary>
		private static void UpdateSteps(IPipeline pipeline)
		{
			foreach (var step in pipeline.Steps)
			{
				step.Switch
				(
					initialMapping => { },
					initialPassThrough => { },
					mapping => { },
					sql => { },
					union => { },
					aggregate => { },
					unpivot =>
					{
						foreach (var column in unpivot.UnpivotSettings.UnpivotColumnSettings)
						{
							// Measure columns resolve against the unpivot settings themselves, not
							// against an input schema.
							column.MeasureColumn = column.MeasureColumn.GetLatestReference(unpivot.UnpivotSettings);
						}
					},
					history => { },
					commonOutput => { },
					classification =>
					{
						var schema = classification.InputSchema;
						// Flattens all rules into their column conditions, so every condition in
						// every rule resolves against the classification step's input schema.
						foreach (var clause in classification.ClassificationSettings.Rules.SelectMany(r => r.Condition.AllColumnConditions()))
						{
							clause.Column = clause.Column.GetLatestReference(schema);
						}
					},
					rest =>
					{
						var schema = rest.InputSchema;

						// RestSettings is rebuilt as a whole, keeping the endpoint type and
						// replacing each service configuration with an updated copy, including
						// those the endpoint type does not use.
						rest.RestSettings = new RestSettings(
							rest.RestSettings.RestEndpointType,
							UpdateGeocodingConfiguration(rest.RestSettings.GeocodingConfiguration, schema),
							UpdateSentimentAnalysisConfiguration(rest.RestSettings.SentimentAnalysisConfiguration, schema),
							UpdatePIIDetectionConfiguration(rest.RestSettings.PIIDetectionConfiguration, schema),
							UpdateEntityRecognitionConfiguration(rest.RestSettings.EntityRecognitionConfiguration, schema),
							UpdateOpenAIConfiguration(rest.RestSettings.OpenAIConfiguration, schema),
							UpdateCustomRestConfiguration(rest.RestSettings.CustomRestConfiguration, schema)
						);
					},
					forecasting =>
					{
						var schema = forecasting.InputSchema;

						// Forecasting settings are rebuilt with ResultTable and the aggregation
						// settings carried over unchanged. Optional columns stay null when absent;
						// additional input columns are re-resolved one by one, without null
						// filtering.
						forecasting.ForecastingSettings = new ForecastingSettings(
							forecasting.ForecastingSettings.ResultTable,
							forecasting.ForecastingSettings.SeriesIdentifierColumn?.GetLatestReference(schema),
							forecasting.ForecastingSettings.InputTimeColumn?.GetLatestReference(schema),
							forecasting.ForecastingSettings.ForecastingAggregationSettings,
							forecasting.ForecastingSettings.AdditionalInputColumns.Select(col => col.GetLatestReference(schema)).ToArray(),
							forecasting.ForecastingSettings.ValueColumn?.GetLatestReference(schema)
						);
					}
				);
			}
		}

		private static GeocodingConfiguration UpdateGeocodingConfiguration(GeocodingConfiguration geocodingConfiguration, IPipelineTableSchema inputSchema)
		{
			return geocodingConfiguration with { LocationInputColumn = geocodingConfiguration.LocationInputColumn?.GetLatestReference(inputSchema) };
		}

		private static SentimentAnalysisConfiguration UpdateSentimentAnalysisConfiguration(SentimentAnalysisConfiguration sentimentAnalysisConfiguration, IPipelineTableSchema inputSchema)
		{
			return sentimentAnalysisConfiguration with { TextInputColumn = sentimentAnalysisConfiguration.TextInputColumn?.GetLatestReference(inputSchema) };
		}

		private static PIIDetectionConfiguration UpdatePIIDetectionConfiguration(PIIDetectionConfiguration piiDetectionConfiguration, IPipelineTableSchema inputSchema)
		{
			return piiDetectionConfiguration with { TextInputColumn = piiDetectionConfiguration.TextInputColumn?.GetLatestReference(inputSchema) };
		}

		private static EntityRecognitionConfiguration UpdateEntityRecognitionConfiguration(EntityRecognitionConfiguration entityRecognitionConfiguration, IPipelineTableSchema inputSchema)
		{
			return entityRecognitionConfiguration with { TextInputColumn = entityRecognitionConfiguration.TextInputColumn?.GetLatestReference(inputSchema) };
		}

		private static OpenAIConfiguration UpdateOpenAIConfiguration(OpenAIConfiguration openAIConfiguration, IPipelineTableSchema inputSchema)
		{
			// The query is nested in the configuration, so both levels are copied with
			// with-expressions. The advanced and simple queries are updated separately.
			return openAIConfiguration with
			{
				Query = openAIConfiguration.Query with
				{
					AdvancedQuery = UpdateOpenAISimpleQuery(openAIConfiguration.Query.AdvancedQuery, inputSchema),
					SimpleQuery = UpdateOpenAIBatchQuery(openAIConfiguration.Query.SimpleQuery, inputSchema)
				}
			};
		}

		/// <summary>
		/// Despite its name, this handles the advanced query. Null entries stay null in place, so
		/// parameter positions are preserved.
		/// </summary>
		private static OpenAIAdvancedQuery UpdateOpenAISimpleQuery(OpenAIAdvancedQuery advancedQuery, IPipelineTableSchema inputSchema)
		{
			return advancedQuery with { ParameterColumns = advancedQuery.ParameterColumns.Select(column => column?.GetLatestReference(inputSchema)).ToArray() };
		}

		private static OpenAISimpleQuery UpdateOpenAIBatchQuery(OpenAISimpleQuery simpleQuery, IPipelineTableSchema inputSchema)
		{
			// Handles the simple query's single parameter; a null parameter stays null.
			return simpleQuery with { Parameter = simpleQuery.Parameter?.GetLatestReference(inputSchema) };
		}

		private static CustomRestConfiguration UpdateCustomRestConfiguration(CustomRestConfiguration customRestConfiguration, IPipelineTableSchema inputSchema)
		{
			// Literal query values are returned unchanged. Column values are rewrapped in a new
			// QueryColumnValue whose column is the latest reference, or null when the column is
			// missing.
			return customRestConfiguration with
			{
				QueryParameters = customRestConfiguration.QueryParameters.Select(parameter => parameter with
				{
					Value = parameter.Value.Match
					(
						literal => (IQueryValue)literal,
						column => (IQueryValue)new QueryColumnValue(column.Column?.GetLatestReference(inputSchema))
					)
				}).ToArray()
			};
		}
	}
}
