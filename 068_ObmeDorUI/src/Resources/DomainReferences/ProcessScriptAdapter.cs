/*
 * Base for read-only views over an IMutableProcessScript. Each property reads from the wrapped
 * script at the moment it is accessed, so later changes to that script show through the adapter.
 * Equality and hash code both use ProcessScriptId alone, so the adapter equals any IProcessScript
 * that has the same id.
 */
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public abstract class ProcessScriptAdapter : IProcessScript
    {
        private IMutableProcessScript _mutableProcessScript;

        protected ProcessScriptAdapter(IMutableProcessScript mutableProcessScript)
        {
            _mutableProcessScript = mutableProcessScript;
        }

        public DomainObjectId Id => ((IHasDomainId)_mutableProcessScript).Id;

        public string Name => _mutableProcessScript.Name;

        /// <summary>
        /// Builds a new SqlStatement on each read, keeping the statement text and replacing each
        /// token with its pipeline.
        /// </summary>
        public SqlStatement Statement =>
            new SqlStatement(_mutableProcessScript.Statement.Statement,
                             _mutableProcessScript.Statement.PipelineTokens.Select(t => t.Pipeline));

        public ProcessScriptId ProcessScriptId => _mutableProcessScript.ProcessScriptId;

        public bool ShowInLog => _mutableProcessScript.ShowInLog;

        public override bool Equals(object obj)
        {
            // Objects that are not an IProcessScript, null included, never compare equal.
            if (!(obj is IProcessScript otherStructureScript))
            {
                return false;
            }
            return this.ProcessScriptId.Equals(otherStructureScript.ProcessScriptId);
        }

        public override int GetHashCode()
        {
            return this.ProcessScriptId.GetHashCode();
        }
    }
}
