/*
 * Hydrated script SQL text, together with the pipeline references it carries as tokens.
 */
namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IProcessScriptSqlStatement
{
    string Statement { get; }
    IReadOnlyList<IProcessScriptPipelineReference> PipelineTokens { get; }
}
