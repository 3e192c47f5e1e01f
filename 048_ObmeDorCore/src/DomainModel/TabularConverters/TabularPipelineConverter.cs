/*
 * Converts pipelines for a tabular semantic layer. UpdatePipelines goes through every pipeline
 * whose loader isn't a date-settings loader: it strips attribute property links and name columns,
 * turning a differing name column into an order-by reference, then hands each cube relationship to
 * the relationship converter with the date key column of the supplied date pipeline loader.
 * GenerateNewDatePipelineFromOld rebuilds a date pipeline from the old settings with the layer
 * type set to Tabular, and GenerateNewDatePipeline builds a default one. Both run the configurator
 * on the new pipeline before returning it.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.TabularConverters
{
    public class TabularPipelineConverter : ITabularPipelineConverter
    {
        private ITabularRelationshipConverter _tabularRelationshipConverter;
        private IDatePipelineFactory _datePipelineFactory;
        private IDatePipelineConfigurator _configurator;

        public TabularPipelineConverter(
            ITabularRelationshipConverter tabularRelationshipConverter,
            IDatePipelineFactory datePipelineFactory,
            IDatePipelineConfigurator configurator)
        {
            _tabularRelationshipConverter = tabularRelationshipConverter;
            _datePipelineFactory = datePipelineFactory;
            _configurator = configurator;
        }

        public void UpdatePipelines(IReadOnlyList<IPipeline> pipelinesToUpdate, IFromDateSettingsLoader datePipelineLoader)
        {
            // Date pipelines are filtered out, so the date pipeline behind datePipelineLoader is
            // never rewritten here; it only supplies the key column that date relationships are
            // repointed to.
            foreach (var pipeline in pipelinesToUpdate.Where(p => p.Loader is not IFromDateSettingsLoader))
            {
                UpdateColumns(pipeline);
                // convert relationships
                foreach (var relationship in pipeline.State.CubeRelationshipsState.CubeRelationshipStates.ToArray())
                {
                    // The relationship states were copied to an array before the loop, so the
                    // converter's call to ReplaceWith for each relationship doesn't alter the
                    // sequence being enumerated.
                    _tabularRelationshipConverter.ConvertRelationship(pipeline, relationship, datePipelineLoader.DateSettings.DateKeyColumn);
                }
            }
        }

        private static void UpdateColumns(IPipeline pipeline)
        {
            var currentSchema = pipeline.Schema;

            // conver attribute analytics
            foreach (var kvp in pipeline.Analytics.ColumnAnalytics)
            {
                var analytics = kvp.Value.AttributeAnalytics;
                // PropertyOf is cleared on every column, whether or not its attribute analytics
                // are enabled.
                analytics.PropertyOf = null;

                if (analytics.Enabled)
                {
                    var nameColumn = analytics.NameColumn?.Resolve(currentSchema);
                    // Example: column A has name column B, and B resolves in the schema, so B's
                    // analytics get an order-by reference to A. If the name column doesn't
                    // resolve, or resolves to A itself, no order-by is set, but the name column is
                    // still cleared below.
                    if (nameColumn != null && nameColumn.Id != kvp.Key)
                    {
                        var currentColumn = currentSchema[kvp.Key];
                        // if current name column is different than original, set OrderByColumn
                        if (currentColumn != null)
                        {
                            // The order-by is written to the name column's analytics, not to the
                            // analytics of the column being iterated.
                            pipeline.Analytics[nameColumn.Id].AttributeAnalytics.OrderByAttribute = new LocalColumnReference(currentColumn);
                        }
                    }

                    // remove Name Column
                    analytics.NameColumn = null;
                }
            }
        }

        public IPipeline<IFromDateSettingsLoader> GenerateNewDatePipelineFromOld(IPipeline oldDatePipeline)
        {
            // The old pipeline's loader must be a FromDateSettingsLoader; any other loader makes
            // the as-cast null, and reading DateSettings then throws.
            var dateSettings = (oldDatePipeline.Loader as FromDateSettingsLoader).DateSettings;

            // create new pipeline

            var newDateSettings = new DateSettings(
                dateSettings.FirstDay,
                dateSettings.LastDay,
                dateSettings.CalendarHierarchies,
                dateSettings.Cultures,
                dateSettings.LastDayIsRelative,
                dateSettings.LastDayYearOffset,
                dateSettings.DateFormatString,
                SemanticLayerType.Tabular);

            // Creation takes only the display name, so the next line copies the whole old Name
            // object onto the new pipeline.
            var newDatePipeline = _datePipelineFactory.CreatePipeline(oldDatePipeline.Name.Display, newDateSettings);
            newDatePipeline.Name = oldDatePipeline.Name;

            // The configurator runs only after the name is copied, so it sees the final name.
            _configurator.ConfigurePipeline(newDatePipeline);

            return newDatePipeline;
        }

        public IPipeline<IFromDateSettingsLoader> GenerateNewDatePipeline()
        {
            // The new pipeline is named "Date" and uses DateSettings built from the layer type
            // alone.
            var newDatePipeline =
                _datePipelineFactory.CreatePipeline(
                    new LocalizableString("Date"),
                    new DateSettings(SemanticLayerType.Tabular));

            _configurator.ConfigurePipeline(newDatePipeline);

            return newDatePipeline;
        }

    }
}
