using System.Reflection;
using Pelvazo.Time.Formatting;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Reads text resources embedded in assemblies. The hash changes with each build of the
    /// assembly, so it can mark cached copies of the text as stale.
    /// </summary>
    public class AssemblyResourceReader : IAssemblyResourceReader
    {
        private readonly IAssemblyBuildTimeProvider _assemblyBuildTimeProvider;

        public AssemblyResourceReader(IAssemblyBuildTimeProvider assemblyBuildTimeProvider)
        {
            _assemblyBuildTimeProvider = assemblyBuildTimeProvider;
        }

        public string GetText(Assembly assembly, string resourceName) => assembly.GetStringResource(resourceName);

        public string Hash(Assembly assembly, string resourceName) =>
            assembly.GetName().Name + ":" + resourceName + ":" + _assemblyBuildTimeProvider.BuildTime(assembly).ToIso8601();
    }
}
