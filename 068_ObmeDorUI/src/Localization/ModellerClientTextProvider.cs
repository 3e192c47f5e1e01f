/*
 * Supplies the UI's localized text to the Autofac container as one shared object that hands out a
 * sequence of text collections. Each collection wraps the ResourceManager exposed by one text
 * class. The classes cover warehouse, authentication, validation, job, pipeline, model, step and
 * view-model areas. The class holds no fields, and its only member is an iterator property, so
 * nothing is built until a caller enumerates it. Each enumeration then creates new wrapper objects
 * over whatever each class's ResourceManager property returns. No call order is needed beyond
 * resolving the provider and enumerating the sequence.
 */
namespace ObmeDor.UI.Localization
{
    using System.Collections.Generic;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core;
    using ObmeDor.CalculationTemplates;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines.Indexes;
    using ObmeDor.Core.DomainModel.Validation;
    using ObmeDor.Core.Relational.Profiling;
    using ObmeDor.UI.Client.DataGatewayManagement;
    using ObmeDor.UI.Client.ModelResource.Collation;
    using ObmeDor.UI.Client.PipelineResource.Calculations;
    using ObmeDor.UI.Client.PipelineResource.Indexes;
    using ObmeDor.UI.Client.PipelineResource.TaskPane;
    using ObmeDor.UI.Client.RoleResource;
    using ObmeDor.UI.Client.SolutionUpgrade;
    using ObmeDor.UI.Localization.Tooltips;
    using ObmeDor.UI.Models.Pipeline.Calculations;
    using ObmeDor.UI.Models.Step;
    using ObmeDor.UI.Models.Step.Rest;
    using ObmeDor.UI.Processing.OnDemandRefresh;
    using ObmeDor.UICore.JobViewModels;
    using ObmeDor.UI.Validation.Model;
    using ObmeDor.Warehouse.AzureSql;
    using ObmeDor.Warehouse.MsSqlServer;
    using ObmeDor.Warehouse.MsSqlServer.Validation;
    using Pelvazo.Web.Core;

    /// <summary>
    /// SingleInstance makes the container share one instance among all callers, and the As list
    /// exposes it as IClientTextProvider. The class keeps no state, so that sharing needs no
    /// locking and carries no per-caller data.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IClientTextProvider) })]
    public class ModellerClientTextProvider : IClientTextProvider
    {
        // Yields 71 collections, one per yield line, in the order written. To add a text area, add
        // one yield line here, and make sure the resource class's namespace is among the using
        // directives above.
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders
        {
            // This is an iterator body, so it runs again on every enumeration, and a caller that
            // enumerates twice gets two separate sets of wrapper objects. If reading a
            // ResourceManager property throws, the exception surfaces during enumeration at that
            // item, after the earlier items have already been yielded.
            get
            {
                // The SQL Server warehouse text comes first, followed by that warehouse's
                // validation codes and the model-server validation codes. The two authentication
                // collections after them cover database and Azure SQL sign-in.
                yield return new ResourceManagerTextCollectionProvider(MsSqlServerWarehouseText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(MsSqlServerWarehouseValidationCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelServerValidationCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(DatabaseAuthenticationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(AzureSqlAuthenticationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CalendarText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ColumnText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ConnectionText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(DataSourceText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CxMigrationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModellerText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelServerText.ResourceManager);
                // ModelServerTooltips is a tooltip class, yet it is listed here among the text
                // collections. ModellerTooltipProvider also registers the same class under the
                // ObmeDor.Tooltips.ModelServer key, so its strings are reachable through both
                // providers.
                yield return new ResourceManagerTextCollectionProvider(ModelServerTooltips.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelWizardText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(PipelineText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ProcessText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(SolutionText.ResourceManager);
                // ParametersText and ParametersText_NonLocal further down are separate classes,
                // and both are yielded. Removing either line leaves the other collection in the
                // sequence.
                yield return new ResourceManagerTextCollectionProvider(ParametersText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ValidationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ValidationCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(HierarchyText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(IndexText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(FolderSelectorText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(LoaderText.ResourceManager);
                // ModelParameterNames_NonLocal, RelationshipText_NonLocal and
                // ParametersText_NonLocal are used as named. RelationshipText is yielded on its
                // own line much later, so its _NonLocal counterpart and it sit at different
                // positions.
                yield return new ResourceManagerTextCollectionProvider(ModelParameterNames_NonLocal.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelParameterDescriptions.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RelationshipText_NonLocal.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ParametersText_NonLocal.ResourceManager);
                // Job text begins here: the general JobText and RoleText, then the job-code text
                // classes that run through CoreJobCodeText, with ProcessScriptText placed among
                // them.
                yield return new ResourceManagerTextCollectionProvider(JobText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RoleText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(AddPipelinesJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CommonJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ProcessModelJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(InitializeModelJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(DataSourceModelUpdateJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RefreshSchemaJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CxMigrationJobCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ProcessScriptText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CoreJobCodeText.ResourceManager);
                // From here the collections follow UI client areas: data gateway management, model
                // collation, warehouse role options and the preview panes. Each of these areas
                // also has a tooltip class in ModellerTooltipProvider.
                yield return new ResourceManagerTextCollectionProvider(DataGatewayManagementText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelCollationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RoleWarehouseOptionsText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(DataSourcePreviewPaneText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(PreviewText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(PipelinePreviewPaneText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(PipelineTaskPaneText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(ModelResourceValidationCodeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(SolutionUpgradeText.ResourceManager);
                // The calculation-related text runs from here through CalculationTemplateText: the
                // time zone source, time zone conversion, calculation type, the edit dialog and
                // common pipeline definitions. TimeZoneConversionCalculation and
                // CalculationTemplate also have tooltip entries in ModellerTooltipProvider.
                yield return new ResourceManagerTextCollectionProvider(CalculationTimeZoneSourceText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(TimeZoneConversionCalculationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CalculationTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(EditCalculationText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CommonPipelineDefinitionText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(CalculationTemplateText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(OAuthStatusText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(PipelineIndexTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RelationshipText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(HotfixUpgradeResultText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(StepText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RestEndpointViewTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(DataTypeText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(RestStepText.ResourceManager);
                // The view-model category and tag text classes run consecutively from here through
                // the OpenAI query view-model type text.
                yield return new ResourceManagerTextCollectionProvider(PIIViewModelCategoryText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(EntityViewModelCategoryText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(NumericEntityViewModelTagText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(TemporalEntityViewModelTagText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(EventEntityViewModelTagText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(LocationEntityViewModelTagText.ResourceManager);
                yield return new ResourceManagerTextCollectionProvider(OpenAIQueryViewModelTypeText.ResourceManager);
                // This is the last item. A collection appended after it goes to the end of the
                // sequence, while one inserted earlier shifts the position of every later item.
                yield return new ResourceManagerTextCollectionProvider(OnDemandRefreshText.ResourceManager);
            }
        }
    }
}
