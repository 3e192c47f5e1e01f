/*
 * Immutable stored form of a script's SQL text and pipeline tokens; the parameterless constructor
 * gives empty text and no tokens.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Processing.Scripts
{
    public class ProcessScriptSqlStatementState : IProcessScriptSqlStatementState
    {
        public ProcessScriptSqlStatementState(string statement, 
            IEnumerable<IProcessScriptPipelineReferenceState> pipelineTokens)
        {
            Statement = statement;
            // ToList copies the tokens, so later changes to the source sequence do not show here.
            PipelineTokens = pipelineTokens.ToList();
        }

        public ProcessScriptSqlStatementState() : this(string.Empty, Enumerable.Empty<IProcessScriptPipelineReferenceState>())
        {

        }

        public string Statement { get; }
        public IReadOnlyList<IProcessScriptPipelineReferenceState> PipelineTokens { get;}
    }
}
