/*
 * Reads embedded text and its hash from source files when debug mode is on, and from assembly
 * resources otherwise. Text and hash use the same switch, so they come from the same place.
 */
namespace GarmeFen.Portal.Scripts
{
    using System.Reflection;
    using Autofac.AttributeExtensions;
    using Pelvazo.FeatureSwitching;
    using Pelvazo.Reflection;

    /// <summary>
    /// A new instance is created for each resolution.
    /// </summary>
    [InstancePerDependency]
    internal class FeatureSwitchedTextReader : IEmbeddedTextReader
    {
        private readonly SourceFileReader _sourceFileReader;
        private readonly AssemblyResourceReader _assemblyResourceReader;

        public FeatureSwitchedTextReader(
            SourceFileReader sourceFileReader, AssemblyResourceReader assemblyResourceReader)
        {
            _sourceFileReader = sourceFileReader;
            _assemblyResourceReader = assemblyResourceReader;
        }

        /// <summary>
        /// The switch is read on every call, so a change takes effect without a new instance.
        /// </summary>
        public string GetText(Assembly assembly, string resourceName) => FeatureSwitch.DebugMode.Enabled
            ? _sourceFileReader.GetText(assembly, resourceName)
            : _assemblyResourceReader.GetText(assembly, resourceName);

        public string Hash(Assembly assembly, string resourceName) => FeatureSwitch.DebugMode.Enabled
            ? _sourceFileReader.Hash(assembly, resourceName)
            : _assemblyResourceReader.Hash(assembly, resourceName);
    }
}
