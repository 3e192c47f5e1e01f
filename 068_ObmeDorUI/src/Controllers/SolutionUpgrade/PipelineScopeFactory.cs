/*
 * Builds a child dependency-injection scope for one pipeline. The pipeline resource instance is
 * registered as itself, as each of its base types and as each interface it implements, and
 * PipelineModule is added on top. Services resolved from the returned scope therefore receive this
 * pipeline's resource, while everything else comes from the parent scope.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class PipelineScopeFactory
    {
        private readonly ILifetimeScope _parentScope;

        public PipelineScopeFactory(ILifetimeScope parentScope)
        {
            _parentScope = parentScope;
        }

        public ILifetimeScope Create(PipelineResource pipelineResource)
        {
            return _parentScope.BeginLifetimeScope(builder => CreatePipelineScope(builder, pipelineResource));
        }

        private static void CreatePipelineScope(ContainerBuilder builder, PipelineResource pipelineResource)
        {
            builder.RegisterInstance(pipelineResource).AsSelfAndBaseTypes().AsImplementedInterfaces();
            builder.RegisterModule<PipelineModule>();
        }
    }
}
