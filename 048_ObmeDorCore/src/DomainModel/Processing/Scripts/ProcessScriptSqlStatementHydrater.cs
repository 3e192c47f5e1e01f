/*
 * Builds a live SQL statement from stored state, pairing its own shared pipeline-reference
 * hydrater with the factory the caller supplies; registered as one shared instance.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    [SingleInstance(As = new[] { typeof(IProcessScriptSqlStatementHydrater) })]
    public class ProcessScriptSqlStatementHydrater : IProcessScriptSqlStatementHydrater
    {
        private IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater;

        public ProcessScriptSqlStatementHydrater(IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater)
        {
            this.processScriptPipelineReferenceHydrater = processScriptPipelineReferenceHydrater;
        }

        public IProcessScriptSqlStatement Hydrate(IProcessScriptSqlStatementState state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // A new statement object is returned per call, even for the same state.
            return new ProcessScriptSqlStatement(state, processScriptPipelineReferenceHydrater, pipelineReferenceFactory);
        }
    }
}
