using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// The MVC controllers of the portal's assemblies (those the container is built from): every public concrete
    /// IController whose name ends in "Controller", described once, on first use.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IControllerDescriptorProvider) })]
    public class ControllerDescriptorProvider : IControllerDescriptorProvider
    {
        private readonly Lazy<IReadOnlyList<ControllerDescriptor>> _descriptors;

        public ControllerDescriptorProvider(IPelvazoAssemblyProvider assemblyProvider)
        {
            _descriptors = new Lazy<IReadOnlyList<ControllerDescriptor>>(() =>
                assemblyProvider.Assemblies
                                .SelectMany(ExportedTypes)
                                .Where(t => t.IsClass && !t.IsAbstract && typeof(IController).IsAssignableFrom(t)
                                            && t.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase))
                                .Select(t => (ControllerDescriptor)new ReflectedControllerDescriptor(t))
                                .ToList());
        }

        public IEnumerable<ControllerDescriptor> ControllerDescriptors => _descriptors.Value;

        /// <summary>The public types of the assembly that load (a type whose dependency is missing is left out).</summary>
        private static IEnumerable<Type> ExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t is { IsVisible: true });
            }
        }
    }
}
