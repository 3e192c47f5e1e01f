/*
 * Read-only view of a process script as a structure script, adding its structure-type dependencies
 * and a flag for running after a structure update.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public class StructureScriptAdapter : ProcessScriptAdapter, IStructureScript
    {
        private readonly IMutableProcessScript _processScript;

        public StructureScriptAdapter(IMutableProcessScript processScript) : base(processScript)
        {
            _processScript = processScript;
        }

        /// <summary>
        /// Lazy sequence: the query runs again on each enumeration and yields new adapters for the
        /// enabled Structure-type dependencies.
        /// </summary>
        public IEnumerable<IStructureScript> Dependencies =>
            _processScript.ScriptDependencies
                          .ResolveValid()
                          .Where(s => s.ScriptType == ScriptType.Structure && (s.IsEnabled))
                          .Select(s => new StructureScriptAdapter(s));

        /// <summary>
        /// True when the statement references at least one pipeline token.
        /// </summary>
        public bool ShouldRunAfterStructureUpdate => _processScript.Statement.PipelineTokens.Any();
    }
}
