/*
 * Gives Web API the assemblies to scan for controllers. These are the assemblies from the assembly
 * provider plus the one holding OData's MetadataController.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Http.Dispatcher;
using Microsoft.AspNet.OData;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Portal.Owin
{
    internal class WebApiAssembliesResolver : IAssembliesResolver
    {
        private readonly IPelvazoAssemblyProvider _pelvazoAssemblyProvider;

        public WebApiAssembliesResolver(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
        {
            _pelvazoAssemblyProvider = pelvazoAssemblyProvider;
        }

        public ICollection<Assembly> GetAssemblies()
        {
            // A new list is built on each call. Append does not remove duplicates, so an assembly
            // the provider already lists appears twice.
            return _pelvazoAssemblyProvider.Assemblies.Append(typeof(MetadataController).Assembly).ToList();
        }
    }
}
