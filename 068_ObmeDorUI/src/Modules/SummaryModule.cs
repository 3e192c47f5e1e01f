using Pelvazo.Cryptography;
using Pelvazo.Dependencies;
using Pelvazo.DependencyInjection;
using Pelvazo.Features.Switches;
using ObmeDor.Core.Configuration.Server;
using ObmeDor.UI.AppStartup.Steps;
using ObmeDor.UI.AppStartup.Steps.Loading.AuthenticationSuccessful;
using ObmeDor.UI.AppStartup.Steps.Loading.LicenseValid;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Commands.File;
using ObmeDor.UI.Commands.Processors;
using ObmeDor.UI.Configuration.DomainModuleTypes;
using ObmeDor.UI.Controllers.Help;
using ObmeDor.UI.Controllers.Navigation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Json.Converters;
using ObmeDor.UI.Navigation;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.FileFormat;
using ObmeDor.UI.Resources.Metadata;
using ObmeDor.UI.Resources.Metadata.Delegation;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.Repository.Collections;
using ObmeDor.UI.Resources.Sample;
using ObmeDor.UI.Resources.Source;
using ObmeDor.UI.Resources.SummaryBuilders;
using ObmeDor.UI.Resources.Versioning;
using ObmeDor.UI.Resources.WarehouseProvider;
using ObmeDor.UI.SplashPage.Secure;
using ObmeDor.UI.TableEditor.Validation;
using ObmeDor.UI.Validation;
using ObmeDor.UI.Validation.ModelVersion;
using ObmeDor.UI.Validation.Sample;
using ObmeDor.UI.Warehouse;
using ObmeDor.Validation.UpgradeChecking.ModelVersionChecking;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Metadata;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources.Enrichment;

namespace ObmeDor.UI.Modules
{
    public class SummaryModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            RegisterScopedSummaryBuilders(builder);
        }
        
        /// <summary>
        /// Editable resources get scoped builders paired with a summary module that configures
        /// their child scope; published roles, pipelines, scripts and common definitions use plain
        /// builders with no scope module.
        /// </summary>
        private static void RegisterScopedSummaryBuilders(ContainerBuilder builder)
        {
            builder.RegisterModellerScopedSummaryBuilder<ModelResource, ModelSummaryModule>(typeof(ModelResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<PublishedModelResource,PublishedModelSummaryModule>(typeof(PublishedModelResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<ModelRoleResource, ModelRoleSummaryModule>(typeof(ModelRoleResourceSummaryBuilder));
            builder.RegisterResourceSummaryBuilder<PublishedModelRoleResource, PublishedModelRoleResourceSummaryBuilder>();
            builder.RegisterModellerScopedSummaryBuilder<DataSourceResource,DataSourceSummaryModule>(typeof(DataSourceResourceSummaryBuilder));
            // Published data sources reuse DataSourceSummaryModule, so their summary scope is
            // configured like an editable data source.
            builder.RegisterModellerScopedSummaryBuilder<PublishedDataSourceResource, DataSourceSummaryModule>(typeof(PublishedDataSourceResourceSummaryBuilder));
            builder.RegisterModellerScopedSummaryBuilder<PipelineResource, PipelineSummaryModule>(typeof(PipelineResourceSummaryBuilder));
            builder.RegisterResourceSummaryBuilder<PublishedPipelineResource, PublishedPipelineResourceSummaryBuilder>();
            builder.RegisterModellerScopedSummaryBuilder<ProcessScriptResource, ProcessScriptSummaryModule>(typeof(ProcessScriptResourceSummaryBuilder));
            builder.RegisterResourceSummaryBuilder<PublishedProcessScriptResource, PublishedProcessScriptResourceSummaryBuilder>();

            // Common pipeline definitions, editable or published, are always registered with plain
            // builders.
            builder.RegisterResourceSummaryBuilder<CommonPipelineDefinitionResource, CommonPipelineDefinitionResourceSummaryBuilder>();
            builder.RegisterResourceSummaryBuilder<PublishedCommonPipelineDefinitionResource, PublishedCommonPipelineDefinitionResourceSummaryBuilder>();
        }
    }
}
