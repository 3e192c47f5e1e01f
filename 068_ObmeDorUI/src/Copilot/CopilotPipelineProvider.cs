/*
 * Builds a per-model lifetime scope that resolves the Copilot pipeline provider, and that provider
 * reports which pipelines a given pipeline uses and which pipelines use it. The factory takes each
 * scope from the shared root scope and hands it back wrapped as IScoped. GetDependencies builds a
 * read-only model and then scans its pipelines.
 */
using System;
 using System.Linq;
 using Autofac.AttributeExtensions;
 using GarmeFen.Core;
 using GarmeFen.Core.Copilot;
 using Pelvazo.Collections;
 using Pelvazo.DependencyInjection;
 using ObmeDor.Core.DomainModel;
 using ObmeDor.Core.DomainModel.Pipelines;
 using ObmeDor.UI.Api;
 using ObmeDor.UI.Copilot.PipelineSummary;
 using ObmeDor.UI.Resources;
 
 namespace ObmeDor.UI.Copilot;
 
 [SingleInstance(As = [typeof(ICopilotPipelineProviderFactory)])]
 public class CopilotPipelineProviderFactory : ICopilotPipelineProviderFactory
 {
     private readonly ILifetimeScope _rootScope;
 
     public CopilotPipelineProviderFactory(ILifetimeScope rootScope)
     {
         _rootScope = rootScope;
     }
 
     public IScoped<ICopilotPipelineProvider> Create(ModelResource model)
     {
         return new Scoped<ICopilotPipelineProvider>(ModelScopeFactory.CreateScope(model, _rootScope));
     }
 }
 
 [InstancePerLifetimeScope(As = [typeof(ICopilotPipelineProvider)])]
 public class CopilotPipelineProvider : ICopilotPipelineProvider
 {
     private readonly IReadOnlyModelFactory _modelFactory;
 
     public CopilotPipelineProvider(IReadOnlyModelFactory modelFactory)
     {
         _modelFactory = modelFactory;
     }
 
     public PipelineReferences GetDependencies(ModelResource model, Guid pipelineId)
     {
         var readOnlyModel = _modelFactory.Create(model);
         // If no pipeline has this id, the call fails with InvalidToolUsageException.
         // SingleOrDefault also throws if more than one pipeline matches.
         var pipeline = readOnlyModel.AllPipelines.SingleOrDefault(p => (Guid)p.Id == pipelineId) ?? throw new InvalidToolUsageException("Pipeline resource not found");
 
         // A pipeline can be referenced under several dependency categories. Distinct makes each
         // referenced id appear only once.
         var uses = pipeline.CategorizedDependencies.Select(r => r.Pipeline.Id.Value).Distinct().ToArray();
         // This is the reverse lookup: it scans every pipeline in the model for one that lists
         // this pipeline among its dependencies.
         var usedBy = readOnlyModel.AllPipelines.Where(p => p.CategorizedDependencies.Select(d => d.Pipeline.Id).Contains(pipeline.Id)).Select(p => p.Id.Value).Distinct().ToArray();
         
         return new PipelineReferences
         {
             Uses = uses,
             UsedBy = usedBy
         };
     }
 }
