/*
 * Builds a reporting-dimension pipeline for one organization hierarchy. The pipeline is derived
 * from the existing pipeline over the org hierarchies virtual table and registered in the model.
 * It is forced to table materialization, configured, keyed on its "Key" column, and filtered to
 * rows whose HIERARCHYTYPE equals the hierarchy code. After construction, dimension analytics are
 * switched on, the key is named by the Name column, and "Organization" is marked as a parent-child
 * attribute. The filter clause built here is the shape DynamicsAxOrgHierarchyPipelineResolver
 * looks for to find the pipeline again.
 */
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchyPipelineFactory : IDynamicsAxOrgHierarchyPipelineFactory
    {
        private readonly IFromPipelinePipelineFactory pipelineFactory;
        private readonly IFromPipelinePipelineConfigurator pipelineConfigurator;
        private readonly IModel model;
        private readonly IPipelineColumnSearch pipelineColumnSearch;
        private readonly IModelPipelineSearch modelPipelineSearch;

        public DynamicsAxOrgHierarchyPipelineFactory(
            IFromPipelinePipelineFactory pipelineFactory,
            IFromPipelinePipelineConfigurator pipelineConfigurator,
            IModel model,
            IPipelineColumnSearch pipelineColumnSearch,
            IModelPipelineSearch modelPipelineSearch)
        {
            this.pipelineFactory = pipelineFactory;
            this.pipelineConfigurator = pipelineConfigurator;
            this.model = model;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.modelPipelineSearch = modelPipelineSearch;
        }

        public IPipeline<IFromPipelineLoader> Create(DynamicsAxOrgHierarchy orgHierarchy, IConfiguredDataSource dataSource)
        {
            // The pipeline is fully built and in the model before analytics are set up, because
            // the analytics steps look up its columns.
            var hierarchyPipeline = CreateDimensionPipeline(orgHierarchy, dataSource);
            SetupAnalytics(hierarchyPipeline);

            return hierarchyPipeline;
        }

        private void SetupAnalytics(IPipeline hierarchyPipeline)
        {
            hierarchyPipeline.Analytics.DimensionAnalytics.Enabled = true;
            hierarchyPipeline.Analytics.DimensionAnalytics.DimensionType = AnalyticsDimensionType.Regular;

            SetKeyNameColumn(hierarchyPipeline);
            SetParentChildAttribute(hierarchyPipeline);
        }

        /// <summary>
        /// Enables attribute analytics on the "Key" column with the Name column as its display
        /// name; it does nothing if either column is missing.
        /// </summary>
        private void SetKeyNameColumn(IPipeline hierarchyPipeline)
        {
            var pkColumn = pipelineColumnSearch.GetColumn(hierarchyPipeline, "Key");
            var nameColumn = pipelineColumnSearch.GetColumn(hierarchyPipeline, DynamicsAxOrgHierarchiesTable.Columns.Name);

            if (pkColumn == null || nameColumn == null)
                return;

            // Analytics are indexed by column id, so the settings attach to the key column's
            // entry.
            var attributeAnalytics = hierarchyPipeline.Analytics[pkColumn.Id].AttributeAnalytics;
            attributeAnalytics.Enabled = true;
            attributeAnalytics.NameColumn = new LocalColumnReference(nameColumn);
        }

        /// <summary>
        /// Marks the "Organization" column as a parent-child hierarchy attribute, skipping silently
        /// when the pipeline has no such column.
        /// </summary>
        private void SetParentChildAttribute(IPipeline hierarchyPipeline)
        {
            var childKeyColumn = pipelineColumnSearch.GetColumn(hierarchyPipeline, "Organization");

            if (childKeyColumn == null)
                return;

            var attributeAnalytics = hierarchyPipeline.Analytics[childKeyColumn.Id].AttributeAnalytics;
            attributeAnalytics.Enabled = true;
            attributeAnalytics.AttributeDisplayType = AttributeDisplayType.ParentChildHierarchy;
        }

        private IPipeline<IFromPipelineLoader> CreateDimensionPipeline(DynamicsAxOrgHierarchy hierarchy, IConfiguredDataSource dataSource)
        {
            // First throws if the data source has no pipeline for the org hierarchies table, so
            // that source pipeline must exist before any hierarchy pipeline can be created.
            var sourcePipeline = FindPipeline(DynamicsAxOrgHierarchiesTable.TableId, dataSource);

            var dimensionPipeline = pipelineFactory.CreatePipeline(new LocalizableString(hierarchy.Name), sourcePipeline);

            model.AddPipeline(dimensionPipeline);

            dimensionPipeline.OverrideMaterializationMode(PipelineMaterializationMode.Table);
            // The description is the localized org hierarchies text with the hierarchy name filled
            // in.
            dimensionPipeline.Description.SetDefaultCultureValue(
                DynamicsAxOrgHierarchiesText.OrgHierarchies_Description.FormatWith(hierarchy.Name));
                
            // Keys and the hierarchy filter are applied only after ConfigurePipeline, and both
            // look up columns of the new pipeline by name.
            pipelineConfigurator.ConfigurePipeline(dimensionPipeline);
            SetKeys(dimensionPipeline);

            // The clause goes directly under the first step's root clause group; the resolver only
            // inspects those direct children, so nesting it deeper would stop the pipeline being
            // found.
            dimensionPipeline.Steps.First().FilterSettings.RootClauseGroup.AddNode(CreateHierarchyTypeClause(hierarchy, dimensionPipeline));

            return dimensionPipeline;
        }

        private void SetKeys(IPipeline pipeline)
        {
            var primaryKeyColumn = pipelineColumnSearch.GetColumn(pipeline, "Key");

            // The same "Key" column becomes the sole key of both the loader and the analytics,
            // with no alternate keys.
            pipeline.Loader.SetKeys(new LocalColumnReference(primaryKeyColumn), Enumerable.Empty<ILocalColumnReference>());
            pipeline.Analytics.SetKeys(new LocalColumnReference(primaryKeyColumn), Enumerable.Empty<ILocalColumnReference>());
        }

        private Clause CreateHierarchyTypeClause(DynamicsAxOrgHierarchy hierarchy, IPipeline pipeline)
        {
            return new Clause
            {
                Column = new LocalColumnReference(pipelineColumnSearch.GetColumn(
                    pipeline,
                    "HIERARCHYTYPE")),
                Operator = OperatorType.Equal,
                ValueExpression = new FilterLiteralClauseExpression(hierarchy.Code.Value.ToString(CultureInfo.InvariantCulture))
            };
        }

        private IPipeline FindPipeline(VirtualTableId tableId, IConfiguredDataSource dataSource)
        {
            return modelPipelineSearch
                .FindExistingPipelines(dataSource, tableId)
                .First();
        }
    }
}
