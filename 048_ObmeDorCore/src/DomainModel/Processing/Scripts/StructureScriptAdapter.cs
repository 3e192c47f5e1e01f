/*
 * Presents a stored process script as a structure script whose dependencies are its valid, enabled
 * structure-script dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class StructureScriptAdapter : ProcessScriptAdapter, IStructureScript, IHasDependencies<IStructureScript>
    {
        private readonly IMutableProcessScript _processScript;

        public StructureScriptAdapter(IMutableProcessScript processScript) : base(processScript)
        {
            _processScript = processScript;
        }

        /// <summary>
        /// Lazy: filtering and wrapping run on each enumeration, creating new adapters every time.
        /// </summary>
        public IEnumerable<IStructureScript> Dependencies =>
            _processScript.ScriptDependencies.ResolveValid()
                                             .Where(s => (s.ScriptType == ScriptType.Structure) && (s.IsEnabled))
                                             .Select(s => new StructureScriptAdapter(s));

        /// <summary>
        /// True when the statement references any pipeline token; explicit pipeline dependencies
        /// are not considered.
        /// </summary>
        public bool ShouldRunAfterStructureUpdate =>
            _processScript.Statement.PipelineTokens.Any();
    }
}
