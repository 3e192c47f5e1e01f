/*
 * Stored form of a script statement: the raw SQL text and the pipeline token states it references.
 */
namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptSqlStatementState
{
    string Statement { get; }
    IReadOnlyList<IProcessScriptPipelineReferenceState> PipelineTokens { get; }
}
