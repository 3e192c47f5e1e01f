/*
 * Reads embedded text and its hash either from compiled assembly resources or, when the debug-mode
 * switch is on, through a source file reader that is built on top of the assembly reader. One
 * shared instance is registered as IEmbeddedTextReader.
 */
using Pelvazo.Reflection;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core
{
    [SingleInstance(As = new[] { typeof(IEmbeddedTextReader) })]
    internal class FeatureSwitchedTextReader : IEmbeddedTextReader
    {
        private readonly SourceFileReader _sourceFileReader;
        private readonly AssemblyResourceReader _assemblyResourceReader;

        public FeatureSwitchedTextReader(ITextFileStore textFileStore, IAssemblyBuildTimeProvider assemblyBuildTimeProvider)
        {
            _assemblyResourceReader = new AssemblyResourceReader(assemblyBuildTimeProvider);
            _sourceFileReader = new SourceFileReader(textFileStore, _assemblyResourceReader);
        }

        public string GetText(Assembly assembly, string resourceName)
        {
            // The switch is read on every call, so toggling it changes the source without
            // rebuilding this object.
            if (!FeatureSwitch.DebugMode.Enabled)
            {
                return _assemblyResourceReader.GetText(assembly, resourceName);
            }

            return _sourceFileReader.GetText(assembly, resourceName);
        }

        public string Hash(Assembly assembly, string resourceName)
        {
            // Hash picks its reader by the same rule as GetText, so under one switch state a hash
            // describes the text GetText returns.
            if (!FeatureSwitch.DebugMode.Enabled)
            {
                return _assemblyResourceReader.Hash(assembly, resourceName);
            }

            return _sourceFileReader.Hash(assembly, resourceName);
        }
    }
}
