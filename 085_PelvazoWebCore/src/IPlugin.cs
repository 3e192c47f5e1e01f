/*
 * A plugin supplies dependency-injection modules and registers its resource types with the
 * register it is given.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public interface IPlugin
    {
        IEnumerable<Pelvazo.DependencyInjection.Module> Modules { get; }

        void RegisterResourceTypes(IResourceRegister register);
    }
}
