/*
 * Wraps Newtonsoft's default binder: reading looks the incoming type name up in a fixed table of
 * eight old names and substitutes the current type's full name, while writing passes straight
 * through, so new JSON carries current names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

/// <summary>
/// Lets saved JSON whose type names still use the old ValriRia namespace bind to the current types.
/// </summary>
public class ValriRiaNamespaceSerializationBinder : ISerializationBinder
{
    private readonly DefaultSerializationBinder _defaultSerializationBinder = new DefaultSerializationBinder();

    /// <summary>
    /// Keys must match the stored type name exactly, since the dictionary uses the default
    /// case-sensitive string comparer.
    /// </summary>
    private readonly IDictionary<string, Type> _typeNameMappings = new Dictionary<string, Type>
    {
        {"ObmeDor.UI.Controllers.ValriRia.DeploymentData", typeof(DeploymentData)},
        {"ObmeDor.UI.Controllers.ValriRia.DeploymentInfo", typeof(DeploymentInfo)},
        {"ObmeDor.UI.Controllers.ValriRia.Complete", typeof(Complete)},
        {"ObmeDor.UI.Controllers.ValriRia.ImportInProgress", typeof(ImportInProgress)},
        {"ObmeDor.UI.Controllers.ValriRia.ReplaceOldSolution", typeof(ReplaceOldSolution)},
        {"ObmeDor.UI.Controllers.ValriRia.Uninitialized", typeof(Uninitialized)},
        {"ObmeDor.UI.Controllers.ValriRia.UpgradeConfiguringNewModel", typeof(UpgradeConfiguringNewModel)},
        {"ObmeDor.UI.Controllers.ValriRia.CleanUpTempFolder", typeof(CleanUpTempFolder)},
    };

    public Type BindToType(string assemblyName, string typeName)
    {
        // Names not in the table, including ones already current, go to the default binder
        // unchanged.
        if (!_typeNameMappings.TryGetValue(typeName, out var type))
        {
            return _defaultSerializationBinder.BindToType(assemblyName, typeName);
        }
        
        // The incoming assemblyName is kept, so the mapped type must be resolvable in that
        // assembly under its new full name.
        return _defaultSerializationBinder.BindToType(assemblyName, type.FullName);
    }

    public void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
        _defaultSerializationBinder.BindToName(serializedType, out assemblyName, out typeName);
    }
}
