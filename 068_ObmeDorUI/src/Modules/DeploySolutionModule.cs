/*
 * Container module for deploying a solution. It is built from three delegates that produce the
 * solution, the model and the solution metadata from the component context. Load turns each
 * delegate into a single-instance registration. It then wires the repository, a model proxy under
 * six model interfaces, the solution resource providers, a pipeline dimension name provider, and
 * one judge that serves two role-related interfaces.
 */
using System;
using Pelvazo.DependencyInjection;
using GarmeFen.Core;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Solution;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.Collections;

namespace ObmeDor.UI.Modules
{
    public class DeploySolutionModule : Module
    {
        private readonly Func<IComponentContext, Maybe<SolutionResource>> solutionProvider;
        private readonly Func<IComponentContext, ModelResource> modelProvider;
        private readonly Func<IComponentContext, Maybe<SolutionMetadata>> solutionMetadata;

        public DeploySolutionModule(
            Func<IComponentContext, Maybe<SolutionResource>> solutionProvider,
            Func<IComponentContext, ModelResource> modelProvider,
            Func<IComponentContext, Maybe<SolutionMetadata>> solutionMetadata)
        {
            this.solutionProvider = solutionProvider;
            this.modelProvider = modelProvider;
            this.solutionMetadata = solutionMetadata;
        }

        protected override void Load(ContainerBuilder builder)
        {
            // The Maybe is unwrapped with OrNull, so SolutionResource consumers receive a plain
            // value. Because it is a single instance, the delegate runs at most once per
            // container.
            builder
                .Register(
                    c => solutionProvider(c).OrNull())
                .As<SolutionResource>()
                .SingleInstance();

            // One model instance serves all three model-resource interfaces. The model delegate is
            // only called on first resolution.
            builder
                .Register(modelProvider)
                .As<ModelResource>()
                .As<IModelResource>()
                .As<IModelResourceBase>()
                .SingleInstance();

            // Unlike the solution, the metadata stays wrapped in Maybe, so consumers deal with the
            // empty case themselves.
            builder
                .Register(solutionMetadata)
                .As<Maybe<SolutionMetadata>>()
                .SingleInstance();

            builder.RegisterType<ModelResourceModelResourceProvider>().As<IModelResourceProvider>();

            builder.RegisterType<Repository>()
                .InstancePerLifetimeScope()
                .As<IRepository>().As<IResourceResolver>();

            // One proxy instance stands behind all six interfaces, including the mutable parameter
            // provider, so parameter changes made through one interface show through the others.
            builder.RegisterType<ModelProxy>()
                .As<IResourceAwareModel>()
                .As<Core.DomainModel.IModel>()
                .As<Core.DomainModel.IReadOnlyModel>()
                .As<Core.DomainModel.IReadOnlyDatabaseOwner>()
                .As<Core.DomainModel.Parameters.IMutableParameterProvider>()
                .As<Core.DomainModel.Parameters.IParameterProvider>()
                .SingleInstance();

            builder.RegisterType<SolutionResourcesProvider>()
                .SingleInstance()
                .As<ISolutionResourcesProvider>();

            builder.RegisterType<SolutionModelResources>()
                .SingleInstance()
                .As<ISolutionModelResources>();

            builder.RegisterType<SolutionAnalyticsResources>()
                .SingleInstance()
                .As<ISolutionAnalyticsResources>();

            // Unlike the single-instance providers above, this one is created once per lifetime
            // scope.
            builder.RegisterType<SolutionPipelineDimensionNameProvider>()
                .InstancePerLifetimeScope()
                .As<IPipelineDimensionNameProvider>();

            // The same concrete judge answers both the deploy and the enable questions. No
            // lifetime is set here.
            builder.RegisterType<ShouldDeployRolesJudge>()
                .As<IShouldDeployRolesJudge>()
                .As<IShouldEnableRolesJudge>();
        }
    }
}
