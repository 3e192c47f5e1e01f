/*
 * Live view over stored statement state: the text is passed through, while pipeline tokens are
 * hydrated into references by the injected hydrater and factory.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class ProcessScriptSqlStatement : IProcessScriptSqlStatement
    {
        private IProcessScriptSqlStatementState processScriptSqlStatementState;
        private IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater;
        private IPipelineReferenceFactory pipelineReferenceFactory;

        public ProcessScriptSqlStatement(IProcessScriptSqlStatementState state, 
            IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater, 
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.processScriptSqlStatementState = state;
            this.processScriptPipelineReferenceHydrater = processScriptPipelineReferenceHydrater;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }
        
        public string Statement => processScriptSqlStatementState.Statement;
        /// <summary>
        /// Hydrates on every read into a new list in state order, so two reads yield distinct
        /// reference objects.
        /// </summary>
        public IReadOnlyList<IProcessScriptPipelineReference> PipelineTokens => 
            processScriptSqlStatementState.PipelineTokens.Select(t => processScriptPipelineReferenceHydrater.Hydrate(t, pipelineReferenceFactory)).ToList();
    }
}
