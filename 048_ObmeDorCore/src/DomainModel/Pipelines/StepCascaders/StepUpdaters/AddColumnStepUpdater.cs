/*
 * Propagates a newly available column from the preceding step's output schema into the given
 * step's input schema, provided the step does not already hold a column with that id. After the
 * column is added, the step-type dispatch in Add extends settings for some step kinds: union
 * mappings, aggregation settings, unpivot pass-through, history tracking and common-output
 * mapping. The other step kinds only receive the schema change. Union mappings come from the
 * injected union mapping factory, and aggregation settings come from the injected aggregation
 * provider.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    /// <summary>
    /// Kept as a single instance; its only fields are the two collaborators set once in the
    /// constructor, so calls share no mutable state.
    /// </summary>
    [SingleInstance]
    public class AddColumnStepUpdater
    {
        private readonly IUnionMappingFactory _unionMappingFactory;
        private readonly Steps.Aggregations.IAggregationProvider _aggregationProvider;

        public AddColumnStepUpdater(IUnionMappingFactory unionMappingFactory,
            Steps.Aggregations.IAggregationProvider aggregationProvider)
        {
            _unionMappingFactory = unionMappingFactory;
            _aggregationProvider = aggregationProvider;
        }

        /// <summary>
        /// Does nothing if the id is absent from the previous step's schema or already present in
        /// the current step's input schema, so a second call with the same id is a no-op.
        /// </summary>
        public void AddColumn(IPipeline pipeline, IStep currentStep, IPipelineTableSchema previousStepSchema, ColumnId columnId)
        {
            IColumn? column = previousStepSchema[columnId];

            if (column != null && ShouldAddColumn(currentStep, column))
            {
                Add(pipeline, currentStep,  column);
            }
        }

        private static bool ShouldAddColumn(IStep currentStep, IColumn column)
        {
            // Presence is judged by column id, not by name, so a same-named column with a
            // different id is still added.
            return currentStep.InputSchema[column.Id] == null;
        }

        private void Add(IPipeline pipeline, IStep step, IColumn column)
        {
            // Every branch adds the column to the input schema first, so any settings created
            // afterwards can refer to a column the step already has.
            step.Switch(
                initialMapping => { UpdateInputSchema(initialMapping, column); },
                initialPassthrough => { UpdateInputSchema(initialPassthrough, column); },
                mapping => { UpdateInputSchema(mapping, column); },
                sql =>
                {
                    // The SQL step's hydrated statement state is marked indeterminate together
                    // with the schema change.
                    sql.HydratedSqlStatementSettings.MarkStateAsIndeterminate();
                    UpdateInputSchema(sql, column);
                },
                union =>
                {
                    UpdateInputSchema(union, column);
                    // The union settings gain a mapping for the new column, which pairs it with
                    // the other side when a match exists.
                    Transforms.Helpers.IUnionMapping newUnionMapping = CreateUnionMapping(union, column);
                    union.UnionSettings.AddSettings(newUnionMapping);
                },
                aggregate =>
                {
                    UpdateInputSchema(aggregate, column);
                    // The provider may return null, and in that case the aggregate step gets the
                    // column in its input schema with no aggregation settings.
                    Transforms.Helpers.AggregationColumnSettings? newAggregationSettings =
                        _aggregationProvider.AggregationForColumn(pipeline, aggregate.AggregateSettings.Template, column);
                    if (newAggregationSettings != null)
                    {
                        aggregate.AggregateSettings.AddSettings(newAggregationSettings);
                    }
                },
                unpivot =>
                {
                    UpdateInputSchema(unpivot, column);
                    // Unpivot steps carry the new column through unchanged as a pass-through
                    // column.
                    unpivot.UnpivotSettings.AddSettings(new Transforms.Helpers.UnpivotPassThroughColumnSettings(column.Id));
                },
                history =>
                {
                    UpdateInputSchema(history, column);
                    // History steps track the new column with the Latest tracking type.
                    history.HistorySettings.AddSettings(new Transforms.Helpers.HistoryColumnSettings(column.Id, Transforms.Helpers.ColumnTrackingType.Latest));
                },
                commonOutput =>
                {
                    UpdateInputSchema(commonOutput, column);
                    // This check runs against the input schema that was just updated, so it must
                    // follow UpdateInputSchema. The column is mapped by its database name only
                    // when the settings report that name as unmapped.
                    if (commonOutput.CommonOutputTransformSettings.HasUnmappedColumn(column.Name.Database, commonOutput.InputSchema))
                    {
                        commonOutput.CommonOutputTransformSettings.MapColumn(column.Id, column.Name.Database);
                    }
                },
                classification =>
                {
                    UpdateInputSchema(classification, column);
                },
                rest =>
                {
                    UpdateInputSchema(rest, column);
                },
                forecasting =>
                {
                    UpdateInputSchema(forecasting, column);
                }
                );
        }

        /// <summary>
        /// If the union reference is non-null and valid, the referenced pipeline's schema is
        /// searched for a column with the same database name. For example, adding "Amount" when
        /// that schema also has "Amount" gives a both-sided mapping of the two ids. Any other case
        /// gives a host-side-only mapping.
        /// </summary>
        private Transforms.Helpers.IUnionMapping CreateUnionMapping(IUnionStep step, IColumn column)
        {
            IPipelineReference reference = step.UnionSettings.UnionPipelineReference;
            if (reference != null && reference.IsValid)
            {
                IColumn? unionColumn = step.UnionSettings.UnionPipelineReference.Resolve().Schema.GetColumnByName(column.Name.Database);
                if (unionColumn != null)
                {
                    return _unionMappingFactory.CreateBothSide(step, column.Id, unionColumn.Id);
                }
            }

            return _unionMappingFactory.CreateHostSideOnly(column.Id);
        }

        /// <summary>
        /// The column object itself is added to the step's schema, not a clone.
        /// </summary>
        private static void UpdateInputSchema(IStep step, IColumn column)
        {
            step.UpdateInputSchema(schema => { schema.Add(column); });
        }
    }
}
