/*
 * Registers the summary builders for each model-related resource type when the module loads. Draft
 * resource types, plus published models and published data sources, use the modeller-scoped form.
 * That form pairs each resource type with a summary module and a builder type. Published roles,
 * pipelines, scripts and both common pipeline definition types use the plain form, which names
 * only a builder.
 */
using Pelvazo.Cryptography;
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.SummaryBuilders;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI.Modules
{
    public class SummaryModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            RegisterScopedSummaryBuilders(builder);
        }
        
        private static void RegisterScopedSummaryBuilders(ContainerBuilder builder)
        {
            // Each scoped registration names the summary module that configures the summary
            // container, such as ModelSummaryModule for ModelResource, and the builder as a Type.
            builder.RegisterModellerScopedSummaryBuilder<ModelResource, ModelSummaryModule>(typeof(ModelResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<PublishedModelResource,PublishedModelSummaryModule>(typeof(PublishedModelResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<ModelRoleResource, ModelRoleSummaryModule>(typeof(ModelRoleResourceSummaryBuilder));
            // The plain form takes the builder as a generic argument and no summary module.
            builder.RegisterResourceSummaryBuilder<PublishedModelRoleResource, PublishedModelRoleResourceSummaryBuilder>();
            builder.RegisterModellerScopedSummaryBuilder<DataSourceResource,DataSourceSummaryModule>(typeof(DataSourceResourceSummaryBuilder));
            // Published data sources reuse DataSourceSummaryModule, the same module as unpublished
            // ones, but with their own builder.
            builder.RegisterModellerScopedSummaryBuilder<PublishedDataSourceResource, DataSourceSummaryModule>(typeof(PublishedDataSourceResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<PipelineResource, PipelineSummaryModule>(typeof(PipelineResourceSummaryBuilder));
            builder.RegisterResourceSummaryBuilder<PublishedPipelineResource, PublishedPipelineResourceSummaryBuilder>();
            builder.RegisterModellerScopedSummaryBuilder<ProcessScriptResource, ProcessScriptSummaryModule>(typeof(ProcessScriptResourceSummaryBuilder));
            builder.RegisterResourceSummaryBuilder<PublishedProcessScriptResource, PublishedProcessScriptResourceSummaryBuilder>();

            builder.RegisterResourceSummaryBuilder<CommonPipelineDefinitionResource, CommonPipelineDefinitionResourceSummaryBuilder>();
            builder.RegisterResourceSummaryBuilder<PublishedCommonPipelineDefinitionResource, PublishedCommonPipelineDefinitionResourceSummaryBuilder>();
        }
    }
}
