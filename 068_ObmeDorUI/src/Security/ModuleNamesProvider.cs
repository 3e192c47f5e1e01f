/*
 * Lists the names of all modules on the model resource as ModuleName values, in the order the
 * model returns them, with no filtering and a new list per call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Security
{
    internal class ModuleNamesProvider : IModuleNamesProvider
    {
        private readonly IModelResourceBase modelResource;

        public ModuleNamesProvider(IModelResourceBase modelResource)
        {
            this.modelResource = modelResource;
        }

        public IReadOnlyList<ModuleName> ModuleNames()
        {
            return modelResource.Modules.Select(m => new ModuleName(m.Name)).ToList();
        }
    }
}
