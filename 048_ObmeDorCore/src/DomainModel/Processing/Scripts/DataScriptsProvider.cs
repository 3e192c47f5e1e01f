/*
 * Filters script references down to the valid, enabled data scripts and wraps each in a new
 * DataScriptAdapter, returning a fresh list per call.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    /// <summary>
    /// Registered as one shared instance; it has no fields, so calls do not affect each other.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDataScriptsProvider) })]
    public class DataScriptsProvider : IDataScriptsProvider
    {
        public IReadOnlyList<IDataScript> DataScripts(IReadOnlyList<IMutableProcessScriptReference> scriptReferences)
        {
            var dataScripts = scriptReferences.ResolveValid()
                                              .Where(s => (s.ScriptType == ScriptType.Data) && (s.IsEnabled))
                                              .Select(s => new DataScriptAdapter(s))
                                              .ToList();
            return dataScripts;
        }
    }
}
