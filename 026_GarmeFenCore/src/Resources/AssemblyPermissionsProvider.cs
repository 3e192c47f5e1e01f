using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// The permission action infos the product's assemblies declare: one instance of each concrete
    /// IPermissionActionInfo class with a public parameterless constructor.
    /// </summary>
    public class AssemblyPermissionsProvider : IAssemblyPermissionsProvider
    {
        private readonly IPelvazoAssemblyProvider _assemblyProvider;

        public AssemblyPermissionsProvider(IPelvazoAssemblyProvider assemblyProvider)
        {
            _assemblyProvider = assemblyProvider;
        }

        public IEnumerable<IPermissionActionInfo> PermissionTypes =>
            _assemblyProvider.Assemblies
                .SelectMany(assembly => assembly.GetTypesSafe())
                .Where(type => typeof(IPermissionActionInfo).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                .Select(type => (IPermissionActionInfo)Activator.CreateInstance(type))
                .ToList();
    }
}
