/*
 * Read-only view over a mutable process script that forwards its properties and identifies scripts
 * by ProcessScriptId alone.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public abstract class ProcessScriptAdapter : IProcessScript
    {
        private IMutableProcessScript mutableProcessScript;


        protected ProcessScriptAdapter(IMutableProcessScript mutableProcessScript)
        {
            this.mutableProcessScript = mutableProcessScript;
        }

        public DomainObjectId Id => mutableProcessScript.Id;

        public string Name => mutableProcessScript.Name;

        /// <summary>
        /// A new SqlStatement is built on every read from the current text and its tokens'
        /// pipelines.
        /// </summary>
        public SqlStatement Statement => new SqlStatement(mutableProcessScript.Statement.Statement, mutableProcessScript.Statement.PipelineTokens.Select(t => t.Pipeline));

        public ProcessScriptId ProcessScriptId => mutableProcessScript.ProcessScriptId;

        public bool ShowInLog => mutableProcessScript.ShowInLog;
        
        public override bool Equals(object? obj)
        {
            // Any IProcessScript with the same ProcessScriptId is equal, so a data and a structure
            // adapter over one script compare equal; GetHashCode uses the same id.
            return obj is IProcessScript p && ProcessScriptId.Equals(p.ProcessScriptId);
        }

        public override int GetHashCode()
        {
            return ProcessScriptId.GetHashCode();
        }
    }
}
