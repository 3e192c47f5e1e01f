/*
 * Decides for a given model resource whether a connection is configured. The result is false
 * whenever the Tableau switch is off; otherwise the code resolves the resource's model server and
 * checks its optional Tableau settings.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
    [SingleInstance(As = new[] { typeof(IModelResourceHasTableauConnectionJudge) })]
    public class ModelResourceHasTableauConnectionJudge : IModelResourceHasTableauConnectionJudge
    {
        private readonly IModelServerResourceResolver modelServerResourceResolver;

        public ModelResourceHasTableauConnectionJudge(IModelServerResourceResolver modelServerResourceResolver)
        {
            this.modelServerResourceResolver = modelServerResourceResolver;
        }

        public bool HasTableauConnection(IModelResourceBase modelResource)
        {
            if (ModellerCoreSwitch.Tableau.Enabled)
                return modelServerResourceResolver.ResolveFor(modelResource).Match(HasTableau, false);

            return false;
        }

        private static bool HasTableau(ModellerResource<IModelServer> modelServer)
        {
            return modelServer.Data.Tableau.Match(_ => true, false);
        }
    }
}
