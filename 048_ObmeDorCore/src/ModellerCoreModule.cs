/*
 * Registers the core modelling services with the container builder: open generic validation jobs,
 * validators and pipelines, the pipeline and loader schema-refresh factories, a two-type
 * relationship-name generator and a per-scope script lookup.
 */
using System;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.ModelRunner;
using ObmeDor.Core.Source;
namespace ObmeDor.Core
{
    public class ModellerCoreModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Open generic registration: a request for IValidationJob of any T is served by
            // ValidationJob of the same T.
            builder.RegisterGeneric(typeof(ValidationJob<>)).As(typeof(IValidationJob<>));
            // Likewise IValidator<TRuleSet>: the view's rule set validated by Validator<TRuleSet> (the views' background validation).
            builder.RegisterGeneric(typeof(DomainModel.Validation.Validator<>)).As(typeof(DomainModel.Validation.IValidator<>));
            // One factory type is exposed under two service interfaces, so resolving either one
            // yields a RefreshPipelinesSchemasJobFactory.
            builder.RegisterType<RefreshPipelinesSchemasJobFactory>().As<IRefreshPipelinesJobFactory<DependencyCycleCheckingRefreshPipelinesSchemasJob>>().As<IRefreshPipelinesSchemasJobFactory>();
            builder.RegisterDecorated<IRelationshipNameGenerator>(new Type[2]
            {
                typeof (RelationshipNameGenerator),
                typeof (ExistingCubeRelationshipNameMatchingRelationshipNameGenerator)
            }).As<IRelationshipNameGenerator>();
            builder.RegisterGeneric(typeof(Pipeline<>)).As(typeof(IPipeline<>));
            builder.RegisterType<RefreshPipelineInputSchemaJobFactory>().As<IRefreshPipelineInputSchemaJobFactory>();
            builder.RegisterType<LoaderSchemaRefresherFactory>().As<ILoaderSchemaRefresherFactory>();
            // The only registration here with per-lifetime-scope sharing: every resolve within one
            // scope returns the same lookup instance.
            builder.RegisterType<ScriptsModifyingPipelinesLookup>().As<IScriptsModifyingPipelinesLookup>().InstancePerLifetimeScope();
        }
    }
}
