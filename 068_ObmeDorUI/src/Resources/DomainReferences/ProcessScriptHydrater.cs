/*
 * Builds mutable process scripts from their stored state, registered as a single shared instance
 * of IProcessScriptHydrater.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [SingleInstance(As = new[] { typeof(IProcessScriptHydrater) })]
    public class ProcessScriptHydrater : IProcessScriptHydrater
    {
        private readonly IProcessScriptSqlStatementHydrater _processScriptSqlStatementHydrater;
        private readonly IProcessScriptPipelineReferenceHydrater _processScriptPipelineReferenceHydrater;

        public ProcessScriptHydrater(IProcessScriptSqlStatementHydrater processScriptSqlStatementHydrater, IProcessScriptPipelineReferenceHydrater processScriptPipelineReferenceHydrater)
        {
            this._processScriptSqlStatementHydrater = processScriptSqlStatementHydrater;
            this._processScriptPipelineReferenceHydrater = processScriptPipelineReferenceHydrater;
        }

        // Each call builds a new MutableProcessScript. The statement and pipeline-token hydraters
        // are fixed per instance, while the two reference factories come from the caller, who
        // decides which kind of references the new script creates for its dependencies.
        public IMutableProcessScript Hydrate(IMutableProcessScriptState state,
            IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            return new MutableProcessScript(state, processScriptReferenceFactory, _processScriptSqlStatementHydrater, _processScriptPipelineReferenceHydrater, pipelineReferenceFactory);
        }
    }
}
