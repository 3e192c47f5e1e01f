/*
 * Approves a type for binding by checking only the simple name of its assembly against a fixed
 * list of two assemblies. The list is taken from the assemblies that hold
 * DataSourceInitializeSettingsCommand and IDimensionTreeNodeSpecifier, and is built once per
 * singleton instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using ObmeDor.UI.Commands;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core.Commands.Serialization;

namespace ObmeDor.UI.Serialization
{
    [SingleInstance(As = new[] { typeof(ICommandTypeBindingChecker) })]
    public class CommandTypeBindingChecker : ICommandTypeBindingChecker
    {
        // Lazy runs GetAssemblyNames once, on the first AllowTypeToBind call, and the default Lazy
        // mode keeps concurrent first calls from building it twice.
        private readonly Lazy<IReadOnlyCollection<string>> _assemblyNames = new Lazy<IReadOnlyCollection<string>>(GetAssemblyNames);

        public bool AllowTypeToBind(string assemblyName, string typeName)
        {
            // typeName is ignored, so every type in an allowed assembly passes. The match is exact
            // and case-sensitive against simple names, so a name that differs in case or carries
            // version text fails.
            return _assemblyNames.Value.Contains(assemblyName);
        }

        private static string[] GetAssemblyNames()
        {
            return new[]
                {
                    typeof(DataSourceInitializeSettingsCommand).Assembly,
                    typeof(IDimensionTreeNodeSpecifier).Assembly
                }
                .Select(a => a.GetName().Name)
                .ToArray();
        }
    }
}
