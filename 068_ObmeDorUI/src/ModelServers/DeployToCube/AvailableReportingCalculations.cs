/*
 * Builds the cube calculated members offered for reporting. One path loads the calculation
 * resources listed in the sub-resource properties. The other finds history pipelines whose
 * reporting settings are compensating and that have a default relationship to a date pipeline. For
 * each hierarchy of that date dimension, it yields a Total To Date member for the row count, when
 * counting is enabled, and for each compensated measure column. Both overloads of
 * CreateTotalToDateCalculation share the cube identifier generator, so names match the ones the
 * cube deployment produces.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using MeasureGroup = Pelvazo.Query.QueryParts.MeasureGroup;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public class AvailableReportingCalculations : IAvailableReportingCalculations
    {
        /// <summary>
        /// The injected collaborators are only read after construction, so one instance can serve
        /// repeated enumerations of either calculation list.
        /// </summary>
        private IModelSubResourcePropertiesProvider subResourceProperties;
        private IUserResourceService resourceService;
        private IReadOnlyModel model;
        private ISanitizingCubeIdentifiersGenerator sanitizingCubeIdentifiersGenerator;
        private IPipelineTypeJudge pipelineTypeJudge;
        private ISystemTemplateFactory systemTemplateFactory;
        private IHistoryStepProvider historyStepProvider;
        private IDimensionHierarchyProvider dimensionHierarchyProvider;
        private IHistoryStepCompensatedMeasures historyStepCompensatedMeasures;

        public AvailableReportingCalculations(IModelSubResourcePropertiesProvider subResourceProperties, IUserResourceService resourceService, IReadOnlyModel model, ISanitizingCubeIdentifiersGenerator sanitizingCubeIdentifiersGenerator, IPipelineTypeJudge pipelineTypeJudge, ISystemTemplateFactory systemTemplateFactory, IHistoryStepProvider historyStepProvider, IDimensionHierarchyProvider dimensionHierarchyProvider, IHistoryStepCompensatedMeasures historyStepCompensatedMeasures)
        {
            this.subResourceProperties = subResourceProperties;
            this.resourceService = resourceService;
            this.model = model;
            this.sanitizingCubeIdentifiersGenerator = sanitizingCubeIdentifiersGenerator;
            this.pipelineTypeJudge = pipelineTypeJudge;
            this.systemTemplateFactory = systemTemplateFactory;
            this.historyStepProvider = historyStepProvider;
            this.dimensionHierarchyProvider = dimensionHierarchyProvider;
            this.historyStepCompensatedMeasures = historyStepCompensatedMeasures;
        }

        public IEnumerable<OlapResource> GetSubResourceCalculations()
        {
            // Each calculation id is resolved to an OlapResource for reading, and the results then
            // pass through NotNull before being returned lazily.
            return this.subResourceProperties.Calculations.Select((p) =>
            {
                return this.resourceService.GetForRead<OlapResource>(p.Id);
            }).NotNull();
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is evaluated until a caller enumerates it. A history
        /// pipeline yields nothing unless it has a related default date pipeline. For example, 2
        /// date hierarchies, counting enabled and 3 compensated columns give 2 × (1 + 3) = 8
        /// calculations.
        /// </summary>
        public IEnumerable<OlapResource> GetHistoryPipelineCalculations()
        {
            IEnumerable<IPipeline> historyPipelines = from pipeline in this.model.AllPipelines
                                                      where this.IsCompensatingHistoryPipeline(pipeline)
                                                      select pipeline;
            // Walking the enumerator inside using has the same effect as foreach: the query is
            // disposed even when the caller stops enumerating early.
            using (var historyPipelineIterator = historyPipelines.GetEnumerator())
            {
                while (historyPipelineIterator.MoveNext())
                {
                    IPipeline historyPipeline = historyPipelineIterator.Current;
                    IPipeline relatedDatePipeline = this.FindRelatedDatePipeline(historyPipeline);
                    if (relatedDatePipeline != null)
                    {
                        string dateDimensionName = this.sanitizingCubeIdentifiersGenerator.GenerateDimensionName(relatedDatePipeline);
                        // The hierarchies are materialised once because the count decides folder
                        // placement and the list is then iterated.
                        List<IHierarchyAnalytics> dateHierarchies = this.dimensionHierarchyProvider.GetHierarchies(relatedDatePipeline, relatedDatePipeline.Schema).ToList();
                        bool isMultipleDateHierarchies = dateHierarchies.Count > 1;
                        ObmeDor.Core.DomainModel.Pipelines.Results.IPipelineTableSchema historyPipelineSchema = historyPipeline.Schema;
                        foreach (IHierarchyAnalytics dateHierarchy in dateHierarchies)
                        {
                            // With a single date hierarchy the calculations get no display folder.
                            // With several, each set is placed in a folder named after its
                            // hierarchy, which keeps otherwise identical measure names apart.
                            GarmeFen.Core.Localization.LocalizableString displayFolderName = isMultipleDateHierarchies ? dateHierarchy.Name : null;
                            // Only create Total To Date calculations that go based off the number of 
                            // Rows if the pipeline had a count enabled
                            if (historyPipeline.Analytics.CountMeasureEnabled)
                            {
                                string rowsCalculationName = this.sanitizingCubeIdentifiersGenerator.GenerateCountMeasureName(historyPipeline.Analytics);
                                yield return this.CreateTotalToDateCalculation(historyPipeline.Analytics.CountMeasureName.Value, rowsCalculationName, dateDimensionName, displayFolderName, dateHierarchy, historyPipeline);
                            }

                            // The ColumnAnalytics lookup by column id expects analytics to exist
                            // for every column judged compensated. The query is rebuilt for each
                            // hierarchy, so the compensation check reruns per hierarchy.
                            IEnumerable<ColumnWithAnalytics> measuresWithAnalytics = from c in historyPipelineSchema.Columns
                                                                                     where this.historyStepCompensatedMeasures.IsCompensatedMeasure(historyPipeline, c)
                                                                                     select new ColumnWithAnalytics(c, historyPipeline.Analytics.ColumnAnalytics[c.Id]);

                            foreach (ColumnWithAnalytics measure in measuresWithAnalytics)
                            {
                                yield return this.CreateTotalToDateCalculation(measure, dateDimensionName, displayFolderName, dateHierarchy, historyPipeline);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derives the cube measure name from the column, honouring the model's bare display name
        /// setting. It uses the column's database name as the calculation's name.
        /// </summary>
        private PelvazoCalculatedMember CreateTotalToDateCalculation(IColumnWithAnalytics measure, string dateDimensionName, GarmeFen.Core.Localization.LocalizableString displayFolderName, IHierarchyAnalytics dateHierarchy, IPipeline historyPipeline)
        {
            string measureName = this.sanitizingCubeIdentifiersGenerator.GenerateColumnMeasureName(historyPipeline, measure, this.model.UseBareDisplayNamesForMeasures());
            return this.CreateTotalToDateCalculation(measure.Name.Database, measureName, dateDimensionName, displayFolderName, dateHierarchy, historyPipeline);
        }

        /// <summary>
        /// Composes MDX-style identifiers. For example, dimension "Date", hierarchy "Calendar" and
        /// measure "Amount" give the hierarchy "[Date].[Calendar]" with its CurrentMember applied,
        /// and the measure "[Measures].[Amount]". The deployment unique name combines the measure,
        /// dimension and hierarchy, so the same measure gets a distinct member per date hierarchy.
        /// </summary>
        private PelvazoCalculatedMember CreateTotalToDateCalculation(string name, string measureName, string dateDimensionName, GarmeFen.Core.Localization.LocalizableString displayFolderName, IHierarchyAnalytics dateHierarchy, IPipeline historyPipeline)
        {
            string measureGroupName = this.sanitizingCubeIdentifiersGenerator.GenerateMeasureGroupName(historyPipeline);
            string dateHierarchyName = this.sanitizingCubeIdentifiersGenerator.GenerateHierarchyName(dateHierarchy);

            IMember dateHierarchyMember = new Hierarchy($"[{dateDimensionName}].[{dateHierarchyName}]");
            // The CurrentMember template makes the formula accumulate up to the date member in the
            // current query context rather than over the whole hierarchy.
            dateHierarchyMember.TemplateInstances.Add(this.systemTemplateFactory.CurrentMember);

            string fullMeasureName = $"[Measures].[{measureName}]";

            // The member is placed in the history pipeline's own measure group, and its numeric
            // formula wraps the base measure in the TotalToDateNoAggregationOptimization template.
            PelvazoCalculatedMember historyCalculation = new PelvazoCalculatedMember
            {
                Name = new GarmeFen.Core.Localization.LocalizableString(name),
                UniqueNameForDeployment = QueryPart.HistoricalMeasureUniqueName(fullMeasureName, dateDimensionName, dateHierarchyName),
                DisplayFolder = displayFolderName,
                MeasureGroup = new MeasureGroup(measureGroupName),
                Formula = new Formula(FormulaType.Numeric, this.systemTemplateFactory.TotalToDateNoAggregationOptimization(
                    new FormulaMember(FormulaType.Numeric, new Measure(fullMeasureName)),
                    dateHierarchyMember
                ))
            };

            return historyCalculation;
        }

        /// <summary>
        /// Returns true only for a history step with compensating reporting settings. SCD and
        /// snapshotting settings, a missing history step, or the enabled switch all give false.
        /// </summary>
        private bool IsCompensatingHistoryPipeline(IPipeline pipeline)
        {
            // While this switch is enabled, every pipeline is rejected, so
            // GetHistoryPipelineCalculations yields nothing at all.
            if (ModellerCoreSwitch.ChrisMagicArchive.Enabled)
            {
                return false;
            }

            IHistoryStep historyStep = this.historyStepProvider.GetHistoryStep(pipeline);
            if (historyStep != null)
            {
                // The static lambdas capture no state. Each settings variant maps to a fixed
                // answer.
                return historyStep.ReportingSettings.Match(
                    scdSettings: static (HistoryScdSettings scdSettings) =>
                    {
                        return false;
                    },
                    compensatingSettings: static (HistoryCompensatingSettings compensatingSettings) =>
                    {
                        return true;
                    },
                    snapshottingSettings: static (HistorySnapshottingSettings snapshottingSettings) =>
                    {
                        return false;
                    }
                );
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the first cube relationship in declaration order that qualifies and returns the
        /// pipeline on its primary-key side. It returns null when none qualifies, and the caller
        /// then skips the pipeline.
        /// </summary>
        private IPipeline FindRelatedDatePipeline(IPipeline pipeline)
        {
            ICubeRelationship datePipelineRelationship = pipeline.CubeRelationships.Where(this.IsDefaultDatePipelineRelationship).FirstOrDefault();
            if (datePipelineRelationship == null)
            {
                return null;
            }

            return datePipelineRelationship.ResolvePrimaryKey();
        }

        private bool IsDefaultDatePipelineRelationship(IRelationship relationship)
        {
            IPipeline relatedPipeline = relationship.ResolvePrimaryKey();
            // The null check comes first so the date judge never receives an unresolved pipeline.
            // Both a date pipeline and the default flag are required.
            return relatedPipeline != null && this.pipelineTypeJudge.IsDatePipeline(relatedPipeline) && relationship.IsDefaultRelationship;
        }
    }
}
