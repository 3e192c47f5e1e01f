/*
 * Answers whether the model resource it was constructed with has a connection, by passing that
 * resource to the resource-level judge. It is registered per dependency, so each consumer gets its
 * own instance bound to the resource injected for it.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
    [InstancePerDependency]
    public class ModelHasTableauConnectionJudge : IModelHasTableauConnectionJudge
    {
        private readonly IModelResourceBase modelResource;
        private readonly IModelResourceHasTableauConnectionJudge modelResourceHasTableauConnectionJudge;

        public ModelHasTableauConnectionJudge(IModelResourceBase modelResource, IModelResourceHasTableauConnectionJudge modelResourceHasTableauConnectionJudge)
        {
            this.modelResource = modelResource;
            this.modelResourceHasTableauConnectionJudge = modelResourceHasTableauConnectionJudge;
        }

        public bool HasTableauConnection()
        {
            return modelResourceHasTableauConnectionJudge.HasTableauConnection(modelResource);
        }
    }
}
