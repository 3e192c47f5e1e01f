/*
 * Lists, as ModuleName values, the modules of the model resource whose DimensionBrowser flag is
 * set. It builds a new list on each call, in the order the model returns its modules.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.CubeModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Security
{
    public class DimensionBrowserModulesProvider : IDimensionBrowserModulesProvider
    {
        private readonly IModelResourceBase modelResource;

        public DimensionBrowserModulesProvider(IModelResourceBase modelResource)
        {
            this.modelResource = modelResource;
        }

        public IReadOnlyList<ModuleName> DimensionBrowserModules()
        {
            return modelResource.Modules.Where(m => m.DimensionBrowser).Select(m => new ModuleName(m.Name)).ToList();
        }
    }
}
